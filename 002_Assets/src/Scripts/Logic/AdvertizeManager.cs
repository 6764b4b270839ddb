/*
 * Each showing call checks the PlayerPrefs flag again, so a purchase that sets it takes effect for
 * every later call.
 */
using UnityEngine;
using Services;

// Bottom banner and interstitial ads through the ad network. PlayerPrefs "ADVERT_OFF" = 1 (set by a
// purchase) turns ads off.
public class AdvertizeManager
{
    static AdvertizeManager msSharedInstance;

    public static AdvertizeManager sharedInstance
    {
        get {
            if (msSharedInstance == null)
                msSharedInstance = new AdvertizeManager();
            return msSharedInstance;
        }
    }

    bool isAdvertOff
    {
        get { return PlayerPrefs.GetInt("ADVERT_OFF", 0) == 1; }
    }

    public virtual void start()
    {
        if (!isAdvertOff)
            AdNetwork.Start();
    }

    public virtual void showBottomBanner()
    {
        if (!isAdvertOff)
            AdNetwork.ShowBanner();
    }

    public virtual void hideBottomBanner()
    {
        // Hiding does not check the flag, so a banner shown before ads were turned off can still
        // be removed.
        AdNetwork.HideBanner();
    }

    public virtual void showInterstitial()
    {
        if (!isAdvertOff)
            AdNetwork.ShowInterstitial();
    }
}
