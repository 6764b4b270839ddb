using UnityEngine;
using System;
using System.Collections.Generic;

[ExecuteInEditMode]
/**
 * \~english Controller for GameMode UI.
 * \~russian Контроллер UI игрового режима. 
 */
[System.Serializable]
public class GameModeUI : MonoBehaviour
{
	/// <summary>
	/// Caps the slots drawn per character column and in the general panel.
	/// </summary>
	[NonSerialized]
	public const uint VISIBLE_SLOT_COUNT = 3;

	/// <summary>
	/// Maps a slot index from 0 to VISIBLE_SLOT_COUNT - 1 to its screen rect.
	/// </summary>
	private delegate Rect ItemRectHandler(uint index);

	/**
	 * \~english Left pet.
	 * \~russian Левый питомец. 
	 */
	private GameObject mLeftCharacter;

	/**
	 * \~english Right pet.
	 * \~russian Правый питомец.
	 */
	private GameObject mRightCharacter;

	/**
	 * \~english Определяет игровой ли это режим или только отображение.
	 * \~russian Specifies whether the game mode, or display only. 
	 */
	public bool isMainGameMode = true;

	/**
	 * \~english Отредактированный из меню прямоугольник для заднего фона левого персонажа.
	 * \~russian Отредактированный из меню в прямоугольник для заднего фона левого персонажа. 
	 */
	public Rect leftCharacterBackgroundRect;

	/**
	 * \~english Collided textures in one texture for left character's background.
	 * \~russian Колизированые текстуры в одну текстуру для заднего фона левого персонажа. 
	 */
	public Sprite leftCharacterBGSprite;

	/**
	 * \~english Отредактированный из меню прямоугольник для иконки левого персонажа.
	 * \~russian Отредактированный из меню прямоугольник для иконки левого персонажа.
	 */
	public Rect leftCharacterIconRect;

	/**
	 * \~english Отредактированный из меню прямоугольник для заднего фона правого персонажа.
	 * \~russian Отредактированный из меню в прямоугольник для заднего фона правого персонажа. 
	 */
	public Rect rightCharacterBackgroundRect;

	/**
	 * \~english Collided textures in one texture for right character's background.
	 * \~russian Колизированые текстуры в одну текстуру для заднего фона правого персонажа. 
	 */
	public Sprite rightCharacterBGSprite;

	/**
	 * \~english Отредактированный из меню прямоугольник для иконки правого персонажа.
	 * \~russian Отредактированный из меню прямоугольник для иконки правого персонажа.
	 */
	public Rect rightCharacterIconRect;

	/**
	 * \~english Прямоугольник для кнопки магии.
	 * \~russian Прямоугольник для кнопки магии.
	 */
	public Rect magicButtonRect;

	/**
	 *\~english GUI skin для кнопки магии с кликом.
	 *\~russian GUI skin для кнопки магии с кликом.
	 */
	public GUISkin magicItemSkin;

	/**
	 *\~english GUI skin для кнопки магии без клика.
	 *\~russian GUI skin для кнопки магии без клика.
	 */
	public GUISkin magicGraySkin;

	/**
	 * \~english Прямоугольник для кнопки паузы.
	 * \~russian Прямоугольник для кнопки паузы.
	 */
	public Rect pauseButtonRect;

	/**
	 * \~english Стиль для кнопки паузы.
	 * \~russian Стиль для кнопки паузы.
	 */
	public GUIStyle pauseButtonStyle;

	/**
	 * \~english Отредактированный из меню прямоугольник под индивитуальные итемы.
	 * \~russian Отредактированный из меню прямоугольник под индивидуальные итемы.
	 */
	public Rect privateItemBacgroundTextureRect;

	/**
	 * \~english Коллизированые текстуры на одну текстуру под индивидуальные итемы.
	 * \~russian Коллизированые текстуры на одну текстуру под индивидуальные итемы.
	 */
	public Sprite privateItemBGSprite;

	/**
	 * \~english Отредактированный из меню прямоугольник под основные итемы.
	 * \~russian Отредактированный из меню прямоугольник под основные итемы.
	 */
	public Rect generalPanelBackgroundRect;

	/**
	 * \~english Коллизированые текстуры на одну текстуру под общие итемы.
	 * \~russian Коллизированые текстуры на одну текстуру под общие итемы.
	 */
	public Sprite generalPanelBGSprite;

