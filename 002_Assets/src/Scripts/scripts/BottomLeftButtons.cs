/*
 * Draws the bottom-left panel with music, sound and Facebook toggles and keeps them in sync with
 * the shared settings and Facebook state. OnValidate turns the inspector rects and spacings into
 * screen-scaled private copies, and OnGUI lays the toggles out from those copies each frame. Start
 * reruns OnValidate at play time, then may start a one-time Facebook auto-login. Each toggle is
 * drawn from the live manager value and only flips that value when the returned state differs, so
 * changes made elsewhere show up on the next frame.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
[ExecuteInEditMode]
[Serializable]
public class BottomLeftButtons : MonoBehaviour
{
	public Rect bottomButtonsRect = new Rect(0, 0, 80, 80);

	public Rect backgroundGroupRectTwoBtn = new Rect(0, 0, 123, 344);

	public Rect backgroundGroupRectOneBtn = new Rect(0, 0, 123, 344);

	public Rect topPlayersBackgroundRect;

	public GUIStyle musicBtnStyle;

	public GUIStyle soundBtnStyle;

	public GUIStyle gameCenterBtnStyle;

	public GUIStyle fbLogoBtnStyle;

	public GUIStyle topPlayersBtnStyle;

	public GUISkin facebookItemSkin;

	public GUISkin soundItemSkin;

	public GUISkin musicItemSkin;

	/// <summary>
	/// Written again by OnValidate, so the value it holds during OnGUI comes from OnValidate.
	/// </summary>
	[NonSerialized]
	private static int BUTTONS_COUNT = 4;

	public float spaceBetweenButtons;

	public float bottomPadding;

	public Texture2D groupBackground;

	public Texture2D topPlayersBackground;

	public Texture2D groupBackgroundOneBtn;

	public Texture2D groupBackgroundTwoBtn;

	public bool isDisplayTopPlayers;

	private float mBottomLeftGroup;

	private Rect mBottomButtonsRect;

	private Rect mBackgroundGroupRect;

	private Rect mTopPlayersBGRect;

	private Rect mTopPlayersBtnRect;

	private float mSpaceBetweenButtons;

	private float mBottomPadding;

	private bool mFBInit;

	private bool mSoundOn = true;

	private bool mMusicOn = true;

	public AudioClip btnClickAudio;

	public AudioClip windowOpenAudio;

	public virtual void Start()
	{
		// In play mode OnValidate is not called automatically, so the scaled rects are built here
		// before the first OnGUI.
		if (Application.isPlaying) OnValidate();
		// The flag is removed before fbInit(false), so one stored request leads to one init; with
		// no network it is left in place for a later start.
		if (Boo.Lang.Runtime.RuntimeServices.ToBool(SharedPreferences.getProperty("AutoLoginFacebook")) && Application.internetReachability != NetworkReachability.NotReachable)
		{
			SharedPreferences.removeProperty("AutoLoginFacebook");
			FacebookManager.sharedInstance.fbInit(false);
		}
		mFBInit = FacebookManager.sharedInstance.fbIsLogged;
		mSoundOn = SettingsManager.sharedInstance.isSoundOn;
		mMusicOn = SettingsManager.sharedInstance.isMusicOn;
	}

	public virtual void OnValidate()
	{
		mBottomButtonsRect = ScreenController.convertRect(bottomButtonsRect);
		mBackgroundGroupRect = ScreenController.convertRect(backgroundGroupRectTwoBtn);
		mTopPlayersBGRect = ScreenController.convertRect(topPlayersBackgroundRect);
		mTopPlayersBGRect.x = mBackgroundGroupRect.x + mBackgroundGroupRect.width;
		mTopPlayersBGRect.y = Screen.height - mTopPlayersBGRect.height;
		BUTTONS_COUNT = 3;
		mBackgroundGroupRect = ScreenController.convertRect(backgroundGroupRectTwoBtn);
		groupBackground = groupBackgroundOneBtn;
		groupBackground = groupBackgroundTwoBtn;
		mSpaceBetweenButtons = ScreenController.convertHeight(spaceBetweenButtons);
		// Height of the column of toggles: with a scaled button height of 80 and spacing of 10 it
		// is 80 * 3 + 3 * 10 = 270.
		mBottomLeftGroup = mBottomButtonsRect.height * BUTTONS_COUNT + BUTTONS_COUNT * mSpaceBetweenButtons;
		mBottomPadding = ScreenController.convertHeight(bottomPadding);
		mTopPlayersBtnRect = new Rect(mTopPlayersBGRect.x + mTopPlayersBGRect.width / 2 - mBottomButtonsRect.width / 2, mTopPlayersBGRect.y + mTopPlayersBGRect.height / 2 - mBottomButtonsRect.height / 2, mBottomButtonsRect.width, mBottomButtonsRect.height);
	}

	public virtual void OnGUI()
	{
		// The background sits 5 units from the left edge and is raised from the bottom by a scaled
		// 10 units.
		GUI.DrawTexture(new Rect(5, Screen.height - mBackgroundGroupRect.height - ScreenController.convertHeight(10f), mBackgroundGroupRect.width, mBackgroundGroupRect.height), groupBackground, ScaleMode.StretchToFill, true, 10f);
		// The area is centred vertically in a band as tall as the background that ends at the
		// screen bottom, then moved down by the scaled bottom padding.
		GUILayout.BeginArea(new Rect(mBackgroundGroupRect.width / 2 - mBottomButtonsRect.width / 2 + 5, Screen.height - mBackgroundGroupRect.height + (mBackgroundGroupRect.height - mBottomLeftGroup) / 2 + mBottomPadding, mBottomButtonsRect.width, mBottomLeftGroup));
		GUI.skin = musicItemSkin;
		GUILayout.Space(mSpaceBetweenButtons);
		mMusicOn = SettingsManager.sharedInstance.isMusicOn;
		// The toggle shows the current setting, so a result that differs from the value read just
		// before means the user clicked it this frame.
		bool isToggle = GUILayout.Toggle(SettingsManager.sharedInstance.isMusicOn, string.Empty, GUILayout.Width(mBottomButtonsRect.width), GUILayout.Height(mBottomButtonsRect.height));
		if (isToggle != mMusicOn) SettingsManager.sharedInstance.isMusicOn = !SettingsManager.sharedInstance.isMusicOn;
		GUI.skin = soundItemSkin;
		GUILayout.Space(mSpaceBetweenButtons);
		mSoundOn = SettingsManager.sharedInstance.isSoundOn;
		isToggle = GUILayout.Toggle(SettingsManager.sharedInstance.isSoundOn, string.Empty, GUILayout.Width(mBottomButtonsRect.width), GUILayout.Height(mBottomButtonsRect.height));
		if (isToggle != mSoundOn) SettingsManager.sharedInstance.isSoundOn = !SettingsManager.sharedInstance.isSoundOn;
		// The Facebook toggle has no spacer above it, unlike the two toggles before it.
		GUI.skin = facebookItemSkin;
		mFBInit = FacebookManager.sharedInstance.fbIsLogged;
		isToggle = GUILayout.Toggle(FacebookManager.sharedInstance.fbIsLogged, string.Empty, GUILayout.Width(mBottomButtonsRect.width), GUILayout.Height(mBottomButtonsRect.height));
		if (isToggle != mFBInit)
		{
			if (SettingsManager.sharedInstance.isSoundOn)
			{
				audio.PlayOneShot(btnClickAudio);
				audio.PlayOneShot(windowOpenAudio);
			}
			// With a network connection, the first click starts Facebook setup if it is not
			// initialised; after that, clicks log in or log out depending on the current login
			// state. Without a network nothing is requested, though the sounds still play.
			if (!FacebookManager.sharedInstance.fbIsInit && Application.internetReachability != NetworkReachability.NotReachable) FacebookManager.sharedInstance.fbInit(); else if (Application.internetReachability != NetworkReachability.NotReachable) if (!FacebookManager.sharedInstance.fbIsLogged) FacebookManager.sharedInstance.fbLogin(); else FacebookManager.sharedInstance.fbLogout();
		}
		mFBInit = FacebookManager.sharedInstance.fbIsLogged;
		GUILayout.EndArea();
	}
}
