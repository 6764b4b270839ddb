// Stands in for the ad network SDK (bottom banner and full-screen interstitials): shows nothing, records
// what it is asked.
using System.Collections.Generic;

namespace Services
{
    public static class AdNetwork
    {
        public static bool Started;
        public static bool BannerVisible;
        public static int InterstitialsShown;
        public static readonly List<string> Calls = new List<string>();

        public static void Start()
        {
            Started = true;
            Calls.Add("Start");
        }

        public static void ShowBanner()
        {
            BannerVisible = true;
            Calls.Add("ShowBanner");
        }

        public static void HideBanner()
        {
            BannerVisible = false;
            Calls.Add("HideBanner");
        }

        public static void ShowInterstitial()
        {
            InterstitialsShown++;
            Calls.Add("ShowInterstitial");
        }

        public static void Reset()
        {
            Started = false;
            BannerVisible = false;
            InterstitialsShown = 0;
            Calls.Clear();
        }
    }
}
