using UnityEngine;

// The player's gold and total score, kept in PlayerPrefs.
public class StatisticManager
{
    public const string MONEY_KEY = "StatisticManager_Money";
    public const string GLOBAL_SCORE_KEY = "StatisticManager_GlobalScore";

    static StatisticManager msSharedInstance;

    public static StatisticManager sharedInstance
    {
        get {
            if (msSharedInstance == null)
                msSharedInstance = new StatisticManager();
            return msSharedInstance;
        }
    }

    public virtual int getMoney()
    {
        return PlayerPrefs.GetInt(MONEY_KEY, 0);
    }

    public virtual bool haveMoney(int count)
    {
        return getMoney() >= count;
    }

    public virtual void increaseMoney(int count)
    {
        PlayerPrefs.SetInt(MONEY_KEY, getMoney() + count);
        PlayerPrefs.Save();
    }

    public virtual void decreaseMoney(int count)
    {
        increaseMoney(-count);
    }

    public virtual int getGlobalScore()
    {
        return PlayerPrefs.GetInt(GLOBAL_SCORE_KEY, 0);
    }

    public virtual void increaseGlobalScore(int count)
    {
        PlayerPrefs.SetInt(GLOBAL_SCORE_KEY, getGlobalScore() + count);
        PlayerPrefs.Save();
    }

    public virtual void purge()
    {
        PlayerPrefs.DeleteKey(MONEY_KEY);
        PlayerPrefs.DeleteKey(GLOBAL_SCORE_KEY);
        PlayerPrefs.Save();
    }
}
