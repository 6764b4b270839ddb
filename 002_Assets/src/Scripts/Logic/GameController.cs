/*
 * Runs one level session. Start builds the in-game UI prefab for the current game mode, sets up
 * scores, sends a level-start event and may schedule an interstitial ad. Update adds up play time
 * until a win or loss sets isFinished. Win and loss open the matching window and send analytics,
 * using PlayerPrefs keys built from episode and level to mark first occurrences with a "_UNIQUE"
 * suffix and to count deaths and magic uses. A chain of story bubbles pauses time at level start
 * and shows one message after another. Other scripts reach the live controller through
 * sharedInstance, which Awake sets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GameController : MonoBehaviour
{
    public bool isMainGameMode = true;
    public bool isMagicUsed;
    bool mIsMagicItemActivated; //if item was activated from the start of level
    GameObject[] mBridge;
    GameObject mGameInterface;

    List<GameObject> mMagicObjectList = new List<GameObject>();
    /// <summary>
    /// Built from scaled Time.deltaTime, so it stops growing while timeScale is 0 during story
    /// bubbles. It is reported as float seconds and truncated to int for ScoresManager.
    /// </summary>
    float mGameTime = 0;
    /// <summary>
    /// Set by loseLevel and winLevel and not cleared here, so the clock stays frozen for the rest
    /// of this controller's life.
    /// </summary>
    bool isFinished;
    Story mCurrentStory;
    /// <summary>
    /// Index into mCurrentStory.list. mCurMessageIndex indexes that picture's messageList.
    /// </summary>
    int mCurPictureIndex;
    int mCurMessageIndex;
    [NonSerialized]
    static GameController msSharedInstance;

    public virtual void Awake()
    {
        // The most recently awakened controller becomes the shared one.
        msSharedInstance = this;
        isMagicUsed = false;
    }

    public virtual void OnDestroy()
    {
        // Clears the static only if this instance still owns it, so destroying an older controller
        // cannot wipe a newer one's registration.
        if (msSharedInstance == this)
        {
            msSharedInstance = null;
            isMagicUsed = false;
        }
    }

    public static GameController sharedInstance()
    {
        return msSharedInstance;
    }

    /// <summary>
    /// In episode 0 at level index 9 or above, waits a random 3 to 15 seconds and then asks
    /// AdvertizeManager for an interstitial. In any other case it does nothing. WaitForSeconds runs
    /// on scaled time, so the wait does not count down while a story bubble has timeScale at 0.
    /// </summary>
    IEnumerator showInterstitial()
    {
        int isFirstPlay = PlayerPrefs.GetInt("First_1_10_started", 0);
        Debug.Log("is first pplay" + isFirstPlay + " at level " + MapManager.sharedInstance.getActiveLevel());
        if (MapManager.sharedInstance.getActiveEpizode() == 0 && MapManager.sharedInstance.getActiveLevel() == 9 && isFirstPlay == 0)
        {
            yield return new WaitForSeconds(UnityEngine.Random.Range(3.0f, 15.0f));
            AdvertizeManager.sharedInstance.showInterstitial();
        }
        else if (MapManager.sharedInstance.getActiveEpizode() == 0 && MapManager.sharedInstance.getActiveLevel() >= 9)
        {
            yield return new WaitForSeconds(UnityEngine.Random.Range(3.0f, 15.0f));
            AdvertizeManager.sharedInstance.showInterstitial();
        }

    }

    /// <summary>
    /// The UI instance has to exist before loseLevel or winLevel run, because both look up window
    /// components on mGameInterface.
    /// </summary>
    public virtual void Start()
    {
        Input.multiTouchEnabled = true;
        StartCoroutine(showInterstitial());

        mBridge = GameObject.FindGameObjectsWithTag("Bridge");
        // Main mode depends only on whether the "PrimaryGameMode" property exists, not on its
        // value.
        isMainGameMode = SharedPreferences.getProperty("PrimaryGameMode") != null;
        String path = this.isMainGameMode ? "Core/prefabs/UI/InGameUI" : "Core/prefabs/UI/InGameUI_mode2";
        mGameInterface = (GameObject)GameObject.Instantiate(Resources.Load(path, typeof(GameObject)));
        mGameInterface.name = "GameInterface";

        ScoresManager.instance.initDefault(this.isMainGameMode);

        string report_name = "level_started";
        // A one-time flag per episode and level. The first start of episode 1, level 4 sets
        // "Report_LEVEL_STARTED1_4" to 1 and sends "level_started_UNIQUE". Later starts send plain
        // "level_started".
        if (PlayerPrefs.GetInt("Report_LEVEL_STARTED" + MapManager.sharedInstance.getActiveEpizode() + "_" + MapManager.sharedInstance.getActiveLevel(), 0) != 1)
        {
            PlayerPrefs.SetInt("Report_LEVEL_STARTED" + MapManager.sharedInstance.getActiveEpizode() + "_" + MapManager.sharedInstance.getActiveLevel(), 1);
            PlayerPrefs.Save();
            report_name += "_UNIQUE";
        }
        //Send level start

        ReportManager.reportEvent(report_name, "level", string.Empty + MapManager.sharedInstance.getActiveEpizode() + "_" + MapManager.sharedInstance.getActiveLevel());

        // The banner is shown only in episode 0, and loseLevel and winLevel hide it under the same
        // condition.
        if (MapManager.sharedInstance.getActiveEpizode() == 0)
            AdvertizeManager.sharedInstance.showBottomBanner();
    }

    // Update is called once per frame
    public virtual void Update()
    {
        if (!isFinished)
            mGameTime += Time.deltaTime;
    }

    /// <summary>
    /// Uses the Bridge-tagged objects gathered in Start, so call it after Start. It enables
    /// MagicItemForBridge only on bridges whose BridgeTrap reports "DestroyedBridge". Each
    /// Bridge-tagged object must carry both components, or the cast result is null.
    /// </summary>
    public void activateBridgeRaycast()
    {
        foreach (GameObject current in mBridge)
        {
            if (((BridgeTrap)current.GetComponent(typeof(BridgeTrap))).getCurrentBridge() == "DestroyedBridge")
                ((MagicItemForBridge)current.GetComponent(typeof(MagicItemForBridge))).enabled = true;
        }
    }

    public void activateStartBubble()
    {
        // The story key is episode * 100 + level. For example, episode 2, level 7 looks up story
        // 207.
        mCurrentStory = MessageManager.sharedInstance.getLevelStoryWithIndex(MapManager.sharedInstance.getActiveEpizode() * 100 + MapManager.sharedInstance.getActiveLevel());
        // A missing "enter_from_map" property converts to false. Removing the property means the
        // story shows once per entry from the map.
        if (mCurrentStory != null && Convert.ToBoolean(SharedPreferences.getProperty("enter_from_map")))
        {
            SharedPreferences.removeProperty("enter_from_map");
            //There only start index is needed
            mCurMessageIndex = 0;
            // Pauses scaled time while bubbles are on screen. finishLevelBubbleDisplay or
            // recreateBubble set it back to 1.
            Time.timeScale = 0.0f;
            recreateBubble();
        }
    }

    /// <summary>
    /// Handles the end of the current bubble. It reports the finished message to TutorialManager
    /// and starts tutorial message 30001 after message 10001. Then it either shows the next message
    /// or resumes time. With a three-message list and index 2, 2 + 1 &lt; 3 is false, so timeScale
    /// returns to 1.
    /// </summary>
    public void finishLevelBubbleDisplay()
    {
        // Assumes activateStartBubble found a story. If it did not, mCurrentStory is null here.
        BubbleMessage currentMessage = mCurrentStory.list[mCurPictureIndex].messageList[mCurMessageIndex];
        TutorialManager.sharedInstance.messageFinished(0, 0, currentMessage.ID);
        if (currentMessage.ID == 10001)
            TutorialManager.sharedInstance.messageStarted(0, 0, 30001);
        if (mCurMessageIndex + 1 < mCurrentStory.list[mCurPictureIndex].messageList.Length)
        {
            mCurMessageIndex++;
            recreateBubble();
        }
        else
        {
            Time.timeScale = 1.0f;
        }
    }

    public void recreateBubble()
    {
        // If either index is out of range, no bubble is created and time resumes, so the level
        // does not stay paused.
        if ((mCurPictureIndex < mCurrentStory.list.Length) &&
            (mCurMessageIndex < mCurrentStory.list[mCurPictureIndex].messageList.Length))
        {
            BubbleMessage currentMessage = mCurrentStory.list[mCurPictureIndex].messageList[mCurMessageIndex];
            if (currentMessage != null)
            {
                TutorialManager.sharedInstance.messageStarted(0, 0, currentMessage.ID);

                // The side of the character picks which named bubble object is created from the
                // LevelBubble prefab.
                GameObject gameObject = LoadingPrefabsUtil.createGameObjectFromPrefab("Core/prefabs/UI/LevelBubble",
           currentMessage.isLeftCharacter == true ? "LeftTextBubble" : "RightTextBubble");

                // The bubble is parented under the controller and given a reference back to it.
                gameObject.transform.parent = this.gameObject.transform;
                gameObject.GetComponent<TextBubbles>().parent = this.gameObject;
                gameObject.GetComponent<TextBubbles>().isLeftNoise = currentMessage.isLeftCharacter;
                gameObject.GetComponent<TextBubbles>().initLevelMessageWithText(currentMessage.message, currentMessage.isLeftCharacter);
                gameObject.GetComponent<TextBubbles>().fadeIn();
            }
        }
        else
        {
            Time.timeScale = 1.0f;
        }
    }

    public virtual bool isMagicItemActivated
    {
        get { return mIsMagicItemActivated; }
        set { mIsMagicItemActivated = value; }
    }

    /// <summary>
    /// Takes 100 money on every use. The per-level use counter grows only until the first win sets
    /// the Report_LEVEL_FINISH flag. reportUniqueWin reads it as magic_count.
    /// </summary>
    public void magicUsed()
    {
        StatisticManager.sharedInstance.decreaseMoney(100);
        isMagicUsed = true;
        if (PlayerPrefs.GetInt("Report_LEVEL_FINISH" + MapManager.sharedInstance.getActiveEpizode() + "_" + MapManager.sharedInstance.getActiveLevel(), 0) == 0)
        {
            //Send how use magic
            String key = "Report_MAGIC_USED" + MapManager.sharedInstance.getActiveEpizode() + "_" + MapManager.sharedInstance.getActiveLevel();
            int countOfUsing = PlayerPrefs.GetInt(key, 0);
            countOfUsing += 1;
            PlayerPrefs.SetInt(key, countOfUsing);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Main mode opens DamageWindow. The other mode opens FinishWindow and records the elapsed time
    /// as the score. Every loss adds one to the persisted death counter for this level.
    /// </summary>
    public virtual void loseLevel()
    {
        if (MapManager.sharedInstance.getActiveEpizode() == 0)
            AdvertizeManager.sharedInstance.hideBottomBanner();
        if (isMainGameMode)
            ((DamageWindow)mGameInterface.GetComponent(typeof(DamageWindow))).enabled = true;
        else
        {
            ((FinishWindow)mGameInterface.GetComponent(typeof(FinishWindow))).enabled = true;
            ScoresManager.instance.setTime((int)mGameTime);
        }
        //Send how many times user cry
        {
            String key = "Report_PLAYER_DEATH" + MapManager.sharedInstance.getActiveEpizode() + "_" + MapManager.sharedInstance.getActiveLevel();
            int countOfUsing = PlayerPrefs.GetInt(key, 0);
            countOfUsing += 1;
            PlayerPrefs.SetInt(key, countOfUsing);
            PlayerPrefs.Save();
        }
        isFinished = true;
        string report_name = "level_lose";
        // The first loss on a level sends "level_lose_UNIQUE". Later losses send "level_lose".
        if (PlayerPrefs.GetInt("Report_LEVEL_LOSE" + MapManager.sharedInstance.getActiveEpizode() + "_" + MapManager.sharedInstance.getActiveLevel(), 0) != 1)
        {
            PlayerPrefs.SetInt("Report_LEVEL_LOSE" + MapManager.sharedInstance.getActiveEpizode() + "_" + MapManager.sharedInstance.getActiveLevel(), 1);
            PlayerPrefs.Save();
            report_name += "_UNIQUE";
        }
        reportLevel(report_name);
    }

    /// <summary>
    /// The first win sets the finish flag and reports "level_finish_UNIQUE" with restart and magic
    /// counts. Repeat wins go through reportLevel("level_finish"), which adds the death count and
    /// resets it.
    /// </summary>
    public virtual void winLevel()
    {
        if (MapManager.sharedInstance.getActiveEpizode() == 0)
            AdvertizeManager.sharedInstance.hideBottomBanner();
        ((FinishWindow)mGameInterface.GetComponent(typeof(FinishWindow))).enabled = true;

        isFinished = true;
        ScoresManager.instance.setTime((int)mGameTime);

        string report_name = "level_finish";
        if (PlayerPrefs.GetInt("Report_LEVEL_FINISH" + MapManager.sharedInstance.getActiveEpizode() + "_" + MapManager.sharedInstance.getActiveLevel(), 0) != 1)
        {
            PlayerPrefs.SetInt("Report_LEVEL_FINISH" + MapManager.sharedInstance.getActiveEpizode() + "_" + MapManager.sharedInstance.getActiveLevel(), 1);
            PlayerPrefs.Save();
            report_name += "_UNIQUE";
            reportUniqueWin(report_name);
        }
        else
            reportLevel("level_finish");
    }

    /// <summary>
    /// Sends two events for the same message: one with the play time, then one with the level's
    /// treasure. For "level_finish" the first event also carries the stored death count. For
    /// example, three losses and then a repeat win report death_count "3" and reset the counter to
    /// 0.
    /// </summary>
    public virtual void reportLevel(String message)
    {
        //Send how many times user cry
        if (message == "level_finish")
        {
            String key = "Report_PLAYER_DEATH" + MapManager.sharedInstance.getActiveEpizode() + "_" + MapManager.sharedInstance.getActiveLevel();
            int countOfUsing = PlayerPrefs.GetInt(key, 0);
            // Resetting here means the next death_count covers only the losses since this win.
            PlayerPrefs.SetInt(key, 0);
            PlayerPrefs.Save();
            ReportManager.reportEvent(message, "level", string.Empty + MapManager.sharedInstance.getActiveEpizode() + "_" +
           MapManager.sharedInstance.getActiveLevel(), "time", string.Empty + mGameTime, "death_count", string.Empty + countOfUsing);
        }
        else
            ReportManager.reportEvent(message, "level", string.Empty + MapManager.sharedInstance.getActiveEpizode() + "_" +
           MapManager.sharedInstance.getActiveLevel(), "time", string.Empty + mGameTime);

        ReportManager.reportEvent(message, "level", string.Empty + MapManager.sharedInstance.getActiveEpizode() + "_" +
        MapManager.sharedInstance.getActiveLevel(), "treasure", string.Empty + MapManager.sharedInstance.getTreasureForCurrentLevel());
    }

    /// <summary>
    /// Missing keys default to 0 magic uses and 1 try, so a level won on the first try with no
    /// magic reports restart_count 1 and magic_count 0.
    /// </summary>
    void reportUniqueWin(String message)
    {
        String key = "Report_MAGIC_USED" + MapManager.sharedInstance.getActiveEpizode() + "_" + MapManager.sharedInstance.getActiveLevel();
        int magicCountOfUsing = PlayerPrefs.GetInt(key, 0);
        key = "Report_LEVEL_TRY" + MapManager.sharedInstance.getActiveEpizode() + "_" + MapManager.sharedInstance.getActiveLevel();
        int restartCountOfUsing = PlayerPrefs.GetInt(key, 1);
        ReportManager.reportEvent(message, "level", string.Empty + MapManager.sharedInstance.getActiveEpizode() + "_" +
        MapManager.sharedInstance.getActiveLevel(), "restart_count", string.Empty + restartCountOfUsing, "magic_count", string.Empty + magicCountOfUsing);
    }

    public virtual List<GameObject> magicObjectList
    {
        get { return mMagicObjectList; }
    }

    /// <summary>
    /// True turns the glow on for each listed object, then turns it off again on Bridge-tagged
    /// objects whose bridge is not destroyed, so among bridges only destroyed ones glow. False
    /// turns the glow off for all of them. Null or destroyed entries are skipped.
    /// </summary>
    public virtual void isMagicObject(bool status)
    {
        foreach (GameObject current in this.magicObjectList)
        {
            if (current == null)
                continue;

            if (status)
            {
                current.BroadcastMessage("activateGlowEffect", SendMessageOptions.DontRequireReceiver);
                if (current.tag == "Bridge" && !((BridgeTrap)current.GetComponent(typeof(BridgeTrap))).getIsBridgeDestroyed())
                {
                    current.BroadcastMessage("deactivateGlowEffect", SendMessageOptions.DontRequireReceiver);
                }
            }
            else
            {
                current.BroadcastMessage("deactivateGlowEffect", SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    public virtual float gameTime
    {
        get { return mGameTime; }
    }

    /// <summary>
    /// Re-runs Start on every TeleportTile in the scene so each one sets itself up again.
    /// </summary>
    public void updateTeleports()
    {
        TeleportTile[] teleports = (TeleportTile[])Component.FindObjectsOfType(typeof(TeleportTile));
        foreach (TeleportTile tile in teleports)
        {
            tile.Start();
        }
    }
};
