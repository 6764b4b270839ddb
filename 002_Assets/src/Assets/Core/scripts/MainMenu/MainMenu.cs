/*
 * Draws the title screen with immediate-mode GUI and, when the first mode button is clicked, tears
 * the menu down and opens either a first-run dialogue or the episode chooser. Start preloads the
 * dialogue screen on first launch, sets up fonts and styles, and may show an interstitial.
 * OnValidate turns the inspector rects into screen rects, which OnGUI draws every frame.
 * destroyAll runs the teardown as a coroutine. The PlayerPrefs key epizodestartstarted links the
 * preload in Start to the choice made in destroyAll.
 */
using System.Collections.Generic;

using UnityEngine;
using System.Collections;

using System;
using Object = UnityEngine.Object;

[Serializable]

[ExecuteInEditMode]
[RequireComponent(typeof(AudioSource))]
public class MainMenu : MonoBehaviour
{
   
    /// <summary>
    /// Inspector layout in reference units; OnValidate converts these into the m-prefixed screen
    /// rects, with the buttons' x counted back from the right edge and the first button's y from
    /// the bottom.
    /// </summary>
    public Rect gameModeOneBtnRect = new Rect(0,0,256,64);
    public Rect ratingBtnRect = new Rect(0,0,256,64);
    public Rect gameLogoRect = new Rect(10, 20, 276, 187);
    public Rect gameCharacterRect = new Rect(10, 20, 276, 187);

	private Rect mGameModeOneBtnRect;
	private Rect mRatingBtnRect;
	private Rect mGameLogoRect;
	private Rect mGameCharacterRect;

	public Texture mainMenuBackground;
    public Texture gameLogoTexture;
    public Texture gameCharacterTexture;

    public float angleGameModeOneBtn = 0;
    public float angleRatingBtn = 0;	
	
	/// <summary>
	/// Set from outside; while it is true, OnGUI discards a click on the first mode button or on
	/// the rating entry.
	/// </summary>
	[HideInInspector]
	public bool IsHoverGameModeTwo = false;
	
    private Vector2 mPivotPoint;

    private List<Font> mSavedFonts = new List<Font>();

    public AudioClip btnClickAudio;
    public AudioClip windowOpenAudio;
    /// <summary>
    /// Runs as a coroutine so the interstitial can be shown after a delay.
    /// </summary>
    public IEnumerator Start(){
		int help_start = 0;
			help_start=PlayerPrefs.GetInt("epizodestartstarted",0);
		
		// On first launch the dialogue screen is created now, inactive, with story index 1000 and
		// its texture loaded, so destroyAll only has to activate it.
		if(help_start==0){
			Resources.Load("Core/prefabs/UI/DialogueScreen");
			mDialogueScreen=LoadingPrefabsUtil.createGameObjectFromPrefab("Core/prefabs/UI/DialogueScreen");
			mDialogueScreen.GetComponent<DialogueScreen>().storyIndex=1000;
			mDialogueScreen.SetActive(false);
			mDialogueScreen.GetComponent<DialogueScreen>().loadTexture();
		
		}


        mSavedFonts.Add(this.gameModeOneBtnStyle.font);
        mSavedFonts.Add(this.ratingBtnStyle.font);
        mSavedFonts.Add(this.gameModeOneBtnStyle_Retina.font);
        
        if (FindObjectOfType(typeof(TopMainMenuElements)) != null) 
        {
		    ((TopMainMenuElements)FindObjectOfType(typeof(TopMainMenuElements))).showIdols = true;
		}		
       	
       	// Computes the screen rects and content offsets; in the editor it also runs whenever
       	// inspector values change.
       	OnValidate();
       	
		gameLogoTexture = ResourceUtil.loadLocalizebleResource("logoPicture") as Texture2D; 
		
       	gameModeOneBtnStyle.fontSize = ScreenController.convertFontSize(30);       	
       	ratingBtnStyle.fontSize = ScreenController.convertFontSize(30);
		
       	// The clickable style is a copy of the inspector style with the hover image removed, so
       	// the original keeps its hover background.
       	gameModeOneBtnStyleNormal = new GUIStyle(gameModeOneBtnStyle);
		gameModeOneBtnStyleNormal.hover.background = null;
		
		ratingBtnStyleNormal = new GUIStyle(ratingBtnStyle);
		ratingBtnStyleNormal.hover.background = null;
       	
		AdvertizeManager.sharedInstance.hideBottomBanner();

		// About 80% of visits show an interstitial after a random wait of 2 to 4 seconds.
		if(UnityEngine.Random.value < 0.8f)
		{
			yield return new WaitForSeconds(UnityEngine.Random.Range(2f,4f));
			AdvertizeManager.sharedInstance.showInterstitial();
		}
		
    }
	
