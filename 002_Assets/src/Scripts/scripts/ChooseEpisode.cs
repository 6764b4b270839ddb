/*
 * Shows the episode map: episode items, an exit button and a localised logo, and moves either back
 * to the main menu or on to level selection. Start prepares the layout, refreshes each item's
 * look, plays the map sound and shows the bottom banner. The exit button and episode clicks both
 * run coroutines that wait 0.3 s before leaving, so the click sound can play before this object is
 * destroyed and a new prefab is created. setChildActive and the history callbacks switch between
 * showing the map and hiding it while another view is in front.
 */
using System;
using System.Collections;
using UnityEngine;

[ExecuteInEditMode]
[Serializable]
public class ChooseEpisode : MonoBehaviour
{
	public Rect exitButtonRect;

	public Rect exitButtonBgRect;

	public Rect gameLogoRect;

	public Texture2D gameLogoTexture;

	public GameObject[] itemsArray;

	public Texture2D exitButtonBackground;

	public Sprite exitButtonBackgroundSprite;

	public Sprite exitSpriteNormal;

	public Sprite exitSpriteDown;

	public GUIStyle exitButtonStyle;

	public bool itemSelected;

	private Rect mExitButtonRect;

	private Rect mExitButtonBgRect;

	private Rect mLogoRect;

	private GameObject mChooseLevel;

	private bool hideButtons;

	private GameObject mTopMenu;

	private bool mPazzleActive;

	public AudioClip btnClickAudio;

	public AudioClip windowOpenAudio;

	public AudioClip mapOpenAudio;

	public AudioClip episodeUnlockedClickAudio;

	public virtual void Start()
	{
		gameLogoTexture = ResourceUtil.loadLocalizebleResource("logoPicture") as Texture2D;
		OnValidate();
		refreshState();
		ResourceUtil.refreshAssets();
		if (SettingsManager.sharedInstance.isSoundOn) audio.PlayOneShot(mapOpenAudio);
		setChildActive(true);
		// Hides the idols in the top menu while the map is open; every exit path sets showIdols
		// back to true.
		if (FindObjectOfType(typeof(TopMainMenuElements)) != null) (FindObjectOfType(typeof(TopMainMenuElements)) as TopMainMenuElements).showIdols = false;
		AdvertizeManager.sharedInstance.showBottomBanner();
	}

	public virtual void OnGUI()
	{
		// Looks up the top menu on each frame until found, and enables its component when it does.
		if (mTopMenu == null && FindObjectOfType(typeof(TopMainMenuElements)) != null)
		{
			(FindObjectOfType(typeof(TopMainMenuElements)) as TopMainMenuElements).enabled = true;
			mTopMenu = (FindObjectOfType(typeof(TopMainMenuElements)) as TopMainMenuElements).gameObject;
		}
		// While the items are hidden by setChildActive(false), neither the exit button nor the
		// logo is drawn.
		if (!(mPazzleActive))
		{
			GUI.depth = 0;
			// A sprite background is used in preference to the texture; with neither assigned
			// nothing is drawn.
			if (exitButtonBackgroundSprite != null) GUIUtil.drawSprite(mExitButtonBgRect, exitButtonBackgroundSprite); else if (exitButtonBackground != null) GUI.DrawTexture(mExitButtonBgRect, exitButtonBackground, ScaleMode.StretchToFill, true, 10f);
			if (exitSpriteNormal != null && exitSpriteDown != null) CustomButton.drawSprite(mExitButtonRect, exitSpriteNormal, exitSpriteDown);
			// The visible button comes from the sprite drawing above; this GUI.Button is what
			// detects the click.
			if (GUI.Button(mExitButtonRect, string.Empty, exitButtonStyle))
			{
				AdvertizeManager.sharedInstance.hideBottomBanner();
				if (SettingsManager.sharedInstance.isSoundOn) audio.PlayOneShot(btnClickAudio);
				StartCoroutine_Auto(exit());
			}
			if (gameLogoTexture != null) GUI.DrawTexture(mLogoRect, gameLogoTexture, ScaleMode.StretchToFill, true, 10f);
		}
	}

	public virtual IEnumerator exit()
	{
		yield return new WaitForSeconds(0.3f);
		goToMainMenu();
	}

	public virtual void goToMainMenu()
	{
		if (FindObjectOfType(typeof(TopMainMenuElements)) != null) (FindObjectOfType(typeof(TopMainMenuElements)) as TopMainMenuElements).showIdols = true;
		gameObject.SetActive(false);
		Destroy(gameObject);
		AdvertizeManager.sharedInstance.hideBottomBanner();
		LoadingPrefabsUtil.instantiateMainMenuPrefab();
		ResourceUtil.refreshAssets();
	}

