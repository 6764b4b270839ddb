/*
 * Reads and changes the player's progress on the level map. Episode and level states sit in
 * LevelsMapConfiguration's shared episodesList and are also written to PlayerPrefs under the keys
 * that configuration reads on load, so the two stay in step. The active episode and level indexes,
 * the jewel count and each level's best treasure live only in PlayerPrefs. The public level
 * queries take an index within the active episode, so setActiveEpizode comes first when another
 * episode is meant. Indexes out of range give default values instead of throwing.
 */
using UnityEngine;

public class MapManager
{
    const string ACTIVE_EPIZODE_KEY = "MapManager_ActiveEpizode";
    const string ACTIVE_LEVEL_KEY = "MapManager_ActiveLevel";
    const string RUBIN_COUNT_KEY = "MapManager_RubinCount";

    static MapManager gsSharedInstance;

    public static MapManager sharedInstance
    {
        get {
            if (gsSharedInstance == null)
                gsSharedInstance = new MapManager();
            return gsSharedInstance;
        }
    }

    /// <summary>
    /// These key formats must match what LevelsMapConfiguration.load reads, or saved states stop
    /// being restored.
    /// </summary>
    public static string epizodeKey(int epizode)
    {
        return "MapManager_Epizode_" + epizode;
    }

    public static string levelKey(int epizode, int level)
    {
        return "MapManager_Level_" + epizode + "_" + level;
    }

    static string treasureKey(int epizode, int level)
    {
        return "MapManager_Treasure_" + epizode + "_" + level;
    }

    EpizodeItem epizode(int index)
    {
        EpizodeItem[] list = LevelsMapConfiguration.Instance.episodesList;
        // Null outside the list, for example at index -1 or one past the last episode.
        return index >= 0 && index < list.Length ? list[index] : null;
    }

    LevelItem level(int index)
    {
        EpizodeItem item = epizode(getActiveEpizode());
        return item != null && index >= 0 && index < item.levelList.Length ? item.levelList[index] : null;
    }

    public int getActiveEpizode()
    {
        return PlayerPrefs.GetInt(ACTIVE_EPIZODE_KEY, 0);
    }

    public void setActiveEpizode(int index)
    {
        PlayerPrefs.SetInt(ACTIVE_EPIZODE_KEY, index);
        PlayerPrefs.Save();
    }

    public int getActiveLevel()
    {
        return PlayerPrefs.GetInt(ACTIVE_LEVEL_KEY, 0);
    }

    public void setLevelActive(int index)
    {
        PlayerPrefs.SetInt(ACTIVE_LEVEL_KEY, index);
        PlayerPrefs.Save();
    }

    // "" when the active episode has no such level
    public string getSceneForLevel(int index)
    {
        LevelItem item = level(index);
        return item != null ? item.sceneName : string.Empty;
    }

    public LevelState stateForLevel(int index)
    {
        LevelItem item = level(index);
        // A missing level reads as Locked rather than Inactive.
        return item != null ? item.state : LevelState.Locked;
    }

    public bool isMessage(int index)
    {
        LevelItem item = level(index);
        return item != null && item.isMessage;
    }

    public bool isNeedStory(int index)
    {
        LevelItem item = level(index);
        return item != null && item.isNeedStory;
    }

    // jewels earned on a level of the active episode
    public int getTreasureForLevel(int index)
    {
        // Read under the active episode, so the same index means a different level after
        // setActiveEpizode.
        return PlayerPrefs.GetInt(treasureKey(getActiveEpizode(), index), 0);
    }

    public int getTreasureForCurrentLevel()
    {
        return getTreasureForLevel(getActiveLevel());
    }

    // -1: the episode cannot be opened
    public int getUnlockCostInGoldFor(int index)
    {
        EpizodeItem item = epizode(index);
        return item != null ? item.unlockCostInGold : -1;
    }

    public int getUnlockCostInGold()
    {
        return getUnlockCostInGoldFor(getActiveEpizode());
    }

    public int getUnlockCostInRubinFor(int index)
    {
        EpizodeItem item = epizode(index);
        return item != null ? item.unlockCostInRubin : -1;
    }

    public string getPictureURLForEpisode(int index)
    {
        EpizodeItem item = epizode(index);
        return item != null ? item.pictureURL : string.Empty;
    }

