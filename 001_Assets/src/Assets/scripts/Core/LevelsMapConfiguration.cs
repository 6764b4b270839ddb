/*
 * Builds the episode and level map each time it loads. A JSON text asset gives each episode its
 * state, unlock costs, picture URL and levels. A PlayerPrefs value stored under one of
 * MapManager's keys replaces the state shipped in the file. Both state enums are saved as their
 * int values, so reordering their members changes what saved progress means. MapManager reads and
 * changes the loaded arrays through Instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

public enum EpizodeState
{
    LOCKED,
    VOLNO,
    OPENED,
    FINISHED
}

public enum LevelState
{
    Inactive,
    Locked,
    Opened,
    Finished
}

[Serializable]
public class EpizodeItem
{
    public EpizodeState state;
    public int unlockCostInGold;
    public int unlockCostInRubin;
    public string pictureURL;
    public LevelItem[] levelList;
}

[Serializable]
public class LevelItem
{
    public string sceneName;
    public LevelState state;
    public bool isMessage;      // the level has a story (ep * 100 + level)
    public bool isNeedStory;    // the story is shown once the level is finished
}

// The episodes and levels, read from the data file under Resources, with the saved progress laid over it.
public class LevelsMapConfiguration
{
    public const string CONFIGURATION_PATH = "Core/Configuration/LevelsMap";

    /// <summary>
    /// Created and loaded on first access to Instance; after that the file is read again only
    /// through purge.
    /// </summary>
    static LevelsMapConfiguration gsInstance;

    public EpizodeItem[] episodesList;

    public static LevelsMapConfiguration Instance
    {
        get {
            if (gsInstance == null) {
                gsInstance = new LevelsMapConfiguration();
                gsInstance.load();
            }
            return gsInstance;
        }
    }

    // back to the shipped configuration, with what PlayerPrefs still hold over it
    public virtual void purge()
    {
        load();
    }

    void load()
    {
        TextAsset text = Resources.Load(CONFIGURATION_PATH, typeof(TextAsset)) as TextAsset;
        // MiniJSON gives objects as dictionaries, arrays as lists and numbers as boxed long or
        // double, which is why the costs use Convert.ToInt32 rather than casts.
        Dictionary<string, object> data = Json.Deserialize(text.text) as Dictionary<string, object>;
        List<object> episodes = data["episodes"] as List<object>;
        episodesList = new EpizodeItem[episodes.Count];
        for (int e = 0; e < episodes.Count; e++) {
            Dictionary<string, object> ep = episodes[e] as Dictionary<string, object>;
            EpizodeItem item = new EpizodeItem();
            // A saved int wins over the file: the file's "OPENED" gives 2 unless epizodeKey(e)
            // holds a value. Enum.Parse matches names case-sensitively and throws on an unknown
            // name.
            item.state = (EpizodeState)PlayerPrefs.GetInt(MapManager.epizodeKey(e), (int)Enum.Parse(typeof(EpizodeState), (string)ep["state"]));
            item.unlockCostInGold = Convert.ToInt32(ep["unlockCostInGold"]);
            item.unlockCostInRubin = Convert.ToInt32(ep["unlockCostInRubin"]);
            item.pictureURL = (string)ep["pictureURL"];
            List<object> levels = ep["levels"] as List<object>;
            item.levelList = new LevelItem[levels.Count];
            for (int l = 0; l < levels.Count; l++) {
                Dictionary<string, object> lv = levels[l] as Dictionary<string, object>;
                LevelItem level = new LevelItem();
                level.sceneName = (string)lv["scene"];
                level.state = (LevelState)PlayerPrefs.GetInt(MapManager.levelKey(e, l), (int)Enum.Parse(typeof(LevelState), (string)lv["state"]));
                // A missing flag reads as false; a present value must be a JSON boolean for the
                // cast to work.
                level.isMessage = lv.ContainsKey("isMessage") && (bool)lv["isMessage"];
                level.isNeedStory = lv.ContainsKey("isNeedStory") && (bool)lv["isNeedStory"];
                item.levelList[l] = level;
            }
            episodesList[e] = item;
        }
    }
}
