/*
 * Runs the level-selection screen of the active episode. It lays out and draws the exit button and
 * logo, turns level item clicks into scene loads, and plays story dialogues over the map. A
 * dialogue is shown through setChildActive(false), which hides the top menu, every item object and
 * this object's own GUI. historyComplete decodes a finished story index into the next level to
 * load. Exiting destroys the screen and opens the episode chooser.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//<summary>
//Used on ChooseLevel
//</summary>
[ExecuteInEditMode]
[Serializable]
public class ChooseLevel : MonoBehaviour {
	public Rect exitButtonRect;
	public Rect exitButtonBgRect;
	
	public Rect gameLogoRect;
	public Texture2D gameLogoTexture;
	
	public Sprite exitButtonBackgroundSprite;
	
	public Sprite exitSpriteNormal;
	public Sprite exitSpriteDown;
	
	private GameObject mChooseEpisode;
	
	public GameObject[] itemsArray;
	
	public GUIStyle exitButtonStyle;
	public Texture2D exitButtonBackground;
	
	private Rect mExitButtonRect;
	private Rect mExitButtonBgRect;
	private Rect mLogoRect;
	
	private bool mIsDisplayPart;

	private GameObject mTopMenu;
	
	public AudioClip btnClickExitAudio;
	
	// Use this for initialization
	public virtual void Start () {
		gameLogoTexture = ResourceUtil.loadLocalizebleResource ("logoPicture") as Texture2D;

		// Layout must exist before the first OnGUI. OnValidate also turns the idol display on the
		// top menu back on.
		OnValidate();
		ResourceUtil.refreshAssets ();

		// A stored LevelIndexStory value takes priority and is removed after use, so its story
		// plays once. The story index is episode*100 + level: episode 2 with "5" gives 205. A
		// non-numeric value makes Convert.ToInt32 throw.
		string level = SharedPreferences.getProperty ("LevelIndexStory") as string;
		if(level != null && level.Length > 0) {
			Debug.Log( "level need to display story:" + level );
			setChildActive( false );
			GameObject story = LoadingPrefabsUtil.createGameObjectFromPrefab("Core/prefabs/UI/DialogueScreen");
			story.transform.parent = transform;
			story.GetComponent<DialogueScreen>().storyIndex = MapManager.sharedInstance.getActiveEpizode()*100 + Convert.ToInt32( level );
			SharedPreferences.removeProperty("LevelIndexStory");
		}
		else {
			// On the first visit to this episode's map the flag is still 0, so intro story 1001 is
			// shown if MessageManager has it. The flag is set to 1 afterwards on every path of
			// this branch.
			if(PlayerPrefs.GetInt( "level_" + MapManager.sharedInstance.getActiveEpizode() + "_start", 0) == 0) {
				PlayerPrefs.SetInt("epizode_" + MapManager.sharedInstance.getActiveEpizode() + "_start_started", 0);
				if(MessageManager.sharedInstance.getStoryWithIndex(1001) != null) {
					setChildActive( false );
					GameObject story = LoadingPrefabsUtil.createGameObjectFromPrefab("Core/prefabs/UI/DialogueScreen");
					story.transform.parent = transform;
					story.GetComponent<DialogueScreen>().storyIndex = 1001;
				}
				else {
					setChildActive( true );
				}
			}
			else
				setChildActive( true );
			PlayerPrefs.SetInt( "level_" + MapManager.sharedInstance.getActiveEpizode() + "_start", 1);

		}
	}
	
	public virtual void OnGUI() {
		// Time scale is reset on every GUI pass, so the screen runs at normal speed whatever value
		// was set before.
		Time.timeScale = 1f;
		if(mIsDisplayPart) {
		
			if(exitButtonBackgroundSprite)
				GUIUtil.drawSprite( mExitButtonBgRect, exitButtonBackgroundSprite);
			else if(exitButtonBackground)
				GUI.DrawTexture( mExitButtonBgRect, exitButtonBackground, ScaleMode.StretchToFill, true, 10.0F);
			
			// The sprite only paints the look. The transparent GUI.Button drawn over the same rect
			// is what detects the click.
			if(exitSpriteNormal != null && exitSpriteDown != null) {
				CustomButton.drawSprite(mExitButtonRect, exitSpriteNormal, exitSpriteDown);
			}
			
			if( GUI.Button( mExitButtonRect, string.Empty, exitButtonStyle) ) {
				if( SettingsManager.sharedInstance.isSoundOn )
					audio.PlayOneShot(btnClickExitAudio, 1.0f);
				StartCoroutine( exit() );
			}
			if(gameLogoTexture) 
				GUI.DrawTexture( mLogoRect, gameLogoTexture, ScaleMode.StretchToFill, true, 10.0F);
			
		}
	}
	
	/// <summary>
	/// The 0.5 s wait lets the click sound start. Destroy takes effect at the end of the frame, so
	/// the lines below still run.
	/// </summary>
	public virtual IEnumerator exit() {
		yield return new WaitForSeconds( 0.5f );
		Destroy( gameObject );
		if( FindObjectOfType(typeof(TopMainMenuElements)) )
			((TopMainMenuElements)FindObjectOfType(typeof(TopMainMenuElements))).showIdols = false;
		chooseEpisode();
		ResourceUtil.refreshAssets();
	}
	
	public virtual void levelItemClicked(int index) {

		// Entering a level requires canUseIdol; otherwise the idols bank window opens. An empty
		// scene name means no scene is mapped, and nothing loads.
		if( IdolsManager.sharedInstance.canUseIdol ) {
			AdvertizeManager.sharedInstance.hideBottomBanner();
			string scene = MapManager.sharedInstance.getSceneForLevel(index);
			if(scene.Length > 0) {
				SharedPreferences.setProperty("enter_from_map", true);
				LoaderUtil.loadScene(scene);
				MapManager.sharedInstance.setLevelActive(index);
			}
			else
				Debug.Log("Level not configured");
		} else {
			LoadingPrefabsUtil.instantiateIdolsBankWindow();
		}
	}
	
	public virtual void cinemaClicked( int index ) {
		setChildActive( false );
		GameObject story = LoadingPrefabsUtil.createGameObjectFromPrefab("Core/prefabs/UI/DialogueScreen");
		story.transform.parent = transform;
		story.GetComponent<DialogueScreen>().storyIndex = MapManager.sharedInstance.getActiveEpizode()*100 + index;
	}
	
	public virtual void historyFailed() {
		Debug.Log("historyFailed()");
	}
	
	public virtual void historyClosed() {
		Debug.Log("historyClosed()");
	}
	
	public virtual void historyComplete( int index ) {
		// Decodes the story index and moves to the level after it: 205 gives episode 2, level 6.
		// Level 20 exits whatever the episode. 1001 decodes to episode 10, level 2, so it loads a
		// level only while episode 10 is active.
		int epNumber = index / 100;
		int levelIndex = index % 100 + 1;
		Debug.Log("Level index" + levelIndex);
		if( epNumber == MapManager.sharedInstance.getActiveEpizode() && levelIndex != 20) {
			string scene = MapManager.sharedInstance.getSceneForLevel(levelIndex);
			if(scene.Length > 0) {
				MapManager.sharedInstance.setLevelActive(levelIndex);
				LoaderUtil.loadScene(scene);
			}
			else
				Debug.Log("Level not configured");
		}
		else if(levelIndex == 20)
			StartCoroutine( exit() );
		Debug.Log("historyComplete()" + index);
	}
	
	/// <summary>
	/// Converts design-space rects to screen pixels. Unity also calls this when inspector values
	/// change.
	/// </summary>
	public virtual void OnValidate () {
		Input.multiTouchEnabled = false;
		
		mExitButtonBgRect = ScreenController.convertRect( exitButtonBgRect );
		mLogoRect = GUIUtil.convertRectWithAnchor( gameLogoRect, GUIUtil.Anchor.CENTER_MIDDLE );
		// Logo x is mirrored from the right edge: x 200 on a 1000-wide screen becomes 800.
		mLogoRect.x = Screen.width - mLogoRect.x;
		
		mExitButtonRect = ScreenController.convertRect( exitButtonRect );
		

		if( FindObjectOfType(typeof(TopMainMenuElements)) )
			((TopMainMenuElements)FindObjectOfType(typeof(TopMainMenuElements))).showIdols = true;
	}
	
	public virtual void refreshChildren() {
		
		// Array position i is used as the level index, so items must be ordered by level. Every
		// entry needs a ChooseLevelItem component.
		for( int i = 0; i < itemsArray.Length; i++ ) {
			(itemsArray[i].GetComponent(typeof(ChooseLevelItem)) as ChooseLevelItem).state = MapManager.sharedInstance.stateForLevel(i);
		}
	}
	
	private void chooseEpisode()
	{
		mChooseEpisode = LoadingPrefabsUtil.instantiateChooseEpisodePrefab();
	}

	public virtual void setChildActive( bool active ) {
		// The top menu is looked up once and cached, so a TopMainMenuElements must exist on the
		// first call.
		if(mTopMenu == null)
			mTopMenu = ((TopMainMenuElements)FindObjectOfType(typeof(TopMainMenuElements))).gameObject;
		mTopMenu.SetActive( active );
		mIsDisplayPart = active;
		for(int i = 0; i < itemsArray.Length; i++)
			itemsArray[i].SetActive( active );
	}
	
	public virtual void OnDestroy() {
		if(GetComponent<AudioSource>()) GetComponent<AudioSource>().Stop();
	}
}
