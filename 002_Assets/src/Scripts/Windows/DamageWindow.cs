/*
 * Runs the modal IMGUI window shown after the player loses a level. Start makes sure an
 * AudioSource exists, plays the open and lose sounds when sound is on, stops sleep sounds on mob
 * objects, and calls OnValidate to turn design-space rects into screen rects. OnGUI then draws the
 * window each frame. Its handler paints the background, the button sprites, the message, two
 * clickable buttons and a row of idol icons. The map button returns to the main menu; the restart
 * button either reloads the level by spending an idol or opens the idol bank window.
 */
using UnityEngine;

[System.Serializable, ExecuteInEditMode]
public class DamageWindow : ModalBehavior
{
	public GUIStyle windowStyle;
	public GUIStyle textStyle;
	public GUIStyle mapBtnStyle;
	public Sprite btnMapSpriteNormal;
	public Sprite btnMapSpriteDown;
	public GUIStyle restartBtnStyle;
	public Sprite btnRestartSpriteNormal;
	public Sprite btnRestartSpriteDown;
	public GUIStyle restartBtnIdolStyle;
	public Sprite btnRestartIdolSpriteNormal;
	public Sprite btnRestartIdolSpriteDown;

	public string message = "You lost";
	public Rect windowRect;
	public Rect mapBtnRect;
	public Rect restartBtnRect;
	public float textOffsetY = 0;
	
	private Rect mWindowRect;
	private Rect mMapBtnRect;
	private Rect mRestartBtnRect;
	private float mTextOffsetY;
    //----Idols-----
    public Rect idolTextureRect;
    public Texture2D fullIdolTexture;
    public Sprite fullIdolSprite;
    public Texture2D notFullIdolTexture;
    public Sprite notFullIdolSprite;
    public Texture2D emptyIdolTexture;
    public Sprite emptyIdolSprite;
    private Rect mIdolRect;
    //------------
	public AudioClip openWindowAudio;
	public AudioClip btnClickAudio;
	public AudioClip closeWindowAudio;
    public AudioClip loseGameAudio;
	
	public UITextureParts parts;
	
	public DamageWindow ()
	{
		// windowRect is still all zero when this line runs, so x and y come out as the design
		// centre with no offset; OnValidate recentres the window on the real screen anyway.
		windowRect = new Rect(ScreenController.DESIGN_WIDTH/2 - windowRect.width/2,ScreenController.DESIGN_HEIGHT/2 - windowRect.height/2, 400, 200);
		// windowRect.height is already 200 here and mapBtnRect is zero, so y becomes 200.
		mapBtnRect = new Rect(0, windowRect.height - mapBtnRect.height - mapBtnRect.y, 80, 50);
		restartBtnRect = new Rect(windowRect.width-restartBtnRect.width - restartBtnRect.x, windowRect.height - restartBtnRect.height - restartBtnRect.y, 80, 50);
	}
	
	public override void Start ()
	{
		if ( gameObject.GetComponent(typeof(AudioSource)) == null)
			gameObject.AddComponent( typeof(AudioSource));
		if (SettingsManager.sharedInstance.isSoundOn) {
			audio.PlayOneShot (openWindowAudio, 1);
            audio.PlayOneShot(loseGameAudio, 1);
		}

		// DontRequireReceiver keeps mob objects that lack a stopSleepSound method from logging
		// errors.
		var mobAnimations = FindObjectsOfType (typeof(MobAnimationController));
		foreach (MobAnimationController item in mobAnimations) {
			item.gameObject.BroadcastMessage ("stopSleepSound", SendMessageOptions.DontRequireReceiver);
		}
		
		// Calling OnValidate here fills the m-prefixed rects before the first OnGUI uses them.
		OnValidate ();
	}
	