    public void OnGUI()
    {
    	// Lower depth draws on top, so the second-mode label at depth 1 is drawn over this menu.
    	GUI.depth = 2;
		
        mPivotPoint = new Vector2(Screen.width / 2, Screen.height / 2);
        drawMainMenuBackground();
        if (gameLogoTexture)
        	GUI.DrawTexture(mGameLogoRect, gameLogoTexture, ScaleMode.StretchToFill, true, 10f);

        // A click counts only when the pointer is not over the second-mode label.
        bool isGameModeOne = drawGameModeOneButton();
		if (isGameModeOne)
		{
			isGameModeOne = !IsHoverGameModeTwo;
		}

        // Drawn after the first button, so it takes that button's rotation as well as its own,
        // because RotateAroundPivot changes GUI.matrix.
        bool isRating = drawRatingButton();
		if (isRating)
		{
			isRating = !IsHoverGameModeTwo;
		}
		
		if (isGameModeOne)
		{
			if (SettingsManager.sharedInstance.isSoundOn) 
			{
				audio.PlayOneShot(btnClickAudio,1.0f);
			    audio.PlayOneShot(windowOpenAudio,1.0f);
			}
			AdvertizeManager.sharedInstance.hideBottomBanner();
			
			// Stores the chosen mode in shared preferences before the teardown coroutine starts.
			SharedPreferences.setProperty("PrimaryGameMode", true);

			StartCoroutine(destroyAll());
		}
		else if (isRating)
		{
			if (SettingsManager.sharedInstance.isSoundOn) 
			{
				audio.PlayOneShot(btnClickAudio,1.0f);
			    audio.PlayOneShot(windowOpenAudio,1.0f);
			}
			LoadingPrefabsUtil.instantiateWarningWindow(LocalizationText.GetText("notImplementedYetMsg"));
		}
    }
	
    private IEnumerator destroyAll()
	{
		// Gives the click sounds 0.3 s to play before OnDestroy stops the AudioSource.
		yield return new WaitForSeconds(0.3f);
		this.enabled = false;
		((BottomLeftButtons)this.GetComponent(typeof(BottomLeftButtons))).enabled = false;
		
		GameObject mainMenu = GameObject.FindGameObjectWithTag("MainMenu");
		// Destroy takes effect at the end of the frame, so the code below still runs.
		Destroy(mainMenu);
		Destroy(this.gameObject);
		
		if (FindObjectOfType(typeof(TopMainMenuElements)))
		{
			((TopMainMenuElements)FindObjectOfType(typeof(TopMainMenuElements))).showIdols = false;
		}
		
		AdvertizeManager.sharedInstance.hideBottomBanner();
		// The key stays 0 until the first teardown sets it to 1. The first time, the dialogue
		// screen is shown, and it is created here if Start did not create it. Later times open the
		// episode chooser.
		int is_start=PlayerPrefs.GetInt("epizodestartstarted");
		if(is_start==0){
			if(this.mTopMenu==null)((TopMainMenuElements)FindObjectOfType(typeof(TopMainMenuElements))).enabled=false;
			PlayerPrefs.SetInt("epizodestartstarted",1);
			PlayerPrefs.Save();
			if(mDialogueScreen!=null)mDialogueScreen.SetActive(true);else{
				mDialogueScreen=LoadingPrefabsUtil.createGameObjectFromPrefab("Core/prefabs/UI/DialogueScreen");
				mDialogueScreen.GetComponent<DialogueScreen>().storyIndex=1000;
		}
			PlayerPrefs.Save();
		}else LoadingPrefabsUtil.instantiateChooseEpisodePrefab();
		
		ResourceUtil.refreshAssets();
	}
	
