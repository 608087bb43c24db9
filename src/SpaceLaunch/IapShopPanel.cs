/*
 * Builds the shop screen's buttons once at start: each buy button is bound to its product position
 * in the shared store service, and its label shows that product's localized price. Button order in
 * the inspector arrays must match the product order the store service uses for the same index.
 * Restore is wired separately, so it works even when price lookup fails. The owned state is
 * applied at start and again whenever the ad configurator raises its no-ads event.
 */
using UnityEngine;
using UnityEngine.UI;
using Template;
using UnityEngine.Purchasing;

namespace SpaceLaunch
{
    public class IapShopPanel : MonoBehaviour
    {
        [SerializeField] Button[] ConsumbleInapps;
        [SerializeField] Button[] NonConsumbleInapps;

        [SerializeField] GameObject[] Bought;
        [SerializeField] Button Restore;

        public string FixPriceString(string s) => s.Replace("₽", "р.");

        void Start()
        {
            var shop = SimpleIoC.Instance.Resolve<UnityIAPShop>();

            try
            {
                for (int i = 0; i < ConsumbleInapps.Length; i++)
                {
                    // The loop variable is copied because a lambda that captured i directly would
                    // see its final value, so every button would request index Length.
                    int index = i;
                    ConsumbleInapps[i].onClick.AddListener(() => shop.BuyConsumable(index));
                }
                for (int i = 0; i < NonConsumbleInapps.Length; i++)
                {
                    int index = i;
                    NonConsumbleInapps[i].onClick.AddListener(() => shop.BuyNonConsumable(index));
                }

                // If a product lookup or label lookup throws, the catch below ends all labelling,
                // but the click listeners already added stay in place.
                for (int i = 0; i < ConsumbleInapps.Length; i++)
                {
                    Product consumableProduct = shop.GetConsumableData(i);
                    // The price label must be the Text on the button's first child; the currency
                    // sign is swapped by FixPriceString before display.
                    ConsumbleInapps[i].transform.GetChild(0).GetComponent<Text>().text = FixPriceString(consumableProduct.metadata.localizedPriceString);
                }
                for (int i = 0; i < NonConsumbleInapps.Length; i++)
                {
                    Product nonConsumableProduct = shop.GetNonConsumableData(i);
                    NonConsumbleInapps[i].transform.GetChild(0).GetComponent<Text>().text = FixPriceString(nonConsumableProduct.metadata.localizedPriceString);
                }
            }
            catch
            {
                Utils.PrintErrorMessage("Магазин не активировался");
            }
            Restore.onClick.AddListener(shop.RestorePurchases);

            AdConfigurator.NoAdsProove += OnNoAdProove;
            // Called once right after subscribing, so a banner already disabled before this screen
            // opened is shown as owned.
            NoAdProove();
        }

        void OnDestroy()
        {
            AdConfigurator.NoAdsProove -= OnNoAdProove;
        }

        void OnNoAdProove(object sender, NoAdsProoveEventArgs e)
        {
            NoAdProove();
        }
        public void NoAdProove()
        {
            print("NoAdProove");
            // Either the ad SDK's own flag or the saved profile value of 1 counts as owned; the
            // purchase handler in InappConfigurator sets both.
            if (AMEvents.Ad.Banner.IsAdDisabled() || BaseProfile.instance.DisableBanner == 1)
            {
                if (NonConsumbleInapps[NonConsumbleInapps.Length - 1] != null)
                    NonConsumbleInapps[NonConsumbleInapps.Length - 1].gameObject.SetActive(false);

                if (NonConsumbleInapps[0] != null)
                    NonConsumbleInapps[0].gameObject.SetActive(false);

                if (Bought[0] != null)
                    Bought[0].SetActive(true);
                if (Bought[1] != null)
                    Bought[1].SetActive(true);
            }
        }
    }
}