	public override void OnValidate ()
	{
		mWindowRect = ScreenController.convertRect (windowRect);
		// The window is centred on the actual screen whatever windowRect.x and y hold.
		mWindowRect.x = Screen.width / 2 - mWindowRect.width / 2;
		mWindowRect.y = Screen.height / 2 - mWindowRect.height / 2;
		
		mMapBtnRect = ScreenController.convertRect (mapBtnRect);
		// mapBtnRect.y is read as a gap from the window's bottom edge, so window height 200,
		// button height 50 and gap 10 give y = 140.
		mMapBtnRect.y = mWindowRect.height - mMapBtnRect.height - mMapBtnRect.y;
		
		mRestartBtnRect = ScreenController.convertRect (restartBtnRect);
		// x is likewise a gap from the window's right edge.
		mRestartBtnRect.x = mWindowRect.width - mRestartBtnRect.width - mRestartBtnRect.x;
		mRestartBtnRect.y = mWindowRect.height - mRestartBtnRect.height - mRestartBtnRect.y;
		
		mTextOffsetY = ScreenController.convertHeight (textOffsetY);

        mIdolRect = ScreenController.convertRect(idolTextureRect);
        // Centres the row of MAX_IDOLS_COUNT icons: with window width 400, icon width 40 and a
        // count of 3, x = 200 - 60 = 140.
        mIdolRect.x = mWindowRect.width / 2 - mIdolRect.width * IdolsManager.MAX_IDOLS_COUNT / 2;
	}
	
	public override void OnGUI ()
	{
		base.OnGUI ();
		// Font sizes are reconverted from the design size 60 on every GUI pass.
		textStyle.fontSize = ScreenController.convertFontSize (60);
		GUI.skin.window.fontSize = ScreenController.convertFontSize (60);
		
		drawWindowWithChoice ();
	}
	
	void drawWindowWithChoice ()
	{
		// GUI.ModalWindow returns the rect, which is stored back into mWindowRect.
		mWindowRect = GUI.ModalWindow (0, mWindowRect, windowHandler, " ", windowStyle);
	}
	
	void windowHandler (int windowID)
	{
		WindowBackground.drawBackground (mWindowRect, parts);
		
		if (btnMapSpriteNormal != null && btnMapSpriteDown != null) {
			Debug.Log (mMapBtnRect);
			// Draws only the sprite. The click itself is handled by the blank GUI.Button at
			// mMapBtnRect further down.
			CustomButton.drawSprite (new Rect (mWindowRect.width / 2f - mMapBtnRect.width * 1.75f, mWindowRect.height - mMapBtnRect.height, mMapBtnRect.width, mMapBtnRect.height), btnMapSpriteNormal, btnMapSpriteDown);
		}
        // Whether an idol can be used decides which restart sprite pair is drawn and which style
        // the restart button uses.
        if (IdolsManager.sharedInstance.canUseIdol)
        {
            if (btnRestartSpriteNormal != null && btnRestartSpriteDown != null)
                CustomButton.drawSprite(new Rect(mWindowRect.width / 2f + mRestartBtnRect.width * 0.75f, mWindowRect.height - mRestartBtnRect.height, mRestartBtnRect.width, mRestartBtnRect.height), btnRestartSpriteNormal, btnRestartSpriteDown);
        }
        else
        {
            if (btnRestartIdolSpriteNormal != null && btnRestartIdolSpriteDown != null)
                CustomButton.drawSprite(new Rect(mWindowRect.width / 2f + mRestartBtnRect.width * 0.75f, mWindowRect.height - mRestartBtnRect.height, mRestartBtnRect.width, mRestartBtnRect.height), btnRestartIdolSpriteNormal, btnRestartIdolSpriteDown);
		}
		
		GUILayout.BeginArea (new Rect (0, 0, mWindowRect.width, mWindowRect.height));
		GUILayout.BeginVertical ();
		GUILayout.Space (mTextOffsetY);
		// Disabling the GUI makes the localized message read-only; 200 is the text area's maximum
		// length.
		GUI.enabled = false;
		GUILayout.TextArea (LocalizationText.GetText ("damageWindowMsg"), 200, textStyle, GUILayout.Width (mWindowRect.width - 5));
		GUI.enabled = true;
		GUILayout.BeginHorizontal ();
		
		if (GUI.Button (mMapBtnRect, " ", mapBtnStyle))
		{
			// The restart flag is stored as a loose value, so Boo's ToBool turns it into a bool
			// before it is removed.
			if (Boo.Lang.Runtime.RuntimeServices.ToBool (SharedPreferences.getProperty (Constants.RESTART_LEVEL_KEY)))
				SharedPreferences.removeProperty (Constants.RESTART_LEVEL_KEY);
			if (SettingsManager.sharedInstance.isSoundOn) {
				this.audio.PlayOneShot(btnClickAudio, 1);
				this.audio.PlayOneShot(closeWindowAudio, 1);
			}
			if( SharedPreferences.getProperty("PrimaryGameMode") != null){
				SharedPreferences.setProperty("MainMenuMode", Constants.MENU_MAIN_MODE);
			}
			LoaderUtil.loadScene("MainMenu");
			// Disabling the component stops OnGUI, so the window is no longer drawn.
			this.enabled = false;
		}
		if (GUI.Button (mRestartBtnRect, " ", IdolsManager.sharedInstance.canUseIdol ? restartBtnStyle : restartBtnIdolStyle)) {
			if (SettingsManager.sharedInstance.isSoundOn) {
				this.audio.PlayOneShot (btnClickAudio, 1);
				this.audio.PlayOneShot (closeWindowAudio, 1);
			}
			
			// The flag is set before the level reload or the idol bank window, so either path sees
			// it.
			if ( !Boo.Lang.Runtime.RuntimeServices.ToBool (SharedPreferences.getProperty (Constants.RESTART_LEVEL_KEY)))
				SharedPreferences.setProperty (Constants.RESTART_LEVEL_KEY, "true");
			processReportRestart ();
			enabled = false;
			if (IdolsManager.sharedInstance.canUseIdol) {
				Application.LoadLevel (Application.loadedLevel);
				IdolsManager.sharedInstance.useIdol ();
			} else {
				// The bank window is created first and then looked up, so it can be marked as
				// opened for a level restart.
				LoadingPrefabsUtil.instantiateIdolsBankWindow();
				if (FindObjectOfType(typeof(IdolsBankWindow))) {
                    ((IdolsBankWindow)FindObjectOfType(typeof(IdolsBankWindow))).isRestartLevel = true;
                }

			}
		}
		GUILayout.EndHorizontal ();
		GUILayout.EndVertical ();
		GUILayout.EndArea ();
        // Runs after EndArea and uses window-relative coordinates.
        drawIdols();
	}