	/**
	 * \~english Отредактированный из меню прямоугольник под однин общий итем.
	 * \~russian Отредактированный из меню прямоугольник под однин общий итем.
	 */
	public Rect generalItemBackgroundRect;

	/**
	 * \~english Общий итем для одного слота в фоне.
	 * \~russian Общий итем для одного слота в фоне.
	 */
	public Sprite generalItemBGSprite;

	/**
	 * \~english Прямоугольник для кнопки денег.
	 * \~russian Прямоугольник для кнопки денег.
	 */
	public Rect moneyButtonRect;

	/**
	 * \~english Стиль кнопки с деньгами.
	 * \~russian Стиль кнопки с деньгами.
	 */
	public GUIStyle moneyButtonStyle;

	/**
	 * \~english Прямоугольник для лейбла с деньгами.
	 * \~russian Прямоугольник для лейбла с деньгами.
	 */
	public Rect moneyLabelRect;
	
	/**
	 * \~english Прямоугольник для лейбла со счетом.
	 * \~russian Прямоугольник для лейбла со счетом.
	 */
	public Rect scoreLabelRect;

	/**
	 * \~english Стиль для лейблов.
	 * \~russian Стиль для лейблов.
	 */
	public GUIStyle labelsStyle;

	/**
	 * \~english Стиль для отображения времени работы горячей кнопки.
	 * \~russian Стиль для отображения времени работы горячей кнопки.
	 */
	public GUIStyle fireTimerStyle;

	/**
	 * \~english Стиль для отображения времени работы горящего элемента в инвентаре.
	 * \~russian Стиль для отображения времени работы горящего элемента в инвентаре.
	 */
	public GUIStyle activeTimeStyle;

	/**
	 * \~english Animation parameters for the left character's timer.
	 * \~russian Параметры анимации таймера левого персонажа.
	 */
	public AnimatedTextParameters leftAnimator;

	/**
	 * \~english Animation parameters for the right character's timer.
	 * \~russian Параметры анимации таймера правого персонажа.
	 */
	public AnimatedTextParameters rightAnimator;


	/**
	 * \~english Прямоугольник для левого итема.
	 * \~russian Прямоугольник для левого итема.
	 */
	private Rect mLeftCharacterBGRect;

	/**
	 * \~english Прямоугольник для левого персонажа.
	 * \~russian Прямоугольник для левого персонажа.
	 */
	private Rect mLeftCharacterIconRect;

	/**
	 * \~english Прямоугольник для правого итема.
	 * \~russian Прямоугольник для правого итема.
	 */
	private Rect mRightCharacterBGRect;

	/**
	 * \~english Прямоугольник для правого персонажа.
	 * \~russian Прямоугольник для правого персонажа.
	 */
	private Rect mRightCharacterIconRect;

	/**
	 * \~english Прямоугольник для кнопки магии.
	 * \~russian  Прямоугольник для кнопки магии.
	 */
	private Rect mMagicButtonRect;

	/**
	 *  \~english Прямоугольник для кнопки паузы.
	 *  \~russian Прямоугольник для кнопки паузы.
	 */
	private Rect mPauseButtonRect;

	/**
	 * \~english Прямоугольник под индивидуальные итемы.
	 * \~russian Прямоугольник под индивидуальные итемы.
	 */
	private Rect mPrivateItemBGTextureRect;

	/**
	 * \~english Прямоугольник под основные итемы.
	 * \~russian Прямоугольник под основные итемы.
	 */
	private Rect mGeneralPanelBGRect;

	/**
	 * \~english Прямоугольник под общий итем.
	 * \~russian Прямоугольник под общий итем.
	 */
	private Rect mGeneralItemBGRect;

	/**
	 * \~english Прямоугольник для кнопки денег.
	 * \~russian Прямоугольник для кнопки денег.
	 */
	private Rect mMoneyButtonRect;

	/**
	 * \~english Прямоугольник для лейбла с деньгами.
	 * \~russian Прямоугольник для лейбла с деньгами.
	 */
	private Rect mMoneyLabelRect;

	/**
	 * \~english Прямоугольник для лейбла со счетом.
	 * \~russian Прямоугольник для лейбла со счетом.
	 */
	private Rect mScoreLabelRect;
	
	[NonSerialized]
	private static GameModeUI msSharedInstance;