	public virtual IEnumerator itemClicked(int index)
	{
		Vector3 mousePos = Input.mousePosition;
		// Input.mousePosition counts y up from the bottom while GUI rects count down from the top,
		// so y is flipped before the exit-button test; this stops a click on the exit button from
		// also opening an episode.
		mousePos.y = Screen.height - mousePos.y;
		if (mExitButtonRect.Contains(mousePos)) yield break;
		// A negative gold cost ends the click with no sound and no change.
		if (MapManager.sharedInstance.getUnlockCostInGoldFor(index) < 0) yield break;
		yield return new WaitForSeconds(0.3f);
		if (SettingsManager.sharedInstance.isSoundOn) audio.PlayOneShot(episodeUnlockedClickAudio);
		MapManager.sharedInstance.setActiveEpizode(index);
		EpizodeState currentState = MapManager.sharedInstance.stateEpizode(index);
		// In state VOLNO the episode only opens when enough rubins are held; it then marks the
		// previous episode FINISHED and this one OPENED. If there are too few rubins the click
		// ends here, after the active episode has already been set. Every other state goes
		// straight on to level selection.
		if (currentState == EpizodeState.VOLNO)
		{
			if (MapManager.sharedInstance.getRubinCount() >= MapManager.sharedInstance.getUnlockCostInRubinFor(index))
			{
				MapManager.sharedInstance.setStateForEpizode(index - 1, EpizodeState.FINISHED);
				MapManager.sharedInstance.setStateForEpizode(index, EpizodeState.OPENED);
				yield return new WaitForSeconds(0.3f);
				gotoChooseLevel();
			}
		}
		else
		{
			yield return new WaitForSeconds(0.3f);
			gotoChooseLevel();
		}
	}

	public virtual void gotoChooseLevel()
	{
		destroyMap();
		if (FindObjectOfType(typeof(TopMainMenuElements)) != null) (FindObjectOfType(typeof(TopMainMenuElements)) as TopMainMenuElements).showIdols = true;
		instantiateChooseLevel();
	}

	public virtual void destroyMap()
	{
		Destroy(gameObject);
		ResourceUtil.refreshAssets();
	}

	public virtual void OnValidate()
	{
		Input.multiTouchEnabled = false;
		mLogoRect = ScreenController.convertRect(gameLogoRect);
		// The first result above is replaced here; the logo rect comes from the centre-anchored
		// conversion.
		mLogoRect = GUIUtil.convertRectWithAnchor(gameLogoRect, GUIUtil.Anchor.CENTER_MIDDLE);
		// The x is then taken from the right edge, so an x of 200 on a 1024-wide screen becomes
		// 824.
		mLogoRect.x = Screen.width - mLogoRect.x;
		mExitButtonRect = ScreenController.convertRect(exitButtonRect);
		mExitButtonBgRect = ScreenController.convertRect(exitButtonBgRect);
	}

	public virtual void refreshState()
    {
        // Items lacking a LevelMapItem component are skipped.
        foreach (GameObject go in itemsArray)
        {
            LevelMapItem lmi = go.GetComponent<LevelMapItem>();
            if (lmi != null) lmi.updateNormalTexture();
        }
    }

	private void instantiateChooseLevel()
	{
		AdvertizeManager.sharedInstance.hideBottomBanner();
		mChooseLevel = LoadingPrefabsUtil.instantiateChooseLevelPrefab();
		(mChooseLevel.GetComponent(typeof(ChooseLevel)) as ChooseLevel).refreshChildren();
	}

	public virtual void historyClosed()
	{
		Debug.Log("historyClosed()");
		setChildActive(true);
		refreshState();
	}

	public virtual void historyFailed(int index)
	{
		// Reactivates the top menu, then leaves for the main menu after the same 0.3 s delay as
		// the exit button.
		if (mTopMenu == null) mTopMenu = (FindObjectOfType(typeof(TopMainMenuElements)) as TopMainMenuElements).gameObject;
		mTopMenu.SetActive(true);
		Debug.Log("historyFailed()" + index);
		StartCoroutine_Auto(exit());
	}

	public virtual void historyComplete(int index)
	{
		Debug.Log("historyComplete()" + index);
		setChildActive(true);
		refreshState();
	}

	public virtual void setChildActive(bool active)
	{
		// Hidden items mean another view is in front, which also stops OnGUI from drawing the exit
		// button and logo.
		mPazzleActive = !active;
		if (mTopMenu == null && FindObjectOfType(typeof(TopMainMenuElements)) != null)
		{
			(FindObjectOfType(typeof(TopMainMenuElements)) as TopMainMenuElements).enabled = true;
			mTopMenu = (FindObjectOfType(typeof(TopMainMenuElements)) as TopMainMenuElements).gameObject;
		}
		for (int i = 0; i < itemsArray.Length; i++) itemsArray[i].SetActive(active);
		// Expects a BottomLeftButtons on this same object, and hides or shows its panel together
		// with the items.
		gameObject.GetComponent<BottomLeftButtons>().enabled = active;
	}

	public virtual void OnDestroy()
	{
		// Stops any clip still playing from this object's audio source when the map is destroyed.
		if (GetComponent<AudioSource>() != null) GetComponent<AudioSource>().Stop();
	}
}
