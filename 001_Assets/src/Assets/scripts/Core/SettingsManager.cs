using UnityEngine;

// Sound and music switches, kept in PlayerPrefs (both on at first).
public class SettingsManager
{
    const string SOUND_KEY = "SettingsManager_SoundOn";
    const string MUSIC_KEY = "SettingsManager_MusicOn";

    static SettingsManager msSharedInstance;

    public static SettingsManager sharedInstance
    {
        get {
            if (msSharedInstance == null)
                msSharedInstance = new SettingsManager();
            return msSharedInstance;
        }
    }

    public virtual bool isSoundOn
    {
        get { return PlayerPrefs.GetInt(SOUND_KEY, 1) == 1; }
        set { setSwitch(SOUND_KEY, value); }
    }

    public virtual bool isMusicOn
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