	private List<GameObject> mGeneralItemList;

	private List<Font> mSavedFonts;
	
	/// <summary>
	/// The lists are created here so they already exist before Awake and Start run.
	/// </summary>
	public GameModeUI()
	{
		mGeneralItemList = new List<GameObject>();
		mSavedFonts = new List<Font>();
	}

	public void Awake ()
	{
		// The most recent Awake wins. sharedInstance() returns null before any Awake and after
		// this instance is destroyed.
		msSharedInstance = this;
	}

	public void OnDestroy()
	{
		if(this.GetComponent<AudioSource>())
			this.GetComponent<AudioSource>().Stop();
		// Cleared only if no later instance has taken the slot in its own Awake.
		if(msSharedInstance == this)
			msSharedInstance = null;
	}

	public static GameModeUI sharedInstance()
	{
		return msSharedInstance;
	}

	/// <summary>
	/// Звук клика по кнопке. Сделано для того, чтобы звук не изменялся, если мы выбираем его из списка в GameMode.prefab.
	/// </summary>
	public AudioClip btnClickAudio;

	/**
	 * \~english Начальные установки.
	 * \~russian Начальные установки.
	 */
	public void Start ()
	{
		mSavedFonts.Add(labelsStyle.font);
		mSavedFonts.Add(fireTimerStyle.font);
		mSavedFonts.Add(activeTimeStyle.font);
		mSavedFonts.Add(moneyButtonStyle.font);

		// The audio property used by the button handlers needs an AudioSource, so one is added
		// before any click can play a sound.
		if (gameObject.GetComponent<AudioSource>() == null)
			gameObject.AddComponent (typeof(AudioSource));
		OnValidate ();
	}

	/**
	 * \~english Валидация необходимых переменных в инспекторе unity.
	 * \~russian Валидация необходимых переменных в инспекторе unity. 
	 */
	public void OnValidate()
	{
		// Rects are converted against the current Screen size only here. This runs from the
		// inspector and once from Start, so a later change of screen size is not picked up until
		// it runs again.
		fillCharactersLink ();

		//convert Left Character textures position and size
		mLeftCharacterBGRect = ScreenController.convertRect (leftCharacterBackgroundRect);
		mLeftCharacterIconRect = ScreenController.convertRect (leftCharacterIconRect);

		//convert Right Character textures position and size 
		mRightCharacterBGRect = ScreenController.convertRect (rightCharacterBackgroundRect);
		// Right-side rects are authored as an offset from the right edge. A converted x of 120 on
		// a 1280-wide screen puts the rect's left edge at 1160. The width is not subtracted, so
		// the offset must include it.
		mRightCharacterBGRect.x = Screen.width - mRightCharacterBGRect.x;
		mRightCharacterIconRect = ScreenController.convertRect (rightCharacterIconRect);
		mRightCharacterIconRect.x = Screen.width - mRightCharacterIconRect.x;

		//convert Magic textures position and size
		mMagicButtonRect = ScreenController.convertRect (magicButtonRect);

		//convert Pause button
		mPauseButtonRect = ScreenController.convertRect (pauseButtonRect);
		mPauseButtonRect.x = Screen.width - mPauseButtonRect.x;

		//convert private items position and size
		mPrivateItemBGTextureRect = ScreenController.convertRect (privateItemBacgroundTextureRect);

		//convert general items position and size 
		mGeneralPanelBGRect = ScreenController.convertRect (generalPanelBackgroundRect);
		mGeneralPanelBGRect.x = Screen.width - mGeneralPanelBGRect.x;
		mGeneralItemBGRect = ScreenController.convertRect (generalItemBackgroundRect);

		//convert money and score textures position and size 
		mMoneyLabelRect = ScreenController.convertRect (moneyLabelRect);
		mScoreLabelRect = ScreenController.convertRect (scoreLabelRect);
		mMoneyButtonRect = ScreenController.convertRect (moneyButtonRect);
	}

	/**
	 * \~english 
	 * OnGUI method. Draw all need textures on the game screen. 
	 * \~russian Метод OnGUI. Отрисовывает все необходимые текcтуры на игровом экране.
	 */
	public void OnGUI ()
	{
		// Uses the same 100 threshold as drawButtons, so the gray skin and the refused click
		// agree.
		GUI.skin = !StatisticManager.sharedInstance.haveMoney(100) ? magicGraySkin : magicItemSkin;
		labelsStyle.fontSize = ScreenController.convertFontSize(28);

		drawCharactersIcon ();
		drawButtons ();
		drawPrivateItems ();
		drawGeneralItems ();
		drawMoneyItems ();
	}

