/*
 * Keeps the sound and music switches in PlayerPrefs as 1 or 0 and saves on every change; a switch
 * that was never set reads as on.
 */
using UnityEngine;

public class SettingsManager
{
    const string SOUND_KEY = "SettingsManager_SoundOn";
    const string MUSIC_KEY = "SettingsManager_MusicOn";

    static SettingsManager gsSharedInstance;

    public static SettingsManager sharedInstance
    {
        get {
            if (gsSharedInstance == null)
                gsSharedInstance = new SettingsManager();
            return gsSharedInstance;
        }
    }

    public bool isSoundOn
    {
        // Any stored value other than 1 reads as off.
        get { return PlayerPrefs.GetInt(SOUND_KEY, 1) == 1; }
        set { setSwitch(SOUND_KEY, value); }
    }

    public bool isMusicOn
    {
        get { return PlayerPrefs.GetInt(MUSIC_KEY, 1) == 1; }
        set { setSwitch(MUSIC_KEY, value); }
    }

    void setSwitch(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
        PlayerPrefs.Save();
    }
}
