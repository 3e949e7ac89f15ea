/*
 * Sells in-app products through EasyMobile's IAPManager and grants their rewards. Each Buy method
 * only starts a purchase by product id. Rewards arrive later in PurchaseCompletedHandler, which is
 * attached only while the component is enabled. A completed gold or gem purchase first tweens the
 * balance text through GlobalUIManager and then adds the amount in GameManager. A completed
 * remove_ads purchase greys out its button and sets a PlayerPrefs flag, and Awake checks for an
 * existing remove_ads receipt so the button matches ownership when the shop loads.
 */
using UnityEngine;
using UnityEngine.UI;
using EasyMobile;
using UnityEngine.Purchasing;
using TMPro;

namespace ClashOfGalaxies
{
    public class ShopManager : MonoBehaviour
    {

        #region Properties

        /// <summary>
        /// These amounts must match the product ids handled in PurchaseCompletedHandler.
        /// </summary>
        const int GOLD_PACK_1 = 20000;
        const int GEM_PACK_1 = 50;
        const int GEM_PACK_2 = 120;
        const int GEM_PACK_3 = 270;
        const int GEM_PACK_4 = 460;

        [SerializeField]
        private Image iconRemoveAds;
        [SerializeField]
        private TextMeshProUGUI txtRemoveAds;
        [SerializeField]
        private Button removeAds;

        private static ShopManager _instance;
        public static ShopManager Instance
        {
            get { return _instance; }
        }

        #endregion Properties
        /// <summary>
        /// Also replaces the static instance, so Instance returns the shop that woke last.
        /// </summary>
        private void Awake()
        {
            _instance = this;
            // A product with a receipt means remove_ads is already owned. The button is greyed out
            // and the PlayerPrefs flag is set again.
            Product p = IAPManager.GetProduct("remove_ads");

            if (p != null && p.hasReceipt)
            {
                DeactiveRemoveAdsPackage();
            }
            else
            {
                ActiveRemoveAdsPackage();
            }

        }

        /// <summary>
        /// Sets only the visuals; any saved remove_ads flag is left as it is.
        /// </summary>
        void ActiveRemoveAdsPackage()
        {
            removeAds.interactable = true;
            iconRemoveAds.color = Color.white;
            txtRemoveAds.color = Color.white;
        }

        /// <summary>
        /// Grey at 0.4 on each colour channel with full alpha marks the pack as owned. The flag is
        /// written on every call, so it is set again from the receipt on each load.
        /// </summary>
        void DeactiveRemoveAdsPackage()
        {
            PlayerPrefs.SetInt("remove_ads", 1);
            removeAds.interactable = false;
            iconRemoveAds.color = new Color(0.4f, 0.4f, 0.4f);
            txtRemoveAds.color = new Color(0.4f, 0.4f, 0.4f);
        }

        /// <summary>
        /// Starts a purchase only; the 20000 gold is granted in PurchaseCompletedHandler when the
        /// store reports success.
        /// </summary>
        public void BuyGoldPackage1()
        {
            IAPManager.Purchase("gold_1");
        }
        public void BuyRemoveAds()
        {
            IAPManager.Purchase("remove_ads");
        }

        public void BuyGemPackage1()
        {
            IAPManager.Purchase("gem_1");
        }
        public void BuyGemPackage2()
        {
            IAPManager.Purchase("gem_2");
        }
        public void BuyGemPackage3()
        {
            IAPManager.Purchase("gem_3");
        }
        public void BuyGemPackage4()
        {
            IAPManager.Purchase("gem_4");
        }

        #region Test

        void OnEnable()
        {
            // The handlers are attached only while enabled, so a purchase that ends while the shop
            // is inactive gives no reward here.
            IAPManager.PurchaseCompleted += PurchaseCompletedHandler;
            IAPManager.PurchaseFailed += PurchaseFailedHandler;
        }

        /// <summary>
        /// Each OnEnable adds the handlers once and each OnDisable removes them, so enabling again
        /// does not double the reward.
        /// </summary>
        void OnDisable()
        {
            IAPManager.PurchaseCompleted -= PurchaseCompletedHandler;
            IAPManager.PurchaseFailed -= PurchaseFailedHandler;
        }

        private void PurchaseCompletedHandler(IAPProduct product)
        {
            Debug.LogError("Purchasing Success: " + product.Name);
            // Names are compared as exact strings with the ids passed to Purchase. A name that
            // matches none grants nothing.
            if (product.Name == "gold_1")
            {
                // Tween before adding. For example, gold 1000 animates to 21000 and then the
                // balance becomes 21000; in the other order the text would start from 21000 and
                // count up to 41000.
                GlobalUIManager.Instance.UpdateGoldAnimatedText(GOLD_PACK_1);
                GameManager.Instance.AddOrSubtractGold(GOLD_PACK_1);
            }
            else if (product.Name == "remove_ads")
            {
                PlayerPrefs.SetInt("remove_ads", 1);
                // DeactiveRemoveAdsPackage sets the same flag again, so the line above repeats its
                // work.
                DeactiveRemoveAdsPackage();
            }
            else if (product.Name == "gem_1")
            {
                GlobalUIManager.Instance.UpdateGemAnimatedText(GEM_PACK_1);
                GameManager.Instance.AddOrSubtractGem(GEM_PACK_1);
            }
            else if (product.Name == "gem_2")
            {
                GlobalUIManager.Instance.UpdateGemAnimatedText(GEM_PACK_2);
                GameManager.Instance.AddOrSubtractGem(GEM_PACK_2);
            }
            else if (product.Name == "gem_3")
            {
                GlobalUIManager.Instance.UpdateGemAnimatedText(GEM_PACK_3);
                GameManager.Instance.AddOrSubtractGem(GEM_PACK_3);
            }
            else if (product.Name == "gem_4")
            {
                GlobalUIManager.Instance.UpdateGemAnimatedText(GEM_PACK_4);
                GameManager.Instance.AddOrSubtractGem(GEM_PACK_4);
            }
        }

        /// <summary>
        /// Only logs the product name; no popup or state change follows a failed purchase.
        /// </summary>
        private void PurchaseFailedHandler(IAPProduct product)
        {
            Debug.LogError("PurchaseFail: " + product.Name);
        }
        #endregion Test
    }
}