	/**
	 * \~english
	 * Расрисовывает иконки и фоны для левого и правого персонажа, и вызывает методы
	 * отрисовки для таймеров.
	 * \~russian
	 * Расрисовывает иконки и фоны для левого и правого персонажа,
	 * и вызывает методы отрисовки для таймеров. 
	 */
	private void drawCharactersIcon()
	{

		GUI.DrawTextureWithTexCoords (mLeftCharacterBGRect, leftCharacterBGSprite.texture, calculateUVRect (leftCharacterBGSprite));
		GUI.DrawTextureWithTexCoords (mRightCharacterBGRect, rightCharacterBGSprite.texture, calculateUVRect (rightCharacterBGSprite));

		//left character icon
		if (mLeftCharacter) {
			CharacterTexture characterTexture = mLeftCharacter.GetComponent<CharacterTexture>();
			if(characterTexture && characterTexture.characterIcon)
			{
				GUI.DrawTexture (mLeftCharacterIconRect, characterTexture.characterIcon, ScaleMode.StretchToFill, true, 10);

				drawFireTimer(mLeftCharacter.GetComponent<FireTimer>(), mLeftCharacterIconRect, leftAnimator);
			}
		}

		//right character icon
		if (mRightCharacter) {
			CharacterTexture characterTexture = mRightCharacter.GetComponent<CharacterTexture>();
			if(characterTexture && characterTexture.characterIcon)
			{
				GUI.DrawTexture (mRightCharacterIconRect, characterTexture.characterIcon, ScaleMode.StretchToFill, true, 10);

				drawFireTimer(mRightCharacter.GetComponent<FireTimer>(), mRightCharacterIconRect, rightAnimator);
			}
		}
	}

	private void drawFireTimer(FireTimer timer, Rect rect, AnimatedTextParameters animator)
	{
		if (timer && timer.isOnFire) {
			// Ceil rounds up, so 59.2 seconds reads "01:00" and 0.1 reads "00:01". Only Minutes
			// and Seconds are printed, so 3700 seconds reads "01:40".
			TimeSpan span = TimeSpan.FromSeconds ( Mathf.Ceil(timer.elapsedTime));
			string text = string.Format ("{0}:{1}", span.Minutes.ToString ("00"), span.Seconds.ToString ("00"));

			if (activeTimeStyle != null) {
				// One style serves both timers, so size and color are reset from this side's
				// animator on every call.
				activeTimeStyle.fontSize = (int)(animator.fontSize);
				activeTimeStyle.normal.textColor = animator.color;
			}
			// The texture label is drawn first so the time text lands on top of it.
			GUI.Label (rect, animator.texture);
			
			GUI.Label (rect, text, activeTimeStyle);
		}
	}

	/**
	 *\~english Pause and magic button draw method.
	 *\~russian Метод отрисовки кнопок паузы и магии. 
	 */
	private void drawButtons()
	{
		bool magicButtonAvaliable = StatisticManager.sharedInstance.haveMoney(100);
		// When money is short, the toggle is always shown off, so any click flips it. That click
		// opens the bank window instead of switching magic on.
		bool oldBtnState = magicButtonAvaliable && GameController.sharedInstance().isMagicItemActivated;
		bool buttonPress = GUI.Toggle (mMagicButtonRect, oldBtnState, string.Empty);
		// The sound, magicButtonClick and the GameController flag run only when the player can pay
		// 100.
		if (buttonPress != oldBtnState && magicButtonAvaliable) {
			if(SettingsManager.sharedInstance.isSoundOn)
				audio.PlayOneShot(btnClickAudio);

			magicButtonClick(buttonPress);
			GameController.sharedInstance().isMagicItemActivated = buttonPress;
		} else if (buttonPress != oldBtnState) {
			LoadingPrefabsUtil.instantiateBankWindow();
		}

		// Resets GUI.enabled so the pause button takes input whatever state earlier GUI code left
		// behind.
		GUI.enabled = true;
		if (isMainGameMode && GUI.Button (mPauseButtonRect, string.Empty, pauseButtonStyle)) {
			if(SettingsManager.sharedInstance.isSoundOn)
				audio.PlayOneShot(btnClickAudio);
			pauseButtonClick ();
		}
	}

