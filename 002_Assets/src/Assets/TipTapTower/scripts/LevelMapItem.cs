using System;
using UnityEngine;

[Serializable]
[ExecuteInEditMode()]
public class LevelMapItem : MonoBehaviour {	
	public string activeTextureName;
	public Sprite 	activeSprite	= null;
	public Texture2D maskTexture;
	
	public GUIStyle lockedStyle;
	public GUIStyle lockedBtnStyle;
	
	public Rect textureRect;
	public Rect lockedRect;
	public Rect finishedTextureRect;
	public GUIStyle lockedBtnGoldStyle;
	
	public int levelIndex;
	
	public ChooseEpisode parent;
	
	private bool mIsActiveState		= false;
	private bool mIsDisable			= false;
	private Rect mTextureRect;
	private Rect mFinishedTextureRect;
	private Rect mLockedRect;
	
	private bool mIsClicked = false;
	
	private Texture2D mActiveTexture;
	private Texture2D mNormalTexture;
	private Texture2D mFinishedTexture;
	
	private GameObject mLabel;
	private bool mLabelExist = false;
	
	public AudioClip		episodeLockedClickAudio;
	
	public virtual void Start() 
	{
		OnValidate();
	}
	
	public virtual void OnGUI() {
		Color color = GUI.color;
		if (MapManager.sharedInstance.stateEpizode(levelIndex) == EpizodeState.FINISHED) {
		}
		else if (MapManager.sharedInstance.stateEpizode(levelIndex) == EpizodeState.OPENED) {
		}
		else if (MapManager.sharedInstance.stateEpizode(levelIndex) == EpizodeState.VOLNO) {
			bool isGemsEnough	= MapManager.sharedInstance.getRubinCount() >= MapManager.sharedInstance.getUnlockCostInRubinFor(levelIndex);
			bool hasGemsToSpend = MapManager.sharedInstance.getUnlockCostInRubinFor(levelIndex) > 0;
			if (hasGemsToSpend && isGemsEnough) {
			}
			else {
				GUI.color = Color.grey;
			}
		}
		else {
			GUI.color = Color.grey;
			mIsDisable = true;
		}
		
		if (activeSprite != null) {
			GUI.DrawTextureWithTexCoords(mTextureRect, currentTexture, calculateUVRect(activeSprite));
		}
		else {
			GUI.DrawTexture(mTextureRect, currentTexture, ScaleMode.StretchToFill, true, 10);
		}
		
		GUI.color = color;
		
		if (MapManager.sharedInstance.stateEpizode(levelIndex) == EpizodeState.FINISHED && mFinishedTexture) {
			GUI.DrawTexture(mFinishedTextureRect, mFinishedTexture, ScaleMode.StretchToFill, true, 10);
		}
	}
	
	private Texture2D currentTexture {
		get {
			return !isActiveState || mIsDisable ? mNormalTexture : mActiveTexture;
		}
	}
	
	private bool isActiveState {
		get {
			if (canSelect) { 
				if (mIsActiveState) {
					if (hitTest()) {
						bool isGemsEnough   = MapManager.sharedInstance.getRubinCount() >= MapManager.sharedInstance.getUnlockCostInRubinFor(levelIndex);
						bool hasGemsToSpend = MapManager.sharedInstance.getUnlockCostInRubinFor(levelIndex) > 0;
						
						if (Input.GetMouseButtonUp(0) 
							&& MapManager.sharedInstance.stateEpizode(levelIndex) != EpizodeState.LOCKED
							&& MapManager.sharedInstance.stateEpizode(levelIndex) != EpizodeState.VOLNO)
						{
							StartCoroutine(parent.itemClicked(levelIndex));
							setActiveState(false);
							mIsClicked		= false;
						}
						else if (Input.GetMouseButtonUp(0) && MapManager.sharedInstance.stateEpizode(levelIndex) == EpizodeState.LOCKED) {
							if (SettingsManager.sharedInstance.isSoundOn)
								audio.PlayOneShot(episodeLockedClickAudio,1);
							mIsClicked = false;	
						}
						else if (Input.GetMouseButtonUp(0) && MapManager.sharedInstance.stateEpizode(levelIndex) == EpizodeState.VOLNO && !mIsClicked) {
							if (hasGemsToSpend && isGemsEnough) {
								StartCoroutine(parent.itemClicked(levelIndex));
								setActiveState(false);
								mIsClicked		= false;
							}
							else {
								mIsClicked = true;
								AdvertizeManager.sharedInstance.hideBottomBanner();
								string prefabName = "Core/prefabs/UI/UnlockEpizodeWindow";
								GameObject item = LoadingPrefabsUtil.createGameObjectFromPrefab(prefabName);
								item.transform.parent = gameObject.transform;
								item.GetComponent<UnlockEpizodeWindow>().epizodeIndex = levelIndex;
							}
						}
					} else {
						setActiveState(false);
						mIsClicked = false;
					}
				}
				else if (!parent.itemSelected) {
					setActiveState(Input.GetMouseButtonDown(0) && hitTest());
					mIsClicked = false;
				}
			} else if (mIsActiveState) {
				setActiveState(false);
			}
					
			return mIsActiveState;
		}
	}
	