    private void drawMainMenuBackground()
    {
        GUI.DrawTexture(mGameCharacterRect, gameCharacterTexture, ScaleMode.StretchToFill);
    }

    GUIStyle gameModeOneBtnStyleNormal;
    private bool drawGameModeOneButton()
    {
        // Rotates around the rect's bottom-right corner; the button still draws in edit mode, but
        // a click counts only in play mode.
        GUIUtility.RotateAroundPivot(angleGameModeOneBtn, new Vector2(mGameModeOneBtnRect.xMax, mGameModeOneBtnRect.yMax));
        bool result = GUI.Button(mGameModeOneBtnRect, LocalizationText.GetText("gameModeOneBtn"), gameModeOneBtnStyleNormal);

        if (result)
        {
			result = Application.isPlaying;
        }
        return result;
    }

    private GUIStyle ratingBtnStyleNormal;
	
    /// <summary>
    /// Draws the rating entry as a grayed label rather than a button, restores the previous color
    /// and returns false.
    /// </summary>
    private bool drawRatingButton()
    {
		Color oldColor = GUI.color;
		GUI.color = Color.gray;

        GUIUtility.RotateAroundPivot(angleRatingBtn, mRatingBtnRect.center);
        GUI.Label(mRatingBtnRect, LocalizationText.GetText("ratingBtn"), ratingBtnStyle);
		
		GUI.color = oldColor;

		return false;
    }

	public void OnValidate()
	{
        Input.multiTouchEnabled = false;
		mGameModeOneBtnRect = ScreenController.convertRect(gameModeOneBtnRect);
		mRatingBtnRect = ScreenController.convertRect(ratingBtnRect);
		
		// The inspector x is a distance from the right edge: with Screen.width 1024 and a
		// converted x of 300, the button starts at 724.
		mGameModeOneBtnRect.x = Screen.width - mGameModeOneBtnRect.x;
		mGameModeOneBtnRect.y = Screen.height - mGameModeOneBtnRect.y;
		mRatingBtnRect.x = Screen.width - mRatingBtnRect.x;
		
		mGameLogoRect = GUIUtil.convertRectWithAnchor(gameLogoRect, GUIUtil.Anchor.CENTER_TOP);
		
		mGameCharacterRect = ScreenController.convertRect(gameCharacterRect);	
		// Right-aligns the character image whatever its inspector x is.
		mGameCharacterRect.x = Screen.width - mGameCharacterRect.width;	
		
		gameModeOneBtnStyle.contentOffset = ScreenController.convertVector(modeOneTextOffset);
		ratingBtnStyle.contentOffset = ScreenController.convertVector(modeRatingOffset);
	}

    
    /// <summary>
    /// Stops any click sound still playing when the menu is destroyed.
    /// </summary>
    public void OnDestroy()
    {
        if (this.GetComponent<AudioSource>())
            this.GetComponent<AudioSource>().Stop();
    }
    
    public GUIStyle gameModeOneBtnStyle;
    public GUIStyle ratingBtnStyle;

    public GUIStyle gameModeOneBtnStyle_Retina;

    public Vector2 modeOneTextOffset;
    public Vector2 modeRatingOffset;
    private GameObject mTopMenu;
    private GameObject mDialogueScreen;
}
