/*
 * Runs the in-level pause dialog as a modal IMGUI window. Start adds an AudioSource if needed,
 * plays the open sound, converts the design-space layout to screen pixels through OnValidate and
 * sometimes shows an interstitial ad. Each OnGUI pass draws the idol meter, the close button and
 * the map and restart sprites. It then draws either the clickable map and restart buttons or,
 * while isPaused is true, a localized pause label. Closing resets Time.timeScale to 1 and disables
 * the component. The map button returns to the main menu, and the restart button either reloads
 * the level or opens the idols bank; both go through IdolsManager and report events whose
 * uniqueness is tracked with PlayerPrefs flags.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
[ExecuteInEditMode]
public class PauseWindow : ModalBehavior {
    /// <summary>
    /// Switches the lower part of the window between the map and restart buttons (false) and the
    /// pause label (true). The close button and the no-idol restart path set it back to false.
    /// </summary>
    public bool isPaused;

    public GUIStyle windowStyle;
    public GUIStyle closeBtnStyle;
    public Sprite btnCloseSpriteNormal;
    public Sprite btnCloseSpriteDown;
    public GUIStyle mapBtnStyle;
    public Sprite btnMapSpriteNormal;
    public Sprite btnMapSpriteDown;
    public GUIStyle restartBtnStyle;
    public Sprite btnRestartSpriteNormal;
    public Sprite btnRestartSpriteDown;
    public GUIStyle restartIdolBtnStyle;
    public Sprite btnRestartIdolSpriteNormal;
    public Sprite btnRestartIdolSpriteDown;
    public GUIStyle pauseLabelStyle;

    public float spaceBetweenBtn;

    /// <summary>
    /// Public rects are in design coordinates. OnValidate converts each into the matching private
    /// m-prefixed rect in screen pixels, and OnGUI draws with those.
    /// </summary>
    public Rect windowRect;
    public Rect closeBtnRect;
    public Rect restartBtnRect;
    public Rect mapBtnRect;
    public Rect buttonsGroupRect;

    public Rect textRect;
    public Rect idolTextureRect;
    public Texture2D fullIdolTexture;
    public Sprite fullIdolSprite;
    public Texture2D fbIdolTexture;
    public Sprite fbIdolSprite;
    public Texture2D notFullIdolTexture;
    public Sprite notFullIdolSprite;
    public Texture2D emptyIdolTexture;
    public Sprite emptyIdolSprite;

    private Rect mWindowRect;
    private Rect mCloseBtnRect;
    private Rect mRestartBtnRect;
    private Rect mMapBtnRect;
    private Rect mButtonsGroupRect;
    private Rect mTextRect;
    private float mSpaceBetweenBtn;
    private string mPauzeText;
    private Rect mIdolRect;

    public AudioClip openWindowAudio;
    public AudioClip btnClickAudio;
    public AudioClip closeWindowAudio;

    public UITextureParts parts;
    private GUIStyle mWindowStyle;

    /// <summary>
    /// Sets default sizes in design units: a 300x200 window, 80x80 buttons, and a buttons row as
    /// wide as the window and as tall as the map button.
    /// </summary>
    public PauseWindow() {
        windowRect = new Rect(ScreenController.DESIGN_WIDTH / 2 - windowRect.width / 2, ScreenController.DESIGN_HEIGHT / 2 - windowRect.height / 2, 300, 200);
        closeBtnRect = new Rect(windowRect.width - closeBtnRect.width - closeBtnRect.x, closeBtnRect.y, 80, 80);
        restartBtnRect = new Rect(0, 0, 80, 80);
        mapBtnRect = new Rect(0, 0, 80, 80);
        buttonsGroupRect = new Rect(0, 0, windowRect.width, mapBtnRect.height);
        textRect = windowRect;
    }

    /// <summary>
    /// Runs as a coroutine. The AudioSource is added first because the sound calls here and in the
    /// button handlers go through the audio property. After the layout is computed, an interstitial
    /// is shown only when Random.value is below 0.35, after a random wait of 0.5 to 2 seconds.
    /// </summary>
    public new IEnumerator Start() {
        if (gameObject.GetComponent<AudioSource>() == null)
            gameObject.AddComponent(typeof(AudioSource));
        if (SettingsManager.sharedInstance.isSoundOn)
            audio.PlayOneShot(openWindowAudio, 1.0f);

        OnValidate();

        if (Random.value >= 0.35f) {
            yield break;
        }
        yield return new WaitForSeconds(Random.Range(0.5f, 2f));
        AdvertizeManager.sharedInstance.showInterstitial();
    }

    /// <summary>
    /// Recomputes every screen-space rect from the design values. The window is centered on the
    /// real screen, so only its converted size is kept from windowRect.
    /// </summary>
    public override void OnValidate() {
        mWindowRect = ScreenController.convertRect(windowRect);
        mWindowRect.x = Screen.width / 2 - mWindowRect.width / 2;
        mWindowRect.y = Screen.height / 2 - mWindowRect.height / 2;

        mCloseBtnRect = ScreenController.convertRect(closeBtnRect);
        // The converted x acts as a right margin. With a 600 px window, an 80 px button and an x
        // of 20, the button lands at 600 - 80 - 20 = 500, relative to the window.
        mCloseBtnRect.x = mWindowRect.width - mCloseBtnRect.width - mCloseBtnRect.x;

        mRestartBtnRect = ScreenController.convertRect(restartBtnRect);

        mMapBtnRect = ScreenController.convertRect(mapBtnRect);

        mSpaceBetweenBtn = ScreenController.convertWidth(spaceBetweenBtn);

        mButtonsGroupRect = ScreenController.convertRect(buttonsGroupRect);
        mButtonsGroupRect.width = mWindowRect.width;
        mButtonsGroupRect.height = mMapBtnRect.height;
        // Starts the row left of center by two map-button widths plus one gap, and mapBtnHandler
        // adds a map-width space before the first button. With an 800 px window, 100 px buttons
        // and a 20 px gap, x = 400 - 200 - 20 = 180, the map button spans 280 to 380, and restart
        // starts at 400.
        mButtonsGroupRect.x = mWindowRect.width / 2 - 2 * mMapBtnRect.width - mSpaceBetweenBtn;
        // The converted y is used as a bottom margin inside the window.
        mButtonsGroupRect.y = mWindowRect.height - mMapBtnRect.height - mButtonsGroupRect.y;

        pauseLabelStyle.fontSize = ScreenController.convertFontSize(28);
        mPauzeText = LocalizationText.GetText("pauseText");

        mTextRect = ScreenController.convertRect(textRect);

        mIdolRect = ScreenController.convertRect(idolTextureRect);
        // Centers MAX_IDOLS_COUNT idol slots laid side by side: x is half the window width minus
        // half their total width. drawIdols then steps right by one slot width per idol.
        mIdolRect.x = mWindowRect.width / 2 - mIdolRect.width * IdolsManager.MAX_IDOLS_COUNT / 2;
        // The background texture is regenerated only while playing and only on an active object.
        if (Application.isPlaying && gameObject.active)
            StartCoroutine("loadTexture");
    }

    public override void loadTexture() {
        mWindowStyle = windowStyle;
        // Builds the window background from parts at 1.5 times the design window size and uses the
        // same texture for both the normal and active states.
        mWindowStyle.normal.background = UITextureCreator.generateTexture(new Rect(windowRect.x, windowRect.y, windowRect.width * 1.5f, windowRect.height * 1.5f), parts);
        mWindowStyle.active.background = mWindowStyle.normal.background;
    }

    public override void OnGUI() {
        base.OnGUI();
        // The returned rect is stored back, so any position change GUI.ModalWindow makes carries
        // over to the next frame.
        mWindowRect = GUI.ModalWindow(0, mWindowRect, windowHandler, " ", mWindowStyle);
    }

    /// <summary>
    /// Draws the idols and close button first. It then draws the map and restart sprites left and
    /// right of center with a 2 px gap, raised by a third of their height. Last comes the layout
    /// area holding either the clickable buttons or the pause label.
    /// </summary>
    void windowHandler(int windowID) {
        drawIdols();
        drawCloseBtn();

        if (btnMapSpriteNormal != null && btnMapSpriteDown != null)
            CustomButton.drawSprite(new Rect(mWindowRect.width/2f - mMapBtnRect.width - 2, mWindowRect.height/2f - mMapBtnRect.height/3, mMapBtnRect.width, mMapBtnRect.height), mWindowRect, btnMapSpriteNormal, btnMapSpriteDown);

        // The restart sprite pair depends on whether an idol can be spent; the idol variant is
        // shown when none can.
        if (IdolsManager.sharedInstance.canUseIdol) {
            if (btnRestartSpriteNormal != null && btnRestartSpriteDown != null)
                CustomButton.drawSprite(new Rect(mWindowRect.width / 2f + 2, mWindowRect.height / 2f - mRestartBtnRect.height / 3, mRestartBtnRect.width, mRestartBtnRect.height), mWindowRect, btnRestartSpriteNormal, btnRestartSpriteDown);
        }
        else
            if (btnRestartIdolSpriteNormal != null && btnRestartIdolSpriteDown != null)
                CustomButton.drawSprite(new Rect(mWindowRect.width / 2f + 2, mWindowRect.height / 2f - mRestartBtnRect.height / 3, mRestartBtnRect.width, mRestartBtnRect.height), mWindowRect, btnRestartIdolSpriteNormal, btnRestartIdolSpriteDown);

        GUILayout.BeginArea(mButtonsGroupRect);
        GUILayout.BeginHorizontal();

        if (!isPaused) {
            mapBtnHandler();
            GUILayout.Space(mSpaceBetweenBtn);
            restartBtnHandler();
        } else {
            // Offsets the pause label by the converted textRect x and y inside the buttons area.
            GUILayout.Space(mTextRect.x);
            GUILayout.BeginVertical();
            GUILayout.Space(mTextRect.y);
            GUILayout.Label(mPauzeText, pauseLabelStyle);
            GUILayout.EndVertical();
        }

        GUILayout.EndHorizontal();
        GUILayout.EndArea();
    }

    /// <summary>
    /// The sprite is only drawn; the GUI.Button with closeBtnStyle over the same rect handles the
    /// click. A click restores Time.timeScale to 1 and disables the component, so OnGUI stops
    /// drawing the window.
    /// </summary>
    void drawCloseBtn() {
        if (btnCloseSpriteNormal != null && btnCloseSpriteDown != null)
            CustomButton.drawSprite(mCloseBtnRect, mWindowRect, btnCloseSpriteNormal, btnCloseSpriteDown);

        if (GUI.Button(mCloseBtnRect, GUIContent.none, closeBtnStyle)) {
            Time.timeScale = 1;
            enabled = false;
            isPaused = false;

            if (SettingsManager.sharedInstance.isSoundOn)
                { audio.PlayOneShot(btnClickAudio, 1.0f); audio.PlayOneShot(closeWindowAudio, 1.0f); }
        }
    }

    /// <summary>
    /// Draws each slot in layers: an empty base, then a full or partly filled idol, then a Facebook
    /// idol overlay for the first fbIdolsCount slots. Assigned sprites are used in place of
    /// textures. With idolsCount 2.4, slots 0 and 1 are full (floor 2), slot 2 is partial (ceil 3),
    /// and later slots stay empty.
    /// </summary>
    void drawIdols() {
        float lIdolsCount = IdolsManager.sharedInstance.idolsCount;
        float fbIdolsCount = IdolsManager.sharedInstance.fbIdolsCount();

        for (int i = 0; i < IdolsManager.MAX_IDOLS_COUNT; i++) {
            Rect drawIdolRect = mIdolRect;
            drawIdolRect.x += drawIdolRect.width * i;

            if (emptyIdolSprite)
                GUIUtil.drawSprite(drawIdolRect, emptyIdolSprite);
            else
                GUI.DrawTexture(drawIdolRect, emptyIdolTexture, ScaleMode.StretchToFill, true, 10);

            if (i < Mathf.FloorToInt(lIdolsCount))
                if (fullIdolSprite)
                    GUIUtil.drawSprite(drawIdolRect, fullIdolSprite);
                else
                    GUI.DrawTexture(drawIdolRect, fullIdolTexture, ScaleMode.StretchToFill, true, 10);
            else if (i < Mathf.CeilToInt(lIdolsCount)) {
                // Takes the fractional part of the count. For 2.4 this is 0.4, so the clip group
                // covers the bottom 40% of the slot, starting 60% of the way down.
                float percent = lIdolsCount - Mathf.FloorToInt(lIdolsCount);
                Rect drawRect = new Rect(drawIdolRect.x, drawIdolRect.y + drawIdolRect.height * (1 - percent), drawIdolRect.width, drawIdolRect.height * percent);
                GUI.BeginGroup(drawRect);
                if (notFullIdolSprite)
                    GUIUtil.drawSprite(new Rect(0, 0 - (drawIdolRect.height - drawRect.height), drawIdolRect.width, drawIdolRect.height), notFullIdolSprite);
                else
                    GUI.DrawTexture(new Rect(0, 0 - (drawIdolRect.height - drawRect.height), drawIdolRect.width, drawIdolRect.height), notFullIdolTexture);
                GUI.EndGroup();
            }

            // Facebook idols are drawn on top of whatever the slot already shows.
            if (i < fbIdolsCount)
                if (fbIdolSprite)
                    GUIUtil.drawSprite(drawIdolRect, fbIdolSprite);
                else
                    GUI.DrawTexture(drawIdolRect, fbIdolTexture, ScaleMode.StretchToFill, true, 10);
        }
    }

    /// <summary>
    /// The leading space of one button width is part of the row layout computed in OnValidate. On
    /// click, the restart flag is cleared, the game is unpaused and an idol is spent if one can be.
    /// The main menu is then loaded with the main-menu mode stored in SharedPreferences.
    /// </summary>
    void mapBtnHandler() {
        GUILayout.Space(mMapBtnRect.width);

        if (GUILayout.Button(string.Empty, mapBtnStyle, GUILayout.Width(mMapBtnRect.width), GUILayout.Height(mMapBtnRect.height))) {
            if (SettingsManager.sharedInstance.isSoundOn)
                { audio.PlayOneShot(btnClickAudio, 1.0f); audio.PlayOneShot(closeWindowAudio, 1.0f); }

            if (Boo.Lang.Runtime.RuntimeServices.ToBool(SharedPreferences.getProperty(Constants.RESTART_LEVEL_KEY))) {
                SharedPreferences.removeProperty(Constants.RESTART_LEVEL_KEY);
            }

            Time.timeScale = 1.0f;
            if (IdolsManager.sharedInstance.canUseIdol) IdolsManager.sharedInstance.useIdol();
            SharedPreferences.setProperty("MainMenuMode", Constants.MENU_MAIN_MODE);
            LoaderUtil.loadScene("MainMenu");
            
            // Adds the _UNIQUE suffix only on the first exit ever, tracked by one global
            // PlayerPrefs flag rather than per level.
            string key = "exit_level";
            if (PlayerPrefs.GetInt("Report_LEVEL_EXIT", 0) != 1) {
                PlayerPrefs.SetInt("Report_LEVEL_EXIT", 1);
                PlayerPrefs.Save();
                key += "_UNIQUE";
            }

            reportLevel(key);
        }
    }

    void restartBtnHandler() {
        // When no idol can be spent, the idol-style button is used and a click opens the idols
        // bank window instead of restarting. Otherwise an idol is spent and the current scene is
        // reloaded.
        if (GUILayout.Button(string.Empty, (!(IdolsManager.sharedInstance.canUseIdol)) ? restartIdolBtnStyle : restartBtnStyle, GUILayout.Width(mRestartBtnRect.width), GUILayout.Height(mRestartBtnRect.height))) {
            if (SettingsManager.sharedInstance.isSoundOn)
                { audio.PlayOneShot(btnClickAudio, 1.0f); audio.PlayOneShot(closeWindowAudio, 1.0f); }

            // Marks the coming load as a restart; mapBtnHandler removes this key when the player
            // leaves for the menu.
            if (!Boo.Lang.Runtime.RuntimeServices.ToBool(SharedPreferences.getProperty(Constants.RESTART_LEVEL_KEY))) {
                SharedPreferences.setProperty(Constants.RESTART_LEVEL_KEY, "true");
            }

            processReportRestart();

            Time.timeScale = 1.0f;
            if (!IdolsManager.sharedInstance.canUseIdol) {
                enabled = false;
                isPaused = false;

                LoadingPrefabsUtil.instantiateIdolsBankWindow();
            } else {
                IdolsManager.sharedInstance.useIdol();
                Application.LoadLevel(Application.loadedLevel);

                string key = "restart_level";
                // Unlike the exit report, uniqueness here is tracked per episode and level. For
                // episode 3 and level 5 the key is Report_LEVEL_RESTART3_5.
                if (PlayerPrefs.GetInt("Report_LEVEL_RESTART" + MapManager.sharedInstance.getActiveEpizode() + "_" + MapManager.sharedInstance.getActiveLevel(), 0) != 1) {
                    PlayerPrefs.SetInt("Report_LEVEL_RESTART" + MapManager.sharedInstance.getActiveEpizode() + "_" + MapManager.sharedInstance.getActiveLevel(), 1);
                    PlayerPrefs.Save();
                    key += "_UNIQUE";
                }

                reportLevel(key);
            }
        }
    }

    /// <summary>
    /// Sends the event with a level parameter formatted as episode_level and with the current game
    /// time.
    /// </summary>
    public override void reportLevel(string message) {
        ReportManager.reportEvent(message, "level", string.Empty + MapManager.sharedInstance.getActiveEpizode() + "_" + MapManager.sharedInstance.getActiveLevel(), "time", "" + GameController.sharedInstance().gameTime);
    }

    /// <summary>
    /// Counts tries only while the level has no finish flag. The stored count defaults to 1, so the
    /// first restart writes 2 and each later one adds 1.
    /// </summary>
    void processReportRestart() {
        if (PlayerPrefs.GetInt("Report_LEVEL_FINISH" + MapManager.sharedInstance.getActiveEpizode() + "_" + MapManager.sharedInstance.getActiveLevel(), 0) == 0) {
            string resetKey = "Report_LEVEL_TRY" + MapManager.sharedInstance.getActiveEpizode() + "_" + MapManager.sharedInstance.getActiveLevel();
            int resetCount = PlayerPrefs.GetInt(resetKey, 1);
            resetCount++;
            PlayerPrefs.SetInt(resetKey, resetCount);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Stops any sound still playing from this window's AudioSource when the window is destroyed.
    /// </summary>
    public override void OnDestroy() {
        if (GetComponent<AudioSource>())
            GetComponent<AudioSource>().Stop();
    }
}
