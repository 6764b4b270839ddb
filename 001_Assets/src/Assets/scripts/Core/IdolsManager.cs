/*
 * Tracks a player's idol count, which refills by one every 1800 seconds up to a cap of 8, plus a
 * separate stack of idols tied to friend ids. The stored value is a float: the whole part is the
 * number of idols and the fraction is progress toward the next one. On load, the time passed since
 * the last save is converted into regained idols. While idols are missing, update adds wall-clock
 * seconds to the progress and grants idols. It also saves about every 30 seconds of frame time.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class IdolsManager
{
    /// <summary>
    /// Refill period for one idol, in seconds; it is also used as the denominator for the
    /// fractional progress.
    /// </summary>
    private const int SECONDS_TO_REPAIR = 1800;
    public const int MAX_IDOLS_COUNT = 8;
    /// <summary>
    /// Lazily created singleton, so `load` runs once on first access.
    /// </summary>
    static IdolsManager gsStaticInstance;

    /// <summary>
    /// Only written in this class: reset in `load` and `update` and set from remaining seconds in
    /// `load`; nothing here reads it.
    /// </summary>
    private float mCurrentSecond;
    /// <summary>
    /// Frame-time accumulator; `save` zeroes it, so autosave repeats about every 30 seconds.
    /// </summary>
    private float mCurrentSecondToSave;
    /// <summary>
    /// Seconds of progress toward the next idol, kept within 0..1799 after each refill step.
    /// </summary>
    private int mCurrentSecondCount;
    /// <summary>
    /// Wall-clock reference for `update`; it is advanced by whole seconds so fractional seconds
    /// carry over.
    /// </summary>
    private DateTime mCurrentTime;
    
    private int mIdolsCount;
    /// <summary>
    /// Friend idols are spent before regular ones and are not capped.
    /// </summary>
    private int mFBIdolsCount;

    List<string> mFBIdolIdList = new List<string>();

    public IdolsManager()
    {
    }

    public static IdolsManager sharedInstance
    {
        get {
            if (gsStaticInstance == null) {
                gsStaticInstance = new IdolsManager();
                // Loading before the updater object is created means the counters are restored
                // before anything else touches the instance.
                gsStaticInstance.load();

                // Only one updater object is spawned, even if a scene already holds one with this
                // name.
                if (GameObject.Find("IdolsManager_Updater") == null)
                {
                    GameObject c = UnityEngine.Object.Instantiate(Resources.Load("Core/prefabs/IdolsManager_Updater")) as GameObject;
                    c.name = "IdolsManager_Updater";
                }
            }
            return gsStaticInstance;
        }
    }

	public void load() {
        mCurrentSecond = 0.0f;
        mCurrentSecondToSave = 0.0f;
        mCurrentTime = System.DateTime.Now;
        float storedIdolsCount = PlayerPrefs.GetFloat("IdolsManager_IdolsCount", 0);
        mIdolsCount = (int)Mathf.Floor(storedIdolsCount);
        // Decodes the fraction back into seconds, e.g. stored 5.5 gives 5 idols and
        // ceil(0.5*1800)=900 seconds.
        mCurrentSecondCount = (int)Mathf.Ceil((storedIdolsCount - mIdolsCount) * SECONDS_TO_REPAIR);

        string savedTime = PlayerPrefs.GetString("IdolsManager_lastSaveTime", string.Empty);          
        // With no saved time (for example on first run), the player starts full.
        if (savedTime.Length > 0) {
            DateTime lastSaveTime = new DateTime();
            DateTime.TryParse(savedTime, out lastSaveTime);
            TimeSpan diff = DateTime.Now - lastSaveTime;
            
            // Offline seconds plus carried progress; whole days are not counted here but are
            // handled just below.
            int delay = ((diff.Hours * 60) + diff.Minutes) * 60 + diff.Seconds + mCurrentSecondCount;
            if (diff.Days > 0) {
                // Any gap of a day or more adds enough seconds to refill every idol, so the clamp
                // below fills to the cap.
                delay += SECONDS_TO_REPAIR * MAX_IDOLS_COUNT;
            }
            // Example: 5 idols with 900s of progress, after 1h10m offline, gives delay
            // 4200+900=5100, which adds 2 idols (7) and leaves 1500s, so 300s remain.
            int countIndols = delay / SECONDS_TO_REPAIR;

            mIdolsCount += countIndols;
            mCurrentSecondCount = delay % SECONDS_TO_REPAIR;
            // Clamping to the cap drops leftover progress, so a full player has no partial idol.
            if (mIdolsCount > MAX_IDOLS_COUNT) {
                mIdolsCount = MAX_IDOLS_COUNT;
                mCurrentSecondCount = 0;
            }

            mCurrentSecond = SECONDS_TO_REPAIR - mCurrentSecondCount;
        }
        else {
            mIdolsCount = MAX_IDOLS_COUNT;
            mCurrentSecondCount = 0;
            Debug.Log("LOAD: Not found time!");
        }
    }

    public void save() {
        // Writes the fractional form from `idolsCount` so that `load` can rebuild both the count
        // and the progress.
        PlayerPrefs.SetFloat("IdolsManager_IdolsCount", idolsCount);

        DateTime time = DateTime.Now;
        // Stored in the current culture's default format; `load` reads it back with
        // `DateTime.TryParse`.
        string date = time.ToString();
        PlayerPrefs.SetString("IdolsManager_lastSaveTime", date);
        PlayerPrefs.Save();

        mCurrentSecondToSave = 0.0f;
    }

    public void update(float dTime) {
        if (mIdolsCount < MAX_IDOLS_COUNT) {
            // Truncated to whole seconds; the remainder stays in the gap because `mCurrentTime`
            // moves by exactly `elapsed`.
            int elapsed = (int)(DateTime.Now - mCurrentTime).TotalSeconds;
            if (elapsed > 0) {
                mCurrentSecondCount += elapsed;

                if (mCurrentSecondCount >= SECONDS_TO_REPAIR) {
                    if (mIdolsCount < MAX_IDOLS_COUNT) {
                        // Adds every full period gained at once, e.g. 3700s adds 2 idols and
                        // leaves 100s, then clamps to the cap.
                        mIdolsCount = Math.Min(mIdolsCount + mCurrentSecondCount / SECONDS_TO_REPAIR, MAX_IDOLS_COUNT);
                        mCurrentSecondCount %= SECONDS_TO_REPAIR;
                        save();
                    }
                }
                mCurrentTime = mCurrentTime.AddSeconds(elapsed);
            }
        }
        else {
            // While full, progress is held at zero so a refill starts fresh after the next use.
            mCurrentSecond = 0;
            mCurrentSecondCount = 0;
        }

        mCurrentSecondToSave += dTime;
        if (mCurrentSecondToSave >= 30.0f) {
            save();
        }
    }

    public bool canUseIdol
    {
        get {
            // Counts both pools together; a friend idol alone is enough.
            return (mIdolsCount + mFBIdolsCount > 0);
        }
    }

    public void useIdol() {
        // Spends the most recently added friend idol first and drops its friend id from the end of
        // the list.
        if (mFBIdolsCount > 0) {
            mFBIdolsCount--;
            mFBIdolIdList.RemoveAt(mFBIdolIdList.Count - 1);
        } else {
            mIdolsCount--;
            NotificationManager.sharedInstance.cancelLocalNotification();
            // Replaces any pending notification with one timed for the missing idols times 1800s,
            // e.g. 6 left gives 3600 seconds.
            NotificationManager.sharedInstance.createLocalNotification(LocalizationText.GetText("NotificationIdolsRepair"), SECONDS_TO_REPAIR * (MAX_IDOLS_COUNT - mIdolsCount));
        }
    }

    public float idolsCount
    {
        get {
            float count;
            if (mIdolsCount < MAX_IDOLS_COUNT)
            {
                // Example: 7 idols and 1500s progress gives about 7.833; at the cap the progress
                // is ignored.
                count = mIdolsCount + mCurrentSecondCount * 1.0f / SECONDS_TO_REPAIR;
            }
            else
            {
                count = mIdolsCount;
            }
            return count;
        }
    }

    public int secondsToRepair
    {
        get
        {
            // Gives 1800 when the player is full, because progress is zeroed then.
            return SECONDS_TO_REPAIR - mCurrentSecondCount;
        }
    }

    public void increaseCountWith(int count)
    {
        // Adds up to the cap and discards any excess, then saves right away.
        if (mIdolsCount + count <= MAX_IDOLS_COUNT) mIdolsCount += count;
        else mIdolsCount = MAX_IDOLS_COUNT;
        save();
    }


    /// <summary>
    /// Adds `count` idols but records only one friend id, so the list length can differ from
    /// `mFBIdolsCount`.
    /// </summary>
    public void addFBIdol(int count, string friendID)
    {
        mFBIdolsCount += count;
        mFBIdolIdList.Add(friendID);
    }

    public string getIDForFBIdol(int index)
    {
        // Indexes at or past the end of the list are logged and give an empty string instead of an
        // element.
        if (index < mFBIdolIdList.Count)
        {
            return mFBIdolIdList[index];
        }
        else
        {
            Debug.Log("Wrong index " + index);
            return string.Empty;
        }
    }

    public int fbIdolsCount()
    {
        return mFBIdolsCount;
    }
}