    public EpizodeState stateEpizode(int index)
    {
        EpizodeItem item = epizode(index);
        return item != null ? item.state : EpizodeState.LOCKED;
    }

    // an episode that opens has its first level open
    public void setStateForEpizode(int index, EpizodeState state)
    {
        EpizodeItem item = epizode(index);
        if (item == null)
            return;
        item.state = state;
        PlayerPrefs.SetInt(epizodeKey(index), (int)state);
        // This relies on enum order: OPENED and FINISHED pass the check, LOCKED and VOLNO do not.
        // The first level is raised only from Inactive or Locked, so a finished first level stays
        // Finished. The Save below also covers this level write.
        if (state >= EpizodeState.OPENED && item.levelList.Length > 0 && item.levelList[0].state <= LevelState.Locked)
            setLevelState(index, 0, LevelState.Opened);
        PlayerPrefs.Save();
    }

    void setLevelState(int epizodeIndex, int index, LevelState state)
    {
        // Writes memory and PlayerPrefs without saving; callers do the save and pass indexes they
        // have already checked.
        epizode(epizodeIndex).levelList[index].state = state;
        PlayerPrefs.SetInt(levelKey(epizodeIndex, index), (int)state);
    }

    public int getRubinCount()
    {
        return PlayerPrefs.GetInt(RUBIN_COUNT_KEY, 0);
    }

    public void increaseRubinCount()
    {
        addRubins(1);
    }

    void addRubins(int count)
    {
        PlayerPrefs.SetInt(RUBIN_COUNT_KEY, getRubinCount() + count);
        PlayerPrefs.Save();
    }

    // The active level is finished: the treasures found on it (ScoresManager) are its jewels, earned when
    // better than before,
    // the next level opens; after the last level the episode is finished and the next one can be bought.
    public void finishActiveLevel(bool isMagicUsed)
    {
        int ep = getActiveEpizode();
        int index = getActiveLevel();
        EpizodeItem item = epizode(ep);
        LevelItem current = level(index);
        if (current == null)
            return;
        setLevelState(ep, index, LevelState.Finished);

        // Example: with a stored best of 2 and a treasure now of 5, the method stores 5 and adds 3
        // jewels; with a treasure of 1, nothing changes. ScoresManager.treasure must already hold
        // this level's count.
        int treasure = ScoresManager.instance.treasure;
        int earned = getTreasureForLevel(index);
        if (treasure > earned) {
            PlayerPrefs.SetInt(treasureKey(ep, index), treasure);
            addRubins(treasure - earned);
        }

        // The next level opens only from Inactive or Locked, so replaying a level does not reset a
        // finished one.
        if (index + 1 < item.levelList.Length) {
            if (item.levelList[index + 1].state <= LevelState.Locked)
                setLevelState(ep, index + 1, LevelState.Opened);
        }
        else {
            setStateForEpizode(ep, EpizodeState.FINISHED);
            // For the last episode, stateEpizode(ep + 1) defaults to LOCKED, and
            // setStateForEpizode then returns at once because that index is out of range.
            if (stateEpizode(ep + 1) == EpizodeState.LOCKED)
                setStateForEpizode(ep + 1, EpizodeState.VOLNO);
        }
        PlayerPrefs.Save();
    }

    // drops the saved progress (LevelsMapConfiguration.purge then reloads the shipped states)
    public void purge()
    {
        PlayerPrefs.DeleteKey(ACTIVE_EPIZODE_KEY);
        PlayerPrefs.DeleteKey(ACTIVE_LEVEL_KEY);
        PlayerPrefs.DeleteKey(RUBIN_COUNT_KEY);
        // Which keys are deleted depends on the loaded episode and level counts; the in-memory
        // states are left as they are.
        EpizodeItem[] list = LevelsMapConfiguration.Instance.episodesList;
        for (int e = 0; e < list.Length; e++) {
            PlayerPrefs.DeleteKey(epizodeKey(e));
            for (int l = 0; l < list[e].levelList.Length; l++) {
                PlayerPrefs.DeleteKey(levelKey(e, l));
                PlayerPrefs.DeleteKey(treasureKey(e, l));
            }
        }
        PlayerPrefs.Save();
    }
}