    void drawIdols()
    {
        // The idol count can be fractional; for example, 2.4 with three slots gives two full icons
        // and a third icon filled 40%.
        float value = IdolsManager.sharedInstance.idolsCount;
        for (int i = 0; i < IdolsManager.MAX_IDOLS_COUNT; i++)
        {
            Rect rect = mIdolRect;
            rect.x += rect.width * i;
            if (emptyIdolSprite)
                GUIUtil.drawSprite(rect, emptyIdolSprite);
            else
                GUI.DrawTexture(rect, emptyIdolTexture);
            if (i < Mathf.FloorToInt(value))
                if (fullIdolSprite)
                    GUIUtil.drawSprite(rect, fullIdolSprite);
                else
                    GUI.DrawTexture(rect, fullIdolTexture);
            else if (i < Mathf.CeilToInt(value)) {
                float leftValue = value - Mathf.FloorToInt(value);
                // Keeps only the bottom leftValue share of the slot: with height 50 and leftValue
                // 0.4, y moves down by 30 and the height is 20.
                Rect tempRect = new Rect(rect.x, rect.y + rect.height * (1 - leftValue), rect.width, rect.height*leftValue);
                GUI.BeginGroup(tempRect);
                if (notFullIdolSprite)
                    GUIUtil.drawSprite(new Rect(0, 0 - (rect.height - tempRect.height), rect.width, rect.height), notFullIdolSprite);
                else
                    GUI.DrawTexture(new Rect(0, 0 - (rect.height - tempRect.height), rect.width, rect.height), notFullIdolTexture);
                GUI.EndGroup();
            }
        }
    }
	
	private void processReportRestart ()
	{
		// Tries are counted only while the level's finish report key is still 0 or unset.
		if (PlayerPrefs.GetInt ("Report_LEVEL_FINISH" + MapManager.sharedInstance.getActiveEpizode () + "_" + MapManager.sharedInstance.getActiveLevel ()) == 0) {
			var key = "Report_LEVEL_TRY" + MapManager.sharedInstance.getActiveEpizode () + "_" + MapManager.sharedInstance.getActiveLevel();
			// The default is 1, so the first restart stores 2.
			var value = PlayerPrefs.GetInt(key, 1);
			value++;
			PlayerPrefs.SetInt(key, value);
			PlayerPrefs.Save();
		}
	}
}
