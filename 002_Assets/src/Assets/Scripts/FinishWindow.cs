/*
 * Runs the level-complete modal window. Start plays the opening sounds, builds the score, total
 * and time text, records the collected treasure and the level's completion, reports achievements,
 * may ask for a rating and shows ads. OnValidate turns the design-space rects into the
 * screen-space m-prefixed copies that OnGUI and windowAction draw from on every frame. Treasure
 * slots fill one at a time: drawStar spawns an AnimatedStar for the current slot, and
 * imageAnimationFinished moves mDisplayedTreasure on, so the next frame spawns the following star.
 * The buttons lead to the main menu, a restart, or the next level, story or episode select.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Boo.Lang.Runtime;

/// <summary>
/// OnGUI also runs in the editor, so every button action is guarded by Application.isPlaying.
/// </summary>
[ExecuteInEditMode]
[Serializable]
public class FinishWindow : ModalBehavior 
{
	public GUIStyle finishWindowStyle;

	public GUIStyle mapBtnStyle;
	public Sprite btnMapSpriteNormal;
	public Sprite btnMapSpriteDown;
	public GUIStyle restartBtnStyle;
	public Sprite btnRestartSpriteNormal;
	public Sprite btnRestartSpriteDown;
	
	public GUIStyle restartIdolBtnStyle;
	public Sprite btnRestartIdolSpriteNormal;
	public Sprite btnRestartIdolSpriteDown;
	
	public GUIStyle nextBtnStyle;
	public Sprite btnNexSpriteNormal;
	public Sprite btnNextSpriteDown;
	
	public GUIStyle scoreLabelStyle;
	public GUIStyle timeLabelStyle;
	public GUIStyle totalLabelStyle;

	public GUIStyle facebookBtnStyle;
	public Texture2D leftCharacterTexture;
	public Texture2D rightCharacterTexture;
	public Rect leftCharacterRect;
	public Rect rightCharacterRect;
	
	public Rect windowRect;
	
	public Rect finishButtonRect;
	
	/// <summary>
	/// Design-space sizes; OnValidate scales them into the private m-prefixed fields, which are the
	/// only ones drawn.
	/// </summary>
	public Rect mapBtnRect = new Rect (0, 0, 80, 80);
	public Rect restartBtnRect = new Rect (0, 0, 80, 80);
	public Rect nextBtnRect = new Rect (0, 0, 80, 80);
	public Rect facebookBtnRect = new Rect(0, 0, 96, 96);
	public Rect treasureBackgroundRect = new Rect(0, 0, 80, 80);
	public Rect starRect = new Rect(0, 10, 10, 10);
	
	public float spaceBetweenBtn;
	public Rect buttonsRect;
	public float spaceBetweenTreasure = 50;
	
	public float mTreasureBackgroundRectOffsetX;
	public Texture emptyStarTexture;
	public Texture starTexture;
	public Texture  treasureBackgrounTexture;

	/// <summary>
	/// Screen-space window rect, always recentred on the screen in OnValidate whatever x and y
	/// windowRect holds.
	/// </summary>
	private Rect mWindowRect;	
	
	private Rect mMapBtnRect;
	private Rect mRestartBtnRect;
	private Rect mNextBtnRect;
	private Rect mFacebookBtnRect;
	private Rect mLeftTextureRect;
	private Rect mRightTextureRect;
	private Rect mTreasureBackgroundRect;
	private Rect mStarRect;
	
	private float mSpaceBetweenBtn;
	private float mSpaceBetweenTreasure;
	private Rect mButtonsRect;
	private Rect mFinishButtonRect;
	
	private Rect finishRatingLabel =  new Rect(10, 20, 130, 50);
	private Rect mFinishRatingLabel;
	private bool mIsOnlyNextBtn;
	/// <summary>
	/// Set in Start: 3 normally, 2 when only the share and back buttons are shown. It is only used
	/// to centre the button area.
	/// </summary>
	private int mButtonsCount = 3;
	
	/// <summary>
	/// Used only to centre the treasure area; the drawing loops stop at a literal 3.
	/// </summary>
	private int mTreasureCount = 3;
	private int mTreasureCountToSave;
	private int localScore;
	private int totalScore;
	private string timeString = string.Empty;
	private bool mIsFinished;
	/// <summary>
	/// Seconds of real time since the window opened, accumulated from mPrevVal samples. Real time
	/// keeps the slide-in running even if timeScale is zero.
	/// </summary>
	private float mTime;
	private float mStartXL;
	private float mStartXR;
	private float mPrevVal;
	
	public bool isFromLeftDisplay = true;
	
	
	/*------------ANIMATION---------------*/
	private uint mTreasureCountInLoot;
	/// <summary>
	/// 1-based index of the slot whose star is animating; slots with a lower index show a full
	/// star.
	/// </summary>
	private uint mDisplayedTreasure;
	
	private AnimatedStar mCurrentStar;
	/*-----------------------------------*/
	
	public AudioClip openWindowAudio;
	public AudioClip btnClickAudio;
	public AudioClip closeWindowAudio;
	public AudioClip minigameWin;
	
	public UITextureParts parts;
	
	public FinishWindow()
	{
		windowRect = new Rect(
			ScreenController.DESIGN_WIDTH / 2 - windowRect.width / 2, ScreenController.DESIGN_HEIGHT / 2 - windowRect.height / 2, 300, 250);
		finishButtonRect = new Rect(windowRect.width / 2- 30, windowRect.height - 40, 60, 30);
	}
	
	/// <summary>
	/// Runs as a coroutine because it returns IEnumerator, which allows the random delay before the
	/// interstitial.
	/// </summary>
	public new IEnumerator Start()
	{
		// PlayOneShot below goes through the audio component, so one must exist first.
		if (this.gameObject.GetComponent(typeof(AudioSource)) == null)
			this.gameObject.AddComponent(typeof(AudioSource));
		
		if (SettingsManager.sharedInstance.isSoundOn)
		{
			audio.PlayOneShot(openWindowAudio);
			audio.PlayOneShot(minigameWin);
		}
		
		// Called here so the converted rects and font sizes are ready before the first OnGUI.
		OnValidate();
		
		// With no PrimaryGameMode stored, only the share and back buttons are shown.
		isOnlyNextBtn = SharedPreferences.getProperty("PrimaryGameMode") == null;
		mButtonsCount = isOnlyNextBtn ? 2 : 3;
		localScore = ScoresManager.instance.levelScore;
		// The improvement (scoreDiff) is added to the global score only when this run beat the
		// previous best.
		totalScore = ScoresManager.instance.isScoreBetter ? StatisticManager.sharedInstance.getGlobalScore() + ScoresManager.instance.scoreDiff : StatisticManager.sharedInstance.getGlobalScore();
		TimeSpan timeSpan = TimeSpan.FromSeconds(ScoresManager.instance.time);
		// For 125 seconds this yields "02:05". TimeSpan.Minutes drops whole hours, so 3725 seconds
		// also shows 02:05.
		timeString = string.Format(LocalizationText.GetText("finishWindowTimeLabel") + " {0}:{1}", timeSpan.Minutes.ToString("00"),
		                                                                           timeSpan.Seconds.ToString("00"));
		if (Application.isPlaying)
		{
			if (GameController.sharedInstance().isMainGameMode)
			{
				// Only the main game mode records the treasure count, and it does so before the
				// level is marked finished.
				ScoresManager.instance.setTreasure(Backpack.getItemsListOfGameObject(GameController.sharedInstance().gameObject).Count);
			}
			// Caps how many stars animate and which character textures appear.
			mTreasureCountInLoot = (uint)Backpack.getItemsListOfGameObject(GameController.sharedInstance().gameObject).Count;
			MapManager.sharedInstance.finishActiveLevel(GameController.sharedInstance().isMagicUsed);
		}
		
		mPrevVal= Time.realtimeSinceStartup;
		mTime = 0;
		// Star animation starts at the first slot.
		mDisplayedTreasure = 1;
		
		MobAnimationController[] mobs = (MobAnimationController[]) FindObjectsOfType(typeof(MobAnimationController));
		// Each mob is told to stop its sleep sound; DontRequireReceiver avoids errors on objects
		// without a handler.
		foreach (MobAnimationController mob in mobs)
			mob.gameObject.BroadcastMessage("stopSleepSound", SendMessageOptions.DontRequireReceiver);
		
		if (this.validateKeys())
			AchivementHelper.sharedInstance().reportSouvenir();
		
		// validateIdols also clears the restart flag, so the flag only affects this one finish.
		if (this.validateIdols())
			AchivementHelper.sharedInstance().reportNoMistakes();
		
		AchivementManager.Instance.ReportScore(MapManager.sharedInstance.getRubinCount(), "YOUR_LEADERBOARD_ID");
		
		//Application Rate
		int epizode = MapManager.sharedInstance.getActiveEpizode();
		int level = MapManager.sharedInstance.getActiveLevel();
		
		// In episode 0 the prompt fires on levels 6, 9, 12 and so on; in later episodes it fires
		// on levels 0, 3, 6 and so on.
		if ((epizode == 0 && level >= 6 && (level - 6) % 3 == 0) || (epizode > 0 && ((level) % 3 == 0)))
			RateApplication.applicationRate();
		
		
		// About a 35% chance of an interstitial after a 0.5 to 2 second wait. The bottom banner is
		// shown either way.
		if (UnityEngine.Random.value < 0.35f)
		{
			yield return new WaitForSeconds(UnityEngine.Random.Range(0.5f, 2f));
			AdvertizeManager.sharedInstance.showInterstitial();		
		}
		AdvertizeManager.sharedInstance.showBottomBanner();
	}

	/// <summary>
	/// Besides the Start call, Unity invokes this when inspector values change, so edits show at
	/// once in edit mode.
	/// </summary>
	public override void OnValidate()
	{
		mMapBtnRect = ScreenController.convertRect(mapBtnRect);
		mRestartBtnRect = ScreenController.convertRect(restartBtnRect);
		mNextBtnRect = ScreenController.convertRect(nextBtnRect);
		mButtonsRect = ScreenController.convertRect(buttonsRect);
		mTreasureBackgroundRect = ScreenController.convertRect(treasureBackgroundRect);
		mSpaceBetweenBtn = ScreenController.convertWidth(spaceBetweenBtn);
		mStarRect = ScreenController.convertRect(starRect);
		mSpaceBetweenTreasure = ScreenController.convertWidth(spaceBetweenTreasure);
		
		mWindowRect = ScreenController.convertRect(windowRect);
		mWindowRect.x = Screen.width / 2 - mWindowRect.width / 2;
		mWindowRect.y = Screen.height / 2 - mWindowRect.height / 2;
		mFacebookBtnRect = ScreenController.convertRect(facebookBtnRect);
		
		if (Application.isPlaying)
		{			
			// Only in play mode the three label styles get the design font size 23 scaled to the
			// screen, which changes the shared GUIStyle instances.
			int labelFontSize = ScreenController.convertFontSize(23);
			scoreLabelStyle.fontSize = labelFontSize;
			timeLabelStyle.fontSize = labelFontSize;
			totalLabelStyle.fontSize = labelFontSize;
		}
		
		mLeftTextureRect = ScreenController.convertRect(leftCharacterRect);		
		mRightTextureRect = ScreenController.convertRect(rightCharacterRect);	
		
		// Resting x positions that the slide-in animation in windowAction offsets from.
		mStartXL = mLeftTextureRect.x;
		mStartXR = mRightTextureRect.x;		
		
	}
	
	public override void OnGUI()
	{
		base.OnGUI();
		GUI.skin.window.fontSize = ScreenController.convertFontSize(23);
		// ModalWindow returns the window rect, which is stored back; windowAction draws the
		// contents in window-local coordinates.
		mWindowRect = GUI.ModalWindow(0, mWindowRect, windowAction, " ", finishWindowStyle);
	}
	    
	public override void windowAction(int windowID)
	{
		WindowBackground.drawBackground(mWindowRect, parts);	

		// The sprites sit left, centre and right. For a 300-wide window and 80-wide buttons: map
		// at x 30, restart at 110, next at 190, each 1.3 button heights above the bottom.
		if ((btnMapSpriteNormal != null) && (btnMapSpriteDown != null))
			CustomButton.drawSprite(new Rect(mWindowRect.width / 2 - mMapBtnRect.width * 1.5f, mWindowRect.height - mMapBtnRect.height * 1.3f, mMapBtnRect.width, mMapBtnRect.height),
			                        btnMapSpriteNormal, btnMapSpriteDown);
		
		// The plain restart sprite shows while an idol is available; otherwise the idol variant
		// shows.
		if (IdolsManager.sharedInstance.canUseIdol)
		{
			if ((btnRestartSpriteNormal != null) && (btnRestartSpriteDown != null))
				CustomButton.drawSprite(new Rect(mWindowRect.width / 2 - mRestartBtnRect.width / 2, mWindowRect.height - mRestartBtnRect.height * 1.3f, mRestartBtnRect.width, mRestartBtnRect.height),
				                        btnRestartSpriteNormal, btnRestartSpriteDown);
		}
		else
		{
			if ((btnRestartIdolSpriteNormal != null) && (btnRestartIdolSpriteDown != null))
				CustomButton.drawSprite(new Rect(mWindowRect.width / 2 - mRestartBtnRect.width / 2, mWindowRect.height - mRestartBtnRect.height * 1.3f, mRestartBtnRect.width, mRestartBtnRect.height),
				                        btnRestartIdolSpriteNormal, btnRestartIdolSpriteDown);
		}		
		
		if ((btnNexSpriteNormal != null) && (btnNextSpriteDown != null))
			CustomButton.drawSprite(new Rect(mWindowRect.width / 2 + mNextBtnRect.width * 0.5f, mWindowRect.height - mNextBtnRect.height * 1.3f, mNextBtnRect.width, mNextBtnRect.height),
			                        btnNexSpriteNormal, btnNextSpriteDown);
		
		drawTreasureIcons();	

		// The time label sits under the treasure row and its stars.
		GUILayout.BeginArea(new Rect(0, mTreasureBackgroundRect.y + (mTreasureBackgroundRect.height) * 1.5f + mStarRect.y + mStarRect.height, mWindowRect.width, mWindowRect.height));
		GUILayout.BeginVertical();
		GUILayout.Label(timeString, timeLabelStyle, GUILayout.Width(mWindowRect.width));
		GUILayout.EndVertical();
		GUILayout.EndArea();		
		
		// Centres the button row by count. For a width of 300, three 80-wide buttons and a spacing
		// of 10: 150 − 120 − 10 = 20.
		GUILayout.BeginArea(new Rect(mWindowRect.width / 2 - ( mButtonsCount * mNextBtnRect.width / 2 ) - mSpaceBetweenBtn,
                              mWindowRect.height - mNextBtnRect.height - mButtonsRect.y, mWindowRect.width, mWindowRect.height));
		GUILayout.BeginHorizontal();
		if (!isOnlyNextBtn)
		{
			drawMapBtn();
			drawRestartBtn();
			drawNextBtn();
		}
		else
			mainMenuButton();
		GUILayout.EndHorizontal();
		GUILayout.EndArea();
		
		// Mathf.Lerp clamps mTime to 0..1, so the offset shrinks from a full texture width to 0
		// over the first second, then holds. The left texture slides in from the left and the
		// right one from the right.
		float offset = 0;
		if (!mIsFinished)
			mTime += Time.realtimeSinceStartup - mPrevVal;
		offset = Mathf.Lerp(1, 0, mTime) * mLeftTextureRect.width;
		mLeftTextureRect.x = -1 * offset + mStartXL;
		mRightTextureRect.x = mStartXR + mLeftTextureRect.width + offset;
		mPrevVal= Time.realtimeSinceStartup;
		// The left character needs at least two looted treasures; the right one needs exactly
		// three.
		if (mTreasureCountInLoot >= 2)
			GUI.DrawTexture(mLeftTextureRect, leftCharacterTexture); 
		
		if (mTreasureCountInLoot == 3)
			GUI.DrawTexture(mRightTextureRect, rightCharacterTexture); 
		
	}
	
	/// <summary>
	/// Drops any pending restart flag and opens the main menu in its main mode.
	/// </summary>
	private void drawMapBtn()
	{
		if (GUILayout.Button(string.Empty, mapBtnStyle, GUILayout.Width(mMapBtnRect.width), GUILayout.Height(mMapBtnRect.height)))
		{
			if (Application.isPlaying)
			{
				AdvertizeManager.sharedInstance.hideBottomBanner();
				
				if (SettingsManager.sharedInstance.isSoundOn)
				{
					audio.PlayOneShot(btnClickAudio);
					audio.PlayOneShot(closeWindowAudio);
				}
				
				if (RuntimeServices.ToBool(SharedPreferences.getProperty(Constants.RESTART_LEVEL_KEY)))
					SharedPreferences.removeProperty(Constants.RESTART_LEVEL_KEY);
				
				SharedPreferences.setProperty("MainMenuMode", Constants.MENU_MAIN_MODE);
				LoaderUtil.loadScene("MainMenu");
			}
		}
	}
	
	/// <summary>
	/// Sets the restart flag so validateIdols reports false on the next finish. With no idol left
	/// it opens the idol bank, marked as a restart; otherwise it spends one idol and reloads the
	/// current scene.
	/// </summary>
	private void drawRestartBtn()
	{
		GUILayout.Space(mSpaceBetweenBtn);
		
		
		if (GUILayout.Button(string.Empty, IdolsManager.sharedInstance.canUseIdol ? restartBtnStyle : restartIdolBtnStyle, GUILayout.Width(mRestartBtnRect.width), GUILayout.Height(mRestartBtnRect.height)))
		{
			if (Application.isPlaying)
			{
				AdvertizeManager.sharedInstance.hideBottomBanner();
				// Disabling the behaviour stops OnGUI, so the window stops drawing under the bank
				// window or the reload.
				enabled = false;
				
				if (SettingsManager.sharedInstance.isSoundOn)
				{
					audio.PlayOneShot(btnClickAudio);
					audio.PlayOneShot(closeWindowAudio);
				}
				if (!RuntimeServices.ToBool(SharedPreferences.getProperty(Constants.RESTART_LEVEL_KEY)))
					SharedPreferences.setProperty(Constants.RESTART_LEVEL_KEY, "true");
				
				if (!IdolsManager.sharedInstance.canUseIdol)
				{
					
					LoadingPrefabsUtil.instantiateIdolsBankWindow();
					if (FindObjectOfType(typeof (IdolsBankWindow)))
						((IdolsBankWindow)FindObjectOfType(typeof (IdolsBankWindow))).isRestartLevel = true;
				}
				else
				{
					IdolsManager.sharedInstance.useIdol();
					Application.LoadLevel(Application.loadedLevel);
				}
			}
		}		
	}
	
	/// <summary>
	/// Reports the hard-way achievement when no next level exists. If the current level needs a
	/// story, it stores the level index, advances and goes to the main menu. Otherwise it loads the
	/// next level's scene, or opens episode select when the episode is done. Example: 10 levels,
	/// active 9, so next is 10, which is past the end and leads to episode select unless a story is
	/// due.
	/// </summary>
	private void drawNextBtn()
	{
		if (drawBackButton())
		{
			AdvertizeManager.sharedInstance.hideBottomBanner();
			
			if (SettingsManager.sharedInstance.isSoundOn)
			{
				audio.PlayOneShot(btnClickAudio);
				audio.PlayOneShot(closeWindowAudio);
			}
			
			if (RuntimeServices.ToBool(SharedPreferences.getProperty(Constants.RESTART_LEVEL_KEY)))
				SharedPreferences.removeProperty(Constants.RESTART_LEVEL_KEY);
				
			MapManager mm = MapManager.sharedInstance;
			EpizodeItem itemInfo = LevelsMapConfiguration.Instance.episodesList[mm.getActiveEpizode()];
			var nextLevel = mm.getActiveLevel() + 1;
							
			if (itemInfo.levelList.Length <= nextLevel)
				AchivementHelper.sharedInstance().reportHardWay();
			
			if (itemInfo.levelList.Length > nextLevel || MapManager.sharedInstance.isNeedStory(mm.getActiveLevel()))
			{
				if (MapManager.sharedInstance.isNeedStory(mm.getActiveLevel()))
				{
					SharedPreferences.setProperty("LevelIndexStory", string.Empty + mm.getActiveLevel()); 
					mm.setLevelActive(nextLevel);
					SharedPreferences.setProperty("MainMenuMode", Constants.MENU_MAIN_MODE);
					LoaderUtil.loadScene("MainMenu");
				}
				else
				{
					mm.setLevelActive(nextLevel);
					SharedPreferences.setProperty("enter_from_map", true);
					LoaderUtil.loadScene(itemInfo.levelList[nextLevel].sceneName);
				}
			}
			
			else
			{
				SharedPreferences.setProperty("MainMenuMode", Constants.SELECT_EPISODE_MODE);
				LoaderUtil.loadScene("MainMenu");
			}
		}
	}
	
	/// <summary>
	/// Button pair shown when no primary game mode is stored: share the finish, logging in first if
	/// needed, or go back to the main menu.
	/// </summary>
	private void mainMenuButton()
	{
		if (drawFacebookButton())
		{
			if (!FacebookManager.sharedInstance.fbIsLogged)
				FacebookManager.sharedInstance.fbLoginWithPost("Level finished");
			else
				FacebookManager.sharedInstance.postToFeed("Level finished", string.Empty);
			
		}
		
		if (drawBackButton())
			LoaderUtil.loadScene("MainMenu");
	}
	
	/// <summary>
	/// A click only counts in play mode, so the editor preview ignores presses.
	/// </summary>
	private bool drawFacebookButton()
	{
		GUILayout.Space(mSpaceBetweenBtn);
		bool clickButton = GUILayout.Button(" ", facebookBtnStyle, GUILayout.Width(mFacebookBtnRect.width), GUILayout.Height(mFacebookBtnRect.height));
		
		if (clickButton)
			clickButton = Application.isPlaying;
		return clickButton;
	}
	
	private bool drawBackButton()
	{
		GUILayout.Space(mSpaceBetweenBtn);
		bool clickButton = GUILayout.Button(" ", nextBtnStyle, GUILayout.Width(mNextBtnRect.width), GUILayout.Height(mNextBtnRect.height));
		
		if (clickButton)
			clickButton = Application.isPlaying;
		return clickButton;
	}
	
	/// <summary>
	/// Centres a star horizontally over a slot starting at treasurePosX and places it mStarRect.y
	/// below the slot.
	/// </summary>
	private Rect getJewelRect(int treasurePosX)
	{
		return new Rect(treasurePosX + mTreasureBackgroundRect.width / 2 - mStarRect.width / 2,
		                mTreasureBackgroundRect.height + mTreasureBackgroundRect.y + mStarRect.y,
		                mStarRect.width, mStarRect.height);
	}
	
	/// <summary>
	/// Draws up to three backpack items, each with a background and an icon, and gives a full star
	/// to slots before mDisplayedTreasure. Empty slots up to three get a background and an empty
	/// star. drawStar runs every frame to drive the animation.
	/// </summary>
	private void drawTreasureIcons()
	{
		GUILayout.BeginArea(new Rect(mWindowRect.width / 2 - ((mTreasureBackgroundRect.width / 2) * mTreasureCount) + mSpaceBetweenTreasure,
		                             mTreasureBackgroundRect.height / 2, mWindowRect.width,
		                             mTreasureBackgroundRect.height + mTreasureBackgroundRect.y + mStarRect.height + mStarRect.y));
		GUILayout.BeginHorizontal();
		
		var enumerator  = Backpack.getItemsListOfGameObject(GameController.sharedInstance().gameObject).Keys.GetEnumerator();
		uint treasureCount = 0;
		// More than three items are ignored.
		while (enumerator.MoveNext() && treasureCount < 3)
		{
			Rect treasureRect = getTreasureRect((int)treasureCount);
			GUI.DrawTexture(treasureRect, treasureBackgrounTexture);
			GUI.DrawTexture(treasureRect, enumerator.Current.GetComponent<Item>().itemTexture); 
			if (treasureCount < mDisplayedTreasure)
				GUI.DrawTexture(getJewelRect((int)treasureRect.x), starTexture);
			treasureCount++;
		}
		drawStar((int)mDisplayedTreasure);
		
		for (;treasureCount < 3; treasureCount++)
		{
			Rect treasureRect = getTreasureRect((int)treasureCount);
			GUI.DrawTexture(treasureRect, treasureBackgrounTexture);
			GUI.DrawTexture(getJewelRect((int)treasureRect.x), emptyStarTexture);
		}
		
		GUILayout.EndHorizontal();
		GUILayout.EndArea();
	}
		
	/// <summary>
	/// Spawns one AnimatedStar when none is active and slots remain, aimed at slot index−1 and
	/// enlarged by 10 on every side; otherwise it draws the active one. With 2 looted items, slots
	/// 0 and 1 animate in turn, then 3 &gt; 2 stops further spawning. With 0 items, none spawn.
	/// </summary>
	public override bool drawStar(int index)
	{
		bool result = false;
		if (index < mDisplayedTreasure)
			result = true;
		
		if (mCurrentStar == null && mDisplayedTreasure <= mTreasureCountInLoot)
		{	
			GameObject go = new GameObject();
			go.AddComponent(typeof(AnimatedStar));
			go.transform.parent = gameObject.transform;
			go.name = "Start " + mDisplayedTreasure;
			mCurrentStar = go.GetComponent<AnimatedStar>();
			mCurrentStar.parent = gameObject;
			Rect rect = getJewelRect((int)getTreasureRect(index - 1).x); 
			rect.x -= 10;
			rect.y -= 10;
			rect.width += 20;
			rect.height += 20;
			mCurrentStar.finishRect = rect;
			mCurrentStar.init();
			mCurrentStar.fadeOut();
		}
		else if (mCurrentStar != null)
		{
			mCurrentStar.drawElements();
		}				
		
		return result;
	}
	
	/// <summary>
	/// Clearing mCurrentStar lets the next drawStar call spawn the star for the following slot.
	/// </summary>
	public override void imageAnimationFinished()
	{
		mCurrentStar = null;
		mDisplayedTreasure++;
		Debug.Log("imageAnimationFinished" + mDisplayedTreasure);
	}
	
	/// <summary>
	/// Slot i sits at base x plus i × (width + spacing). With base 0, width 80 and spacing 50, slot
	/// 2 is at 260.
	/// </summary>
	private Rect getTreasureRect(int index)
	{
		return new Rect(mTreasureBackgroundRect.x + mTreasureBackgroundRect.width * index + mSpaceBetweenTreasure * index,
		                mTreasureBackgroundRect.y, mTreasureBackgroundRect.width, mTreasureBackgroundRect.height);
	}
	
	public override bool isOnlyNextBtn
	{
		set {mIsOnlyNextBtn = value; }
		get {return mIsOnlyNextBtn; }
	}
	
	// Use this for destroy
	public override void OnDestroy()
	{	
		if (GetComponent<AudioSource>())
			GetComponent<AudioSource>().Stop();
	}
	
	/// <summary>
	/// True if any Player-tagged object carries an item with NONE_COLOR. The break only leaves the
	/// inner loop, and the result stays true.
	/// </summary>
	public override bool validateKeys()
	{
		bool result = false;
		GameObject[] gameObjs = GameObject.FindGameObjectsWithTag("Player");
		
		foreach (GameObject obj in gameObjs)
		{
			var enumerator  = Backpack.getItemsListOfGameObject(obj).Keys.GetEnumerator();
			
			while (enumerator.MoveNext())
			{
				if (enumerator.Current.GetComponent<Item>().itemColor == ItemColor.NONE_COLOR)
				{
					result = true;
					break;
				}
			}
		}
		
		return result;
	}
	
	/// <summary>
	/// True when the level was not restarted. A set restart flag is consumed here and the result is
	/// false.
	/// </summary>
	public override bool validateIdols()
	{
		bool result;
		if (!RuntimeServices.ToBool(SharedPreferences.getProperty(Constants.RESTART_LEVEL_KEY)))
		{
			result = true;
		}
		else
		{
			SharedPreferences.removeProperty(Constants.RESTART_LEVEL_KEY);
			result = false;
		}
		
		return result;
	}
	
}
