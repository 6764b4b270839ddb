// Stands in for the ad network SDK (bottom banner and full-screen interstitials): shows nothing, records
// what it is asked.
namespace Services
{
    public static class AdNetwork
    {
        public static bool Started;
        public static bool BannerVisible;
        public static int InterstitialsShown;

        public static void Start()
        {
            Started = true;
        }

        public static void ShowBanner()
        {
            BannerVisible = true;
        }

        public static void HideBanner()
        {
            BannerVisible = false;
        }

        public static void ShowInterstitial()
        {
            InterstitialsShown++;
        }

        public static void Reset()
        {
            Started = false;
            BannerVisible = false;
            InterstitialsShown = 0;
        }
    }
}
