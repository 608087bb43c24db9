/*
 * Registers the store service as a singleton and starts billing once per app run; every copy wires
 * its own scene's shop button and hooks the store's events to its own popup panels and profile
 * changes until it is destroyed. The shop screen resolves the same instance later, so this Awake
 * has to run before that screen's Start. Handlers are attached before InitBiller so that events
 * raised during initialization still reach them. A one-time purchase turns off the banner and
 * writes the profile flag that the shop screen reads.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Template
{
    //Провязка для Pop-up Window.
    public class InappConfigurator : MonoBehaviour
    {
        /// <summary>
        /// Static, so it survives scene reloads; a later copy of this component neither registers
        /// the store service again nor restarts billing.
        /// </summary>
        static bool InitOnlyOnes;

        [SerializeField] Button ButtonShop;

        [SerializeField] PopupPanel NoInternet;
        [SerializeField] PopupPanel PurchaseFailed;
        [SerializeField] PopupPanel ShopPopup;

        UnityIAPShop Inapp;

        void Awake()
        {
            bool firstRun = !InitOnlyOnes;
            InitOnlyOnes = true;

            // Registration must come before Resolve, or there would be no singleton to return here
            // or to the shop screen.
            if (firstRun) SimpleIoC.Instance.RegisterSingleton<UnityIAPShop>();
            Inapp = SimpleIoC.Instance.Resolve<UnityIAPShop>();

            //Открываем магазин
            if (ButtonShop != null)
            {
                ButtonShop.onClick.AddListener(ShopPopup.OpenPanel);
            }
            else
            {
                Utils.PrintWarningMessage("У вас нет кнопки магазина", Utils.PanelWarning);
            }

            //Слушаем
            Inapp.NoInternet += OpenNoInternetPanel;
            Inapp.PurchaseFailed += OpenPurchaseFailedPanel;
            Inapp.OpenShopPanel += OpenShopPopup;
            Inapp.PurchaseConsumbleComplete += OnConsumblePurchase;
            Inapp.PurchaseNonConsumbleComplete += OnNonConsumblePurchase;

            if (firstRun) Inapp.InitBiller();

            AdConfigurator.NoInternet += OpenNoInternetPanel;
        }

        void OnDestroy()
        {
            Inapp.NoInternet -= OpenNoInternetPanel;
            Inapp.PurchaseFailed -= OpenPurchaseFailedPanel;
            Inapp.OpenShopPanel -= OpenShopPopup;
            Inapp.PurchaseConsumbleComplete -= OnConsumblePurchase;
            Inapp.PurchaseNonConsumbleComplete -= OnNonConsumblePurchase;
            AdConfigurator.NoInternet -= OpenNoInternetPanel;
        }

        /// <summary>
        /// The banner flag is set to 1 on every one-time purchase, whatever the index in the event
        /// args.
        /// </summary>
        void OnNonConsumblePurchase(object sender, PurchaseCompleteEventArgs e)
        {
            AMEvents.Ad.Banner.DisableAd();//не для применения если сам контролириуешь рекламу
            BaseProfile.instance.DisableBanner = 1;
        }
        void OpenNoInternetPanel(object sender, NoInternetEventArgs e)
        {
            NoInternet.OpenPanel();
        }
        void OpenPurchaseFailedPanel(object sender, PurchaseFailedEventArgs e)
        {
            PurchaseFailed.OpenPanel();
        }

        void OpenShopPopup(object sender, OpenPanelEventArgs e)
        {
            ShopPopup.OpenPanel();
        }

        void OnConsumblePurchase(object sender, PurchaseCompleteEventArgs e)
        {
            Utils.PrintSimpleMessage("Consumable Product #" + e.Index + " added!", Utils.ImportantEvent);

            if (e.Index == 0)//Конкретно для проекта
            {
            }
            else if (e.Index == 1)//Конкретно для проекта
            {
            }
        }
    }

    /// <summary>
    /// These argument types carry no data; they only give each event its own handler signature.
    /// </summary>
    public class OpenPanelEventArgs : EventArgs { }
    public class NoAdsProoveEventArgs : EventArgs { }
    public class NoInternetEventArgs : EventArgs { }
    public class PurchaseFailedEventArgs : EventArgs { }
}