	/**
	 * \~english
	 * Метод для отризовки индивидуальных итемов.
	 * \~russian
	 * Метод для отризовки индивидуальных итемов.
	 */
	private void drawPrivateItems()
	{
		drawItems (mLeftCharacter, getLeftSideItemRect, privateItemBGSprite, false);
		drawItems (mRightCharacter, getRightSideItemRect, privateItemBGSprite, false);
	}

	private Rect getLeftSideItemRect(uint index)
	{
		return getPrivateItemRect ((int)index, true);
	}

	private Rect getRightSideItemRect(uint index)
	{
		return getPrivateItemRect ((int)index, false);
	}

	private void drawItems(GameObject backpackOwner, ItemRectHandler rectHandler, Sprite backgroundTexture, bool alwayShowSlots)
	{
		IEnumerator<GameObject> itemIter = Backpack.getItemsListOfGameObject (backpackOwner).Keys.GetEnumerator();
		uint itemDrawIndex = 0;
		// At most VISIBLE_SLOT_COUNT items are drawn, and any further entries are left out. Order
		// follows the enumeration of the backpack's key collection.
		while (itemIter.MoveNext() && itemDrawIndex < VISIBLE_SLOT_COUNT) {
			Rect rect = rectHandler(itemDrawIndex);

			GUI.DrawTextureWithTexCoords (rect, backgroundTexture.texture, calculateUVRect(backgroundTexture));
			// Every key in the backpack must carry an Item component for its texture to be read.
			GUI.DrawTexture (rect, itemIter.Current.GetComponent<Item>().itemTexture);

			itemDrawIndex++;
		}
		// Empty slots are always placed by getGeneralItemRect, not by rectHandler. So true suits
		// only the general panel, which is the only caller here that passes it.
		if (alwayShowSlots) {
			while(itemDrawIndex < VISIBLE_SLOT_COUNT)
			{
				GUI.DrawTextureWithTexCoords (getGeneralItemRect((int)itemDrawIndex), backgroundTexture.texture, calculateUVRect(backgroundTexture));
				itemDrawIndex++;
			}
		}
	}

	/**
	 * \~english
	 * Метод для отрисовки общих итемов в игровом режиме.
	 * \~russian
	 * Метод для отрисовки общих итемов в игровом режиме. 
	 */
	private void drawGeneralItems()
	{
		// The shared items are the backpack of the GameController's own object.
		drawItems (GameController.sharedInstance().gameObject, index => getGeneralItemRect((int)index), generalItemBGSprite, true);
	}

	/**
	 * \~english
	 * Метод для отрисовки стоимости денег, и лейблов подсчета результатов.
	 * \~russian
	 * Метод для отрисовки стоимости денег, и лейблов подсчета результатов. 
	 */
	private void drawMoneyItems()
	{
		//draw money's string
		if (GUI.Button (mMoneyButtonRect, string.Empty, moneyButtonStyle)) {
			if(SettingsManager.sharedInstance.isSoundOn)
				audio.PlayOneShot(btnClickAudio);
			moneyButtonClick ();
		}

		string money = StatisticManager.sharedInstance.getMoney().ToString();
		GUI.Label (mMoneyLabelRect, money, labelsStyle);
	}

	/**
	 * \~english Метод, который вызывается при нажатии на кнопку магии.
	 * \~russian Метод, который вызывается при нажатии на кнопку магии.
	 */
	private void magicButtonClick(bool isGlow)
	{
		GameController.sharedInstance().activateBridgeRaycast();
		GameController.sharedInstance().isMagicObject(isGlow);
	}

	/**
	 * \~english Метод, который вызывается при нажатии на кнопку паузы.
	 * \~russian  Метод, который вызывается при нажатии на кнопку паузы.
	 */
	private void pauseButtonClick()
	{
		//visible pause menu
		if(GUIUtility.hasModalWindow == false) {
			(this.GetComponent(typeof(PauseWindow)) as PauseWindow).enabled = true;
			// A timeScale of 0 halts scaled time until it is set back. The pause window is not
			// opened while a modal window is up.
			Time.timeScale = 0;
		}
	}

