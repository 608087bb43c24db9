/*
 * Hooks ad events for this object's lifetime, subscribing in Awake and unsubscribing in OnDestroy.
 * Clicking the ad cross sets Cantshowads and either starts the non-consumable purchase at index 0
 * or, if the shop is not initialized, raises NoInternet. A successful disable-ad finish raises
 * NoAdsProove.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;

namespace Template
{
    public class AdConfigurator : MonoBehaviour
    {

        public static bool Cantshowads
        {
            get;
            set;
        }


        /// <summary>
        /// Both events are raised from static handlers with a null sender.
        /// </summary>
        public static event EventHandler<NoInternetEventArgs> NoInternet=delegate { };
        public static event EventHandler<NoAdsProoveEventArgs> NoAdsProove = delegate { };

        void Awake()
        {
            Utils.PrintSimpleMessage("подписка", Utils.LogEvent);
            AMEvents.Ad.CrossClicked += MyCrossClickedHandler;
            AMEvents.Ad.FinishDisableAd += FinishDisableAdHandler;

            AMEvents.Ad.EnableCross(false);
        }

        public static void MyCrossClickedHandler()
        {
            // Set before the shop check, so it becomes true even when the purchase cannot start.
            Cantshowads = true;
            var shop = SimpleIoC.Instance.Resolve<UnityIAPShop>();
            
            if (shop.IsInitialized())
            {
                shop.BuyNonConsumable(0);
            }
            else
            {
                NoInternet(null, new NoInternetEventArgs());
            }
        }

        public static void FinishDisableAdHandler(bool sucsess)
        {
            if (sucsess)
            {
                NoAdsProove(null, new NoAdsProoveEventArgs());
            }
        }


        void OnDestroy()
        {
            Utils.PrintSimpleMessage("отписка", Utils.LogEvent);
            AMEvents.Ad.CrossClicked -= MyCrossClickedHandler;
            AMEvents.Ad.FinishDisableAd -= FinishDisableAdHandler;
        }

        public static void ShowAdStatic()
        {
            Utils.PrintSimpleMessage("show ad", Utils.ImportantEvent);
            AMEvents.Ad.Interstitial.Show();
        }

        public void ShowAd()
        {
            ShowAdStatic();
        }
    }
}