	private void setActiveState(bool value) {
		mIsActiveState = parent.itemSelected = value;
		mIsClicked = false;
	}
	
	private bool hitTest () {
		bool result	= false;
		
		Vector3 point = Input.mousePosition;
		point.y = Screen.height - point.y;
		
		if (mTextureRect.Contains (point)) {
			
			float scale = mNormalTexture.width / mTextureRect.width;
			int x = (int)((point.x-mTextureRect.x) *scale);
			int y = (int)((point.y-mTextureRect.y) *scale);
			                        
			y = mNormalTexture.height - y;                            
			
			Color pxColor = new Color();
			if (activeSprite && maskTexture) {
			
				float scaleSprite = activeSprite.rect.width / mTextureRect.width;			
				point = Input.mousePosition;
				point.y = Screen.height - point.y;
				
				x = (int)((point.x-mTextureRect.x) *scaleSprite + activeSprite.rect.x);
				float yOffsetSprite = activeSprite.texture.height - (activeSprite.rect.y + activeSprite.rect.height);
				y = (int)((point.y-mTextureRect.y) *scaleSprite + yOffsetSprite);
				y = activeSprite.texture.height - y;
			
				pxColor = maskTexture.GetPixel(x, y);
				result = pxColor.r == 0 && pxColor.g == 0 && pxColor.b== 0;
			}
			else {
				pxColor = mNormalTexture.GetPixel(x, y);
				result = pxColor.a > 0.9f;
			}
		}
		return result;
	}
	
	private bool canSelect {
		get {
			return !GUIUtility.hasModalWindow && GUIUtility.hotControl == 0;
		}
	}
	
	public virtual void updateNormalTexture(){
			
		mIsDisable = false;
		if (MapManager.sharedInstance.stateEpizode(levelIndex) == EpizodeState.FINISHED)
			mFinishedTexture = Resources.Load("Core/UI/LevelMap/finished") as Texture2D;
		
		if (activeSprite != null) {
			mNormalTexture = activeSprite.texture;
		} else {
			mNormalTexture = Resources.Load("Core/UI/LevelMap/"+activeTextureName) as Texture2D;
		}
		if ((MapManager.sharedInstance.stateEpizode(levelIndex) == EpizodeState.VOLNO || 
			MapManager.sharedInstance.stateEpizode(levelIndex) == EpizodeState.LOCKED) && 
				gameObject.activeInHierarchy == true && 
					!mLabel && MapManager.sharedInstance.getRubinCount() < MapManager.sharedInstance.getUnlockCostInRubinFor(levelIndex) ||
			MapManager.sharedInstance.getUnlockCostInGoldFor(levelIndex) < 0 && 
				(MapManager.sharedInstance.stateEpizode(levelIndex) == EpizodeState.VOLNO || 
					MapManager.sharedInstance.stateEpizode(levelIndex) == EpizodeState.LOCKED) && 
						 gameObject.activeInHierarchy == true && !mLabel ||
			MapManager.sharedInstance.getUnlockCostInRubinFor(levelIndex) < 0 && 
				(MapManager.sharedInstance.stateEpizode(levelIndex) == EpizodeState.VOLNO ||  
					MapManager.sharedInstance.stateEpizode(levelIndex) == EpizodeState.LOCKED) && 
						gameObject.activeInHierarchy == true && !mLabel)
						
		{
			mLabelExist = true;
			mLabel = new GameObject();
			mLabel.name = "LockedLabel";
			mLabel.AddComponent(typeof(LockedLabel));
			if (gameObject != null && mLabel.transform != null)
			   	mLabel.transform.parent = gameObject.transform;
		}
		
		if (mLabel != null)
		{
			mLabel.GetComponent<LockedLabel>().parentRect = mLockedRect;
			mLabel.GetComponent<LockedLabel>().unlockRubinCost = MapManager.sharedInstance.getUnlockCostInRubinFor(levelIndex);
			mLabel.GetComponent<LockedLabel>().unlockGoldCost = MapManager.sharedInstance.getUnlockCostInGoldFor(levelIndex);
			mLabel.GetComponent<LockedLabel>().textStyle = lockedStyle;
			mLabel.GetComponent<LockedLabel>().epizodeIndex = levelIndex;
			mLabel.GetComponent<LockedLabel>().buttonLockStyle = MapManager.sharedInstance.getUnlockCostInRubinFor(levelIndex) <= 0 ? lockedBtnGoldStyle : lockedBtnStyle;
		}
		
	}
	