	/**
	 * \~english
	 * Метод который вызывается при нажатии на кнопку вызова банка.
	 * \~russian
	 * Метод который вызывается при нажатии на кнопку вызова банка.
	 */
	private void moneyButtonClick()
	{
		LoadingPrefabsUtil.instantiateBankWindow ();
	}

	/**
	 * \~english
	 * Метод для нахождения персонажей игрока.
	 * \~russian
	 * Метод для нахождения персонажей игрока.
	 */
	private void fillCharactersLink()
	{
		// "Player1" becomes the right pet and "Player2" the left. A name not found leaves the
		// previous reference in place. With duplicate names, the last match wins.
		GameObject[] players = GameObject.FindGameObjectsWithTag ("Player");
		for (uint i = 0; i < players.Length; i++) {
			if(players[i].name == "Player1")
			{
				mRightCharacter = players[i];
			}

			if(players[i].name == "Player2")
			{
				mLeftCharacter = players[i];
			}
		}
	}

	/**
	 * \~english
	 * Метод возвращает прямоугольник для рисования индивидуальных вещей
	 * по индексу и ссылке на персонажа, которому они принадлежат.
	 * В начале для левого игрока, затем для правого игрока.
	 * \~russian
	 * Метод возвращает прямоугольник для рисования индивидуальных вещей
	 * по индексу и ссылке на персонажа, которому они принадлежат.
	 * В начале для левого игрока, затем для правого игрока. 
	 */
	private Rect getPrivateItemRect(int index, bool isLeft)
	{
		int gapBetweenItems = 5;

		// The left column sits a fixed 5 pixels from the screen edge, unscaled. The right column
		// ends 5 pixels before the right edge. Both columns start below the left character's
		// background, so the right column also depends on that rect. With a height of 60, slot 2
		// is 130 pixels below that bottom edge (2 × 60 + 2 × 5).
		return new Rect (isLeft ? 5 : Screen.width - gapBetweenItems - mPrivateItemBGTextureRect.width,
		                 mLeftCharacterBGRect.y + mLeftCharacterBGRect.height + mPrivateItemBGTextureRect.height * index + gapBetweenItems * index,								 
		                 mPrivateItemBGTextureRect.width,
		                 mPrivateItemBGTextureRect.height);
	}

	/**
	 * \~english
	 * Метод возвращает прямоугольник для рисования вещей для игрока
	 * по индексу. Индекс вещей идет слева направо.
	 * \~russian
	 * Метод возвращает прямоугольник для рисования вещей для игрока
	 * по индексу. Индекс вещей идет слева направо.
	 */
	private Rect getGeneralItemRect(int index)
	{
		int gapInPixels = 5;

		if(index > 0)
			gapInPixels = -5;
		else
			gapInPixels = 10;

		// For any index above 0, each slot steps by its width less 5 pixels, so neighbours overlap
		// by 5. With a width of 80, slots 1 and 2 start 75 and 150 pixels right of the panel. Slot
		// 0 sits at the panel's x because its gap is multiplied by an index of zero.
		return new Rect (mGeneralPanelBGRect.x + mGeneralItemBGRect.width * index + gapInPixels * index,
		                 mGeneralPanelBGRect.y,
		                 mGeneralItemBGRect.width,
		                 mGeneralItemBGRect.height);
	}

	/**
	 * \~english
	 * Метод для расчета UV прямоугольника для отрисовки текстуры частично,
	 * на основе прямоугольника спрайта в его текстуре.
	 * \~russian
	 * Метод для расчета UV прямоугольника для отрисовки текстуры частично,
	 * на основе прямоугольника спрайта в его текстуре. 
	 */
	private Rect calculateUVRect(Sprite sprite)
	{
		Rect texrect = sprite.textureRect;
		// Converts the sprite's pixel rect to 0–1 texture coordinates. A sprite at x 128 in a
		// 512-wide texture starts at 0.25.
		return new Rect( texrect.x / sprite.texture.width,
		                texrect.y / sprite.texture.height,
		                texrect.width / sprite.texture.width,
		                texrect.height / sprite.texture.height );
	}

	/**
	 * \~english
	 * Метод для занесения нового итема в общий список даже во время игры.
	 * \~russian
	 * Метод для занесения нового итема в общий список даже во время игры. 
	 */
	public void updateItemList(Item item)
	{
		mGeneralItemList.Add (item.gameObject);
	}
}
