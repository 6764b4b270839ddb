/*
 * Keeps the player's money and global score in PlayerPrefs; each change reads the stored value,
 * adds to it and saves at once, and purge deletes both keys. decreaseMoney adds the negated amount
 * with no floor: a balance of 5 minus 8 stores -3, so haveMoney is the way to check funds first.
 */
using UnityEngine;

public class StatisticManager
{
    public const string MONEY_KEY = "StatisticManager_Money";
    public const string GLOBAL_SCORE_KEY = "StatisticManager_GlobalScore";

    static StatisticManager gsSharedInstance;

    public static StatisticManager sharedInstance
    {
        get {
            if (gsSharedInstance == null)
                gsSharedInstance = new StatisticManager();
            return gsSharedInstance;
        }
    }

    public int getMoney()
    {
        return PlayerPrefs.GetInt(MONEY_KEY, 0);
    }

    public bool haveMoney(int count)
    {
        return getMoney() >= count;
    }

    public void increaseMoney(int count)
    {
        PlayerPrefs.SetInt(MONEY_KEY, getMoney() + count);
        PlayerPrefs.Save();
    }

    public void decreaseMoney(int count)
    {
        increaseMoney(-count);
    }

    public int getGlobalScore()
    {
        return PlayerPrefs.GetInt(GLOBAL_SCORE_KEY, 0);
    }

    /// <summary>
    /// ScoresManager.setTreasure passes only the gain over a level's best score, so this total
    /// grows by improvements.
    /// </summary>
    public void increaseGlobalScore(int count)
    {
        PlayerPrefs.SetInt(GLOBAL_SCORE_KEY, getGlobalScore() + count);
        PlayerPrefs.Save();
    }

    public void purge()
    {
        PlayerPrefs.DeleteKey(MONEY_KEY);
        PlayerPrefs.DeleteKey(GLOBAL_SCORE_KEY);
        PlayerPrefs.Save();
    }
}