	public virtual void OnValidate () {
		mTextureRect = ScreenController.convertRect(textureRect);
		mTextureRect.x = Screen.width /2 + mTextureRect.x;
		
		mLockedRect = ScreenController.convertRect(lockedRect);
		mLockedRect.x = mTextureRect.x + mLockedRect.x;	
		mLockedRect.y = mTextureRect.y + mLockedRect.y;
		
		mFinishedTextureRect = ScreenController.convertRect(finishedTextureRect);
		mFinishedTextureRect.x = mTextureRect.x + mFinishedTextureRect.x;	
		mFinishedTextureRect.y = mTextureRect.y + mFinishedTextureRect.y;
		updateNormalTexture();
		
		
		if (activeSprite != null) {
			mActiveTexture = activeSprite.texture;
		} else {
			mActiveTexture = Resources.Load("Core/UI/LevelMap/"+activeTextureName) as Texture2D;
		}
	}
	
	public virtual void unlockBtnClick () {
		
		Debug.Log("unlockBtnClick");
		if (SettingsManager.sharedInstance.isSoundOn)
			audio.PlayOneShot(episodeLockedClickAudio,1);
		
		string prefabName = "Core/prefabs/UI/UnlockEpizodeWindow";
		GameObject item = LoadingPrefabsUtil.createGameObjectFromPrefab(prefabName);
		item.transform.parent = gameObject.transform;
		item.GetComponent<UnlockEpizodeWindow>().epizodeIndex = levelIndex;
	}
	

	
	public virtual void btnBackClick () {
		
		if (SettingsManager.sharedInstance.isSoundOn)
			audio.PlayOneShot(episodeLockedClickAudio,1);
		
		StatisticManager.sharedInstance.decreaseMoney(MapManager.sharedInstance.getUnlockCostInGoldFor(levelIndex));
		int tempActiveEpizode = MapManager.sharedInstance.getActiveEpizode();
		MapManager.sharedInstance.setStateForEpizode(levelIndex, EpizodeState.OPENED);
		StartCoroutine(parent.itemClicked(levelIndex));
		
		#if !UNITY_WEBPLAYER && (UNITY_IPHONE || UNITY_ANDROID)
			ReportManager.reportEvent("Level_unlocked", "level_index", "" + levelIndex);
		#endif
		
	}
	
	public virtual void btnForwardClick () {
		Debug.Log("cancel unlock");
	}

	public virtual void OnDestroy() {
		if (GetComponent<AudioSource>())
			GetComponent<AudioSource>().Stop();
	}
	
	private static Rect calculateUVRect(Sprite sprite) {
		Rect rect	= sprite.textureRect;
		return new Rect(rect.x / sprite.texture.width, rect.y / sprite.texture.height, rect.width / sprite.texture.width, rect.height / sprite.texture.height);
	}
	
	public virtual void Main () {}
}
