/*
 * Draws one level button on the map and passes its clicks to the owning ChooseLevel. Start reads
 * the level state from MapManager and runs OnValidate. OnValidate places the button in a centred
 * row of five and positions the background, stars, magic marker and play button relative to it.
 * OnGUI draws them by state. Locked levels only play the locked sound, and levels with a story get
 * a second button that calls cinemaClicked.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
[Serializable]
public class ChooseLevelItem : MonoBehaviour {
	
	[NonSerialized]public const int LEVEL_BUTTON_COUNT = 5;
	[NonSerialized]public const float WITDH_BETWEEN_BUTTON = 30;
	
	public int levelIndex;
	public int starCount;
	public int scoreCount;
	
	public ChooseLevel parent;
	
	public LevelState state = LevelState.Inactive;
	
	public Texture2D activeTexture;
	public Texture2D inactiveTexture;
	public Texture2D finishedTexture;
	public Texture2D lockedTexture;
	
	public Texture2D starActiveTexture;
	public Texture2D starInactiveTexture;
	public Texture2D magicTexture;
	public Texture2D backgroundTexture;
	
	public Rect playRect;
	public Texture2D cinemaTexture;
	
	public GUIStyle buttonStyle;
	public GUIStyle lockedStyle;
	public GUIStyle labelStyle;
	public GUIStyle playStyle;
	
	public Rect backgroundRect;
	public Rect textureRect;
	public Rect starRect;
	public Rect magicRect;
	public Rect btnBgRect;
	
	public string itemBackgroundPrefix;
	
	private Rect mBackgroundRect;
	private Rect mTextureRect;
	private Rect mStarRect;
	private Rect mMagicRect;
	private Rect mPlayRect;
	private Rect mBtnBgRect;
	
	private string mFilePath;
	
	public AudioClip btnClickAudio;
	public AudioClip btnLockedAudio;
	
	// Use this for initialization
	public virtual void Start () {
		// ChooseLevel.refreshChildren can overwrite this state later.
		state = MapManager.sharedInstance.stateForLevel(levelIndex);
		OnValidate();
	}
	
	public virtual void OnGUI() {
		GUI.DrawTexture( mBackgroundRect, backgroundTexture, ScaleMode.StretchToFill, true, 10.0F);
		
		// style refers to the shared GUIStyle object, so the cinema backgrounds assigned below
		// change buttonStyle itself and persist.
		GUIStyle style = state != LevelState.Locked ? buttonStyle : lockedStyle;
		
		if( MapManager.sharedInstance.isMessage(levelIndex) && state != LevelState.Locked ) {
			style.normal.background = cinemaTexture;
			style.active.background = cinemaTexture;
			style.hover.background = cinemaTexture;
		}
		if( GUI.Button( mTextureRect, string.Empty, style ) ) {
			if(state != LevelState.Locked) {
				parent.levelItemClicked(levelIndex);
				if(SettingsManager.sharedInstance.isSoundOn)
					audio.PlayOneShot(btnClickAudio, 1.0f);
			}
			else if(SettingsManager.sharedInstance.isSoundOn)
				audio.PlayOneShot(btnLockedAudio, 1.0f);
		}
		
		if( MapManager.sharedInstance.isMessage(levelIndex) && state != LevelState.Locked ) {
			if( GUI.Button( mPlayRect, string.Empty, playStyle ) ) {
				if( SettingsManager.sharedInstance.isSoundOn )
					audio.PlayOneShot(btnClickAudio, 1.0f);
				parent.cinemaClicked( levelIndex );
			}
		}
		
		// Stars sit in a row under the button, and star i of 3 is at button x + starWidth*(i+0.5).
		// With starCount 2, two active stars and one inactive star are drawn.
		if(state == LevelState.Finished) {
			starCount = MapManager.sharedInstance.getTreasureForLevel( levelIndex );
		
			for( int i = 0 ; i < 3; i++) {
				Texture2D starTexture = null;
				//мы выбираем какову будкту звезду мы будим маризоваки
				if(i < starCount ) {
					starTexture = starActiveTexture;
				}
				else {
					starTexture = starInactiveTexture;
				}
			
				Rect starTextureRect = mStarRect;
			
				starTextureRect.x = (mTextureRect.x + mStarRect.width*i + mStarRect.width/2);
				starTextureRect.y = (mTextureRect.y + mTextureRect.height);
			
				GUI.DrawTexture( starTextureRect, starTexture, ScaleMode.StretchToFill, true, 10.0F);
			}
		}
		else if(state == LevelState.Opened) {
			Debug.Log ("State finished in rect " + mMagicRect);
			GUI.DrawTexture( mMagicRect, magicTexture, ScaleMode.StretchToFill, true, 10.0F);
		}
	}
	
	public virtual void OnValidate() {
		mTextureRect = ScreenController.convertRect(textureRect);
		// Columns wrap every five levels, and only x depends on the column; y comes from
		// textureRect. With a screen 1000 wide, a button 100 wide and a gap converting to 30, the
		// row is 620 wide and x0 is 190. Level 7 (column 2) lands at 190+200+60 = 450.
		int colIndex = levelIndex % LEVEL_BUTTON_COUNT;
		float x0 = (Screen.width - (mTextureRect.width * LEVEL_BUTTON_COUNT + ScreenController.convertWidth(WITDH_BETWEEN_BUTTON) * (LEVEL_BUTTON_COUNT - 1) )) / 2.0f;
		mTextureRect.x = x0 + colIndex * mTextureRect.width + ScreenController.convertWidth(WITDH_BETWEEN_BUTTON) * colIndex;
		
		mStarRect = ScreenController.convertRect(starRect);
		mMagicRect = ScreenController.convertRect(magicRect);
		// The magic marker is centred horizontally just under the button.
		mMagicRect.x = mTextureRect.x + mTextureRect.width / 2 - mMagicRect.width / 2;
		mMagicRect.y = mTextureRect.y + mTextureRect.height;
		
		mPlayRect = ScreenController.convertRect( playRect );
		// playRect is an offset from the button's top-left corner.
		mPlayRect.x = mPlayRect.x + mTextureRect.x;
		mPlayRect.y = mPlayRect.y + mTextureRect.y;
		
		// The background is chosen per episode: prefix item with episode 3 loads
		// Core/UI/ChooseLevel/item_3 from Resources.
		mFilePath = "Core/UI/ChooseLevel/" + itemBackgroundPrefix + "_" + MapManager.sharedInstance.getActiveEpizode();
		backgroundTexture = Resources.Load(mFilePath) as Texture2D;
		
		mBackgroundRect = ScreenController.convertRect( backgroundRect );
		// The background extends 17% of its own size above and to the left of the button.
		mBackgroundRect.x = mTextureRect.x - mBackgroundRect.width * 0.17f;
		mBackgroundRect.y = mTextureRect.y - mBackgroundRect.height * 0.17f;
		
	}
	
	public virtual void OnDestroy() {
		if(GetComponent<AudioSource>()) GetComponent<AudioSource>().Stop();
	}
}
