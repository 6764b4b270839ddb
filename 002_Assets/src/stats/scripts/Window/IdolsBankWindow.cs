/*
 * Draws a modal shop that sells idols in four bundles (1, 3, 5 and 8 idols for 50, 150, 250 and
 * 400 money), plus a fifth option and buttons to log in through FacebookManager and ask friends.
 * Start loads sounds, fills the price and count tables, marks the first active shop item and then
 * calls OnValidate. OnValidate turns the serialized layout values into screen-scaled copies in the
 * m-prefixed fields. Each OnGUI pass runs bankWndHandler, which greys out bundles larger than the
 * remaining idol capacity and draws the toggle rows, the login toggle, the ask button and the buy
 * button in that order. Buying charges money, adds idols, keeps a running total and reports it.
 * Closing then either restarts the level, returns to the main menu or simply destroys the window.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
[ExecuteInEditMode]

public class IdolsBankWindow:ModalBehavior
{

	public bool isRestartLevel;


	/// <summary>
	/// OnValidate replaces x and y with a centred position, so only the width and height of this
	/// rect matter.
	/// </summary>
	[SerializeField] private Rect bankWndRect=new Rect(Screen.width/2,Screen.height/2,400,300); 											

	 /// <summary>
	 /// OnValidate aligns this rect to the window's bottom edge; only its converted x is kept from
	 /// this value.
	 /// </summary>
	 [SerializeField] private Rect bankBGRect=new Rect(Screen.width/2-400/2,Screen.height/2-300/2,400,270);     									  

	 [SerializeField] private Rect buyBtnRect=new Rect(0,0,150,300); 
	
	 [SerializeField] private Rect facebookBtnRect=new Rect(0,0,150,300); 
	
	 [SerializeField] private Rect askBtnRect=new Rect(0,0,150,300); 

	 [SerializeField] private float boxHeight; 								  
	 [SerializeField] private float togglePosY; 								  
	 [SerializeField] private float logoPosX; 
	 [SerializeField] private float logoWidth;  								  
	 [SerializeField] private float logoHeight; 
	 [SerializeField] private float moneyWidth;  								  
	 [SerializeField] private float moneyHeight;					  
	 [SerializeField] private float togglePosX; 								 
	 [SerializeField] private float spaceBetweenToggle; 
	 [SerializeField] private float toggleContentOffsetX; 					  
	 [SerializeField] private float toggleContentOffsetY; 					 
	 [SerializeField] private float labelContentOffsetY;

	 [SerializeField] private GUISkin bankWindowSkin; 						 
	 [SerializeField] private GUIStyle buyBtnStyle; 
	 [SerializeField] private Sprite   buyBtnSpriteNormal;
	 [SerializeField] private Sprite   buyBtnSpriteDown;
	 [SerializeField] private GUIStyle askBtnStyle; 
	 [SerializeField] private Sprite   askBtnSpriteNormal;
	 [SerializeField] private Sprite   askBtnSpriteDown;
	 [SerializeField] private GUIStyle windowStyle;
	 [SerializeField] private GUIStyle logoStyle; 							  
	 [SerializeField] private GUIStyle labelFullStyle;
	 public GUISkin facebookItemSkin;

	 [SerializeField]	private Rect toggleRect=new Rect(0,0,64,64); 								  
	 [SerializeField]   private Rect labelRect=new Rect(0,0,50,20);  							  
	 [SerializeField] private Rect labelFullRect=new Rect(0,0,50,20);
	 
	 [SerializeField]   private Texture bankBackground; 						  
	 [SerializeField]   private Sprite bankBackgroundSprite;
	
	 [SerializeField] private Texture2D logoTexture; 							  
	 [SerializeField] private Texture2D moneyTexture;
	
	 private Rect mBankWndRect;													
	 private Rect mBankBGRect;  													 
	 private Rect mLabelRect;  													 
	 private Rect mBuyBtnRect;
	 private Rect mFacebookBtnRect;
	 private Rect mAskBtnRect;
	 private string mBuyBtnText;
	 private string mAskBtnText;
	 private float mBoxHeight;  												  
	 private float mLogoPosX;   												  
	 private float mLogoWidth;  												  
	 private float mLogoHeight; 
	 private float mMoneyWidth;  												  
	 private float mMoneyHeight;				  
	 private float mTogglePosY;   											   
	 private Rect mToggleRect;  												   
	 private float mTogglePosX;   												  
	 private float mSpaceBetweenToggle; 											
	 private float mToggleContentOffsetX; 										 
	 private float mToggleContentOffsetY; 										  
	 private float mLabelContentOffsetY;											  
	 private string mNoMoneyLabelText; 												
	 private Rect mLabelFullRect;
	
	 private List<ShopItem> mList; 												   
	 private ShopItem mSelectedItem; 											   
	 /// <summary>
	 /// Holds one checked flag per toggle row; index 4 is the fifth option drawn under the bundles.
	 /// </summary>
	 private bool[] mIsActive; 														 
	 private bool mIsEnabledItem; 												   
	 /// <summary>
	 /// Holds 0–3 for a chosen bundle, or 4 when the fifth option is chosen or a row was unchecked.
	 /// </summary>
	 private int mSelectedIndex;
	 private int[] mPrices;
	 private int[] mCounts;
	
	 private bool mFBInit;
	 public AudioClip windowClose;
	 public AudioClip btnCheck;
	 public AudioClip btnClick;
	 public AudioClip goldBuyClick;
	public UITextureParts parts;
	 private GUIStyle mWindowStyle;

	 // конструктор класса
	 public IdolsBankWindow ()
	{
		// Allocated here so the arrays exist before Start fills them.
		this.mPrices = new int[4];
		this.mCounts = new int[4];
		 }
	// инициализация диалогового окна
  public override void Start ()
	 {
		this.windowClose =(AudioClip)Resources.Load ("Core/Sound/window_close");
		this.btnCheck =(AudioClip)Resources.Load ("Core/Sound/gui_check");
		this.btnClick =(AudioClip)Resources.Load ("Core/Sound/button_click");
		this.goldBuyClick =(AudioClip)Resources.Load ("Core/Sound/gui_buy");
		// mPrices and mCounts are parallel arrays: bundle j costs mPrices[j] and gives mCounts[j]
		// idols.
		this.mPrices [0] = 50;
		this.mPrices [1] = 150;
		this.mPrices [2] = 250;
		this.mPrices [3] = 400;
		this.mCounts [0] = 1;
		this.mCounts [1] = 3;
		this.mCounts [2] = 5;
		this.mCounts [3] = 8;
		// Keeps a reference to the manager's list rather than a copy of its items.
		this.mList = ShopManager.sharedInstance.itemList;
		this.mIsActive = new bool[5];
		this.selectITem ();
		this.mBuyBtnText = LocalizationText.GetText ("buyBtn");
		this.mAskBtnText = LocalizationText.GetText ("askBtn");
		// Snapshot of the login state. bankWndHandler compares the toggle's result against it to
		// detect a click.
		this.mFBInit = FacebookManager.sharedInstance.fbIsLogged;
		this.OnValidate ();
} 
	// выбор предмета
	 private void  selectITem ()
	{
		// i follows the item's position in the list. Only the first STATE_ACTIVE item gets its
		// flag set. If none is active, no flag is set.
		int i = 0;
		foreach (ShopItem item in this.mList) {
			this.mIsEnabledItem = (item.state == ShopItem.ShopItemState.STATE_ACTIVE);
			if (this.mIsEnabledItem) {
				this.mIsActive [i] = true;
				break;
			}
			i++;
		}
	}
	// обработка действий с графикой
  public override void OnValidate ()
	 {
		// Reads only the serialized fields and writes only the m-prefixed copies, so calling this
		// again does not compound the scaling.
		this.mBankWndRect = ScreenController.convertRect (bankWndRect); 				
		this.mBuyBtnRect = ScreenController.convertRect (buyBtnRect); 				  
		this.mLabelRect = ScreenController.convertRect (labelRect); 					  
		this.mBankWndRect.x = Screen.width / 2 - this.mBankWndRect.width / 2;  		  
		this.mBankWndRect.y = Screen.height / 2 - this.mBankWndRect.height / 2;  		
		this.mBankBGRect = ScreenController.convertRect (bankBGRect); 
		// Bottom-aligns the background inside the window: window height 300 and background height
		// 270 give y 30 before scaling.
		this.mBankBGRect.y = this.mBankWndRect.height - this.mBankBGRect.height; 		
		// The configured y of the buy button is a gap above the window's bottom edge.
		this.mBuyBtnRect.y = this.mBankWndRect.height - this.mBuyBtnRect.height - this.mBuyBtnRect.y;		
		this.buyBtnStyle.fontSize = ScreenController.convertFontSize (40);
		this.mBoxHeight = ScreenController.convertHeight (boxHeight);					
		this.mSpaceBetweenToggle = ScreenController.convertHeight (spaceBetweenToggle);					  
		this.mTogglePosY = ScreenController.convertHeight (togglePosY); 				 
		this.mToggleRect = ScreenController.convertRect (toggleRect); 					 
		this.mLabelFullRect = ScreenController.convertRect (labelFullRect);
		this.mLogoPosX = ScreenController.convertHeight (logoPosX);				 
		this.mLogoWidth = ScreenController.convertWidth (logoWidth);  				 
		this.mLogoHeight = ScreenController.convertHeight (logoHeight); 		
		this.mMoneyWidth = ScreenController.convertWidth (moneyWidth);				  
		this.mMoneyHeight = ScreenController.convertHeight (moneyHeight); 		
		this.mTogglePosX = ScreenController.convertWidth (togglePosX);				  
		this.mToggleRect.x = this.mTogglePosX;  										  
		this.mToggleContentOffsetX = ScreenController.convertHeight (toggleContentOffsetX);					
		this.mToggleContentOffsetY = ScreenController.convertHeight (toggleContentOffsetY);				 
		this.mLabelContentOffsetY = this.mLogoHeight / 2 - this.mLabelRect.height / 2;  
		// The Facebook and ask rects are only scaled, not repositioned, because they are drawn
		// inside the window function in window-local coordinates.
		this.mFacebookBtnRect = ScreenController.convertRect (facebookBtnRect);
		this.mAskBtnRect = ScreenController.convertRect (askBtnRect);
}  
	// обновление диалогового окна
  public override void Update ()
	 {
		 // Forwards the per-frame update to CustomButton, whose drawSprite draws the buy and ask
		 // buttons.
		 CustomButton.Update ();
} 
	// отрисовка диалогового окна
  public override void OnGUI ()
	 {
		base.OnGUI ();
		// contentOffset is a Vector2 struct, so it is changed on a copy that is then assigned
		// back.
		Vector2 contentOffset = this.bankWindowSkin.customStyles [0].contentOffset;
		contentOffset.x = this.mToggleContentOffsetX;
		this.bankWindowSkin.customStyles [0].contentOffset = contentOffset;
		// The sizes are set again each frame on the skin's styles: style 0 is the toggles and
		// style 1 is the price labels.
		this.bankWindowSkin.customStyles [0].fontSize = ScreenController.convertFontSize (30);		
		this.bankWindowSkin.customStyles [1].fontSize = ScreenController.convertFontSize (30);
		this.mBankWndRect = GUI.ModalWindow (0, this.mBankWndRect, new GUI.WindowFunction (this.bankWndHandler), GUIContent.none, this.windowStyle);
} 
	// обработчик событий на диалоговом окне магазина
	 private void  bankWndHandler (int windowID)
	{
		// The frame and background are drawn first so the rows and buttons appear on top. The
		// sprite is used when set, else the texture.
		WindowBackground.drawBackground(mBankWndRect, parts);
		if (this.bankBackgroundSprite != null)   			  
			GUIUtil.drawSprite (this.mBankBGRect, this.bankBackgroundSprite);    
		else
			GUI.DrawTexture (this.mBankBGRect, this.bankBackground); 				
		// Remaining capacity is MAX_IDOLS_COUNT minus the floored idol count. When it is zero,
		// every row is unchecked and the buy button shows the OK label.
		if ((IdolsManager.MAX_IDOLS_COUNT - Mathf.FloorToInt (IdolsManager.sharedInstance.idolsCount) == 0)) { 
			for (int i = 0; i < 5; i++)
				 this.mIsActive [i] = false;
			this.mBuyBtnText = LocalizationText.GetText ("okBtnLabel");
		} else {
			this.mBuyBtnText = LocalizationText.GetText ("buyBtn"); 
		}
		GUI.BeginGroup (new Rect (0, 0, this.mBankWndRect.width, this.mBankWndRect.height));
		for (int j = 0; j < 4; j++) { 
			// A row is enabled only when capacity remains and its count fits. Example: with 4
			// slots left, the 1 and 3 bundles are enabled and the 5 and 8 bundles are not.
			this.mIsEnabledItem = (IdolsManager.MAX_IDOLS_COUNT - Mathf.FloorToInt (IdolsManager.sharedInstance.idolsCount) != 0) ? (this.mCounts [j] <= IdolsManager.MAX_IDOLS_COUNT - Mathf.FloorToInt (IdolsManager.sharedInstance.idolsCount)) : false; 
			// GUI.enabled both greys the toggle and blocks its input for this row.
			GUI.enabled = this.mIsEnabledItem; 
			// Rows are stacked downward: row j sits at togglePosY + j * spaceBetweenToggle.
			this.mToggleRect.y = this.mSpaceBetweenToggle * j + this.mTogglePosY; 		
			// The logo, label and money helpers read mToggleRect and mIsEnabledItem as set in this
			// iteration, so they must run after those two are updated.
			this.drawToggleComponent (j, false); 							
			this.drawLogo ();  				 
			this.drawLabels (j, null);  				 
			this.drawMoneyLogo ();  				 
		} 
		GUI.enabled = true;
		if ((IdolsManager.MAX_IDOLS_COUNT - Mathf.FloorToInt (IdolsManager.sharedInstance.idolsCount) == 0))
			GUI.Label (this.mLabelFullRect, "У вас уже полный набор идолов", this.labelFullStyle); 
		else {
			// The fifth option goes in row slot 5, leaving slot 4 empty between it and the
			// bundles.
			this.mToggleRect.y = this.mSpaceBetweenToggle * 5 + this.mTogglePosY; 
			GUI.enabled = true;
			this.drawToggleComponent (4, true); 							 
		}
		GUI.EndGroup (); 
		// The skin stays switched for the rest of this window function; the ask and buy buttons
		// pass their own styles.
		GUI.skin = this.facebookItemSkin;
		this.mFBInit = FacebookManager.sharedInstance.fbIsLogged;
		// The toggle shows the live login state, so a click makes its result differ from mFBInit.
		// Without a network connection nothing happens. Otherwise it initialises when needed, or
		// else logs in or out.
		bool value = GUI.Toggle (this.mFacebookBtnRect, FacebookManager.sharedInstance.fbIsLogged, string.Empty); 
		if (value != this.mFBInit) {
			if (!FacebookManager.sharedInstance.fbIsInit && Application.internetReachability != NetworkReachability.NotReachable) FacebookManager.sharedInstance.fbInit ();
			else if (Application.internetReachability != NetworkReachability.NotReachable) { 
				if (FacebookManager.sharedInstance.fbIsLogged == false) 
					FacebookManager.sharedInstance.fbLogin (); 
				else
					FacebookManager.sharedInstance.fbLogout (); 
			}
}
		// Refreshed after any call above so the next frame compares against the current state.
		this.mFBInit = FacebookManager.sharedInstance.fbIsLogged;
		this.askBtnHandler (); 
		this.buyBtnHandler ();
}
	// инициализация компонентов переключения
	 private void  drawToggleComponent (int index, bool isLast)
	{
		// Bundle rows show their count after two spaces; the last row shows localized text.
		string text = isLast ? LocalizationText.GetText ("noMoneyText") : ("  " + this.mCounts [index]);
		bool b = GUI.Toggle (this.mToggleRect, this.mIsActive [index], text, this.bankWindowSkin.customStyles [0]); 
		// Acts like radio buttons: all flags are cleared and only the clicked row is set. Checking
		// row 2 sets mSelectedIndex to 2, and unchecking it sets 4.
		if (b != this.mIsActive [index]) {	
			if (SettingsManager.sharedInstance.isSoundOn)
				audio.PlayOneShot (this.btnCheck, 1f);
			this.mSelectedIndex = b ? index : 4; 
			this.mBuyBtnText = LocalizationText.GetText ("okBtnLabel");
			this.resetToggleButtons (); 
			this.mIsActive [index] = b;
		}
}
	// инициализация логотипа
	 private void  drawLogo ()
	{
		// The colour is saved and restored so the grey tint on disabled rows does not carry over
		// to later rows.
		Color color = GUI.color;
		if (!this.mIsEnabledItem) 
			GUI.color = Color.gray;
		GUI.Label (new Rect (
				this.mToggleRect.x + this.mLogoPosX, 
				this.mToggleRect.y + this.mToggleRect.height / 2 - this.mLogoHeight / 2, 
				this.mLogoWidth, 
				this.mLogoHeight), 
			this.logoTexture);
		GUI.color = color;
}

	private void drawMoneyLogo ()
	{
		Color color = GUI.color;
		if (!this.mIsEnabledItem) 
			GUI.color = Color.gray;
		// Placed 1.5 label widths right of the logo, at the same vertical position as the logo.
		GUI.Label (new Rect (
				this.mToggleRect.x + this.mLogoPosX + this.mLabelRect.width * 1.5f, 
				this.mToggleRect.y + this.mToggleRect.height / 2 - this.mLogoHeight / 2, 
				this.mMoneyWidth, 
				this.mMoneyHeight), 
			this.moneyTexture);
		GUI.color = color;
	}
	// инициализация текстовых полей
	 private void  drawLabels (int index, ShopItem item)
	{
		// Example: for price 150, the label is the localized prefix followed by 150.
		string buyForLbl = LocalizationText.GetText ("buyForLabel"); 
		string buyText = buyForLbl + this.mPrices [index]; 
		if (index == 4)
			this.mNoMoneyLabelText = LocalizationText.GetText ("noMoneyText");
		else
			this.mNoMoneyLabelText = buyText; 
		GUI.Label (new Rect (
				this.mLabelRect.x, 
				this.mToggleRect.y + this.mToggleRect.height / 2 - this.mLabelRect.height / 2, 
				this.mLabelRect.width, 
				this.mLabelRect.height), 
			this.mNoMoneyLabelText, this.bankWindowSkin.customStyles [1]);
}
	// сброс состояния переключения
	 private void  resetToggleButtons ()
	{
		// Replaced with a fresh all-false array rather than cleared in place.
		this.mIsActive = new bool[6];
}
	// обработка кнопки покупки
	 private void  buyBtnHandler ()
	{
		// The label says buy only when a bundle is chosen and capacity remains; otherwise it shows
		// the OK label. This runs every frame.
		if ((this.mSelectedIndex < 4) && (IdolsManager.MAX_IDOLS_COUNT - Mathf.FloorToInt (IdolsManager.sharedInstance.idolsCount) != 0)) { 
			this.mBuyBtnText = LocalizationText.GetText ("buyBtn");
		} else {
			this.mBuyBtnText = LocalizationText.GetText ("okBtnLabel"); 
		}
		// The sprite is drawn under the button only when both sprites are set; GUI.Button still
		// handles the click.
		if ((this.buyBtnSpriteNormal != null) && (this.buyBtnSpriteDown != null)) 
			CustomButton.drawSprite (this.mBuyBtnRect,this.mBankWndRect, this.buyBtnSpriteNormal, this.buyBtnSpriteDown);
		if (GUI.Button (this.mBuyBtnRect, this.mBuyBtnText, this.buyBtnStyle)) { 
			this.buySelectedItem ();
		}
}
	// обработка запроса у друзей
	 private void  askBtnHandler ()
	{
		if ((this.askBtnSpriteNormal != null) && (this.askBtnSpriteDown != null)) 
			CustomButton.drawSprite (this.mAskBtnRect, this.mBankWndRect, this.askBtnSpriteNormal, this.askBtnSpriteDown);
		if (GUI.Button (this.mAskBtnRect, this.mAskBtnText, this.askBtnStyle)) { 
			if (SettingsManager.sharedInstance.isSoundOn)
				audio.PlayOneShot (this.windowClose, 1f);
			// When logged in, it requests the friend list, closes the shop and opens the
			// ask-friends window. The close can restart the level or load the main menu first.
			// Otherwise it only initialises or logs in.
			if (!FacebookManager.sharedInstance.fbIsInit && Application.internetReachability != NetworkReachability.NotReachable) FacebookManager.sharedInstance.fbInit ();
			else if (Application.internetReachability != NetworkReachability.NotReachable) { 
				if (FacebookManager.sharedInstance.fbIsLogged == false) 
					FacebookManager.sharedInstance.fbLogin (); 
				else {
					FacebookManager.sharedInstance.getFriendList (); 
					this.closeBankWindow (); 
					LoadingPrefabsUtil.createGameObjectFromPrefab ("Core/prefabs/UI/AskFBFriendsWindow", "AskFBFriendsWindow");
				}
			}
}
} 
	// обработка покупки предмета
  public override void buySelectedItem ()
	 {

		// The close sound plays whether or not a purchase happens.
		if (SettingsManager.sharedInstance.isSoundOn)
			audio.PlayOneShot (this.windowClose, 1f);
		// A purchase needs a bundle (index 0–3) and enough money. Only a full stock is checked
		// here; rows that do not fit the remaining capacity are already disabled in
		// bankWndHandler.
		if (mSelectedIndex != 4 && StatisticManager.sharedInstance.haveMoney (mPrices [mSelectedIndex])) {
			if (SettingsManager.sharedInstance.isSoundOn)
				audio.PlayOneShot (this.goldBuyClick, 1F);
			if (Mathf.FloorToInt (IdolsManager.sharedInstance.idolsCount) != IdolsManager.MAX_IDOLS_COUNT) { 
				StatisticManager.sharedInstance.decreaseMoney (this.mPrices [this.mSelectedIndex]);
				IdolsManager.sharedInstance.increaseCountWith (this.mCounts [this.mSelectedIndex]);

				// Keeps a running total of bought idols in PlayerPrefs and saves it at once. That
				// total is reported with the level written as episode_level.
				string key = "Report_IDOLS_COUNT";
				int idolsSum = PlayerPrefs.GetInt (key, 0);
				idolsSum = idolsSum + mCounts [mSelectedIndex];
				PlayerPrefs.SetInt (key, idolsSum); 
				PlayerPrefs.Save ();

				ReportManager.reportEvent (
					"Purchase_idols", 
					"count", "" + mCounts [mSelectedIndex], 
					"level", "" + MapManager.sharedInstance.getActiveEpizode () + "_" + MapManager.sharedInstance.getActiveLevel (), 
					"summ", "" + idolsSum);
			}
		}
		// The window closes after any buy click, successful or not.
		this.closeBankWindow ();
	}
	// закрытие магазина
	 private void  closeBankWindow ()
	{
		// When isRestartLevel is set, it uses an idol and reloads the current scene if one can be
		// used, or else stores main-menu mode and loads MainMenu. Without the flag it only
		// destroys the window.
		if ((this.isRestartLevel) && IdolsManager.sharedInstance.canUseIdol) {
			IdolsManager.sharedInstance.useIdol ();
			Application.LoadLevel (Application.loadedLevel);
		} else if (this.isRestartLevel) {
			SharedPreferences.setProperty ("MainMenuMode", Constants.MENU_MAIN_MODE);
			LoaderUtil.loadScene ("MainMenu");
		}
		Destroy (this.gameObject);
} 
	// деинициализация
  public override void OnDestroy ()
	 {
		// Stops any sound still playing from this object's AudioSource when the window is
		// destroyed.
		if(GetComponent<AudioSource>())
			this.GetComponent<AudioSource>().Stop ();  
}
}
