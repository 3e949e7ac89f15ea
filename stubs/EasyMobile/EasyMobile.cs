// Stand-in for Easy Mobile's ads and in-app purchases (EasyMobile), services not rebuilt here.
// Ads always report ready and a rewarded ad completes when shown. The store answers unpaid: a
// product has no receipt and a purchase fails, unless a test's own call approves the next one.
using System;

namespace EasyMobile
{
    public enum RewardedAdNetwork { None, UnityAds }

    public class AdLocation
    {
        public static readonly AdLocation Default = new AdLocation();
    }

    public static class AdManager
    {
        public static event Action<RewardedAdNetwork, AdLocation> RewardedAdCompleted;
        public static int InterstitialsShown { get; private set; }
        public static bool IsRewardedAdReady() => true;
        public static bool IsInterstitialAdReady() => true;
        public static void ShowInterstitialAd() => InterstitialsShown++;
        public static void ShowRewardedAd() => RewardedAdCompleted?.Invoke(RewardedAdNetwork.UnityAds, AdLocation.Default);
        internal static void Reset() { RewardedAdCompleted = null; InterstitialsShown = 0; }
    }

    public class IAPProduct
    {
        public string Name { get; internal set; }
    }

    public static class IAPManager
    {
        static bool approveNext;
        public static event Action<IAPProduct> PurchaseCompleted;
        public static event Action<IAPProduct> PurchaseFailed;

        public static UnityEngine.Purchasing.Product GetProduct(string productName) => new UnityEngine.Purchasing.Product();

        public static void Purchase(string productName)
        {
            IAPProduct product = new IAPProduct { Name = productName };
            bool paid = approveNext;
            approveNext = false;
            if (paid) PurchaseCompleted?.Invoke(product);
            else PurchaseFailed?.Invoke(product);
        }

        /// <summary>For tests only: the next purchase completes as if the store had been paid.</summary>
        public static void ApproveNextPurchaseForTest() => approveNext = true;

        internal static void Reset() { approveNext = false; PurchaseCompleted = null; PurchaseFailed = null; }
    }
}
