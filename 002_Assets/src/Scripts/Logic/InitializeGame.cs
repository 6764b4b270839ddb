/*
 * On Awake, starts the shop and advertising managers, sets the sleep timeout, frame rate and
 * quality level, and initializes achievements. It then adds one to a persisted session counter,
 * stores the start time and reports the session start with that count.
 */
using System;
using UnityEngine;

[Serializable]
public class InitializeGame : MonoBehaviour
{
    public int sleepTimeout;
    const int NORMAL_QUALITY_LEVEL = 0;
    const int RETINA_QUALITY_LEVEL = 2;

    public InitializeGame()
    {
        sleepTimeout = 120;
    }

    public virtual void Awake()
    {
        float fps = 60;
        ShopManager.sharedInstance.start();
        AdvertizeManager.sharedInstance.start();

        if (NotificationManager.sharedInstance != null)
            Debug.Log("Notification started");
        else
            Debug.Log("Notification failed");
        Screen.sleepTimeout = sleepTimeout;

        // Quality index is the base level plus one: 1 on normal screens and 3 on retina screens.
        int retina = ScreenController.isRetina() ? RETINA_QUALITY_LEVEL : NORMAL_QUALITY_LEVEL;
        int quality = retina + 1;
        Application.targetFrameRate = (int)fps;
        QualitySettings.SetQualityLevel(quality, true);

        AchivementManager.Instance.Initialize();
        int countOfStart = PlayerPrefs.GetInt("Report_SESSION_STARTED", 0);
        countOfStart += 1;
        PlayerPrefs.SetInt("Report_SESSION_STARTED", countOfStart);
        PlayerPrefs.SetString("Report_SESSION_START_TIME", DateTime.Now.ToString());
        PlayerPrefs.Save();
        ReportManager.reportEvent("Session_started", "start_count", string.Empty + countOfStart);
    }
}
