/*
 * Shows a modal bank window that lists shop items as radio-style toggles with a logo and a price
 * label, plus one extra toggle for declining, and a button that buys the chosen item or just
 * closes. Start takes the item list from ShopManager, sizes the toggle flags with one spare slot
 * for the extra toggle and preselects the first active item. OnValidate converts the design-space
 * layout into screen pixels; each GUI pass, OnGUI resizes the skin's fonts and opens the window,
 * whose handler draws one row per item and then the buy button. The selected item lives in
 * mSelectedItem and the checked toggle in mIsActive, and pressing the button always destroys the
 * window.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Object = UnityEngine.Object;

[Serializable]
public class BankWnd : ModalBehavior
{
    /// <summary>
    /// Serialized layout values are in design units and are converted into the m-prefixed fields by
    /// OnValidate.
    /// </summary>
    [SerializeField]
    private GUISkin bankWindowSkin;
    
    [SerializeField]
    private GUIStyle buyBtnStyle;
    
    [SerializeField]
    private Sprite buyBtnSpriteNormal;

    [SerializeField]
    private Sprite buyBtnSpriteDown;

    [SerializeField]
    private GUIStyle windowStyle;
    
    [SerializeField]
    private GUIStyle logoStyle;
    
    [SerializeField]
    private Rect bankWndRect;
    
    [SerializeField]
    private Rect bankBGRect;
    
    [SerializeField]
    private Rect buyBtnRect;
    
    [SerializeField]
    private float boxHeight;
    
    [SerializeField]
    private float togglePosY;
    
    [SerializeField]
    private float logoPosX;
    
    [SerializeField]
    private float logoWidth;
    
    [SerializeField]
    private float logoHeight;
    
    [SerializeField]
    private float togglePosX;
    
    [SerializeField]
    private float spaceBetweenToggle;
    
    [SerializeField]
    private float toggleContentOffsetX;
    
    [SerializeField]
    private float toggleContentOffsetY;
    
    [SerializeField]
    private float labelContentOffsetY;
    
    [SerializeField]
    private Rect toggleRect;
    
    [SerializeField]
    private Rect labelRect;
        
    [SerializeField]
    private Texture bankBackground;

    [SerializeField]
    private Sprite bankBackgroundSprite;
    
    [SerializeField]
    private Texture2D logoTexture;

    private Rect mBankWndRect;

    private Rect mBankBGRect;

    private Rect mLabelRect;

    private Rect mBuyBtnRect;

    private string mBuyBtnText;

    private float mBoxHeight;

    private float mLogoPosX;

    private float mLogoWidth;

    private float mLogoHeight;

    private float mTogglePosY;

    private Rect mToggleRect;

    private float mTogglePosX;

    private float mSpaceBetweenToggle;

    private float mToggleContentOffsetX;

    private float mToggleContentOffsetY;

    private float mLabelContentOffsetY;

    private string mNoMoneyLabelText;

    private List<ShopItem> mList;

    private ShopItem mSelectedItem;

    /// <summary>
    /// One flag per item plus a final slot for the extra decline toggle; at most one flag is true
    /// after a toggle change.
    /// </summary>
    private bool[] mIsActive;
    
    /// <summary>
    /// Holds whether the item currently being processed is active; drawLogo reads it, so it must be
    /// set for an item before that item's logo is drawn.
    /// </summary>
    private bool mIsEnabledItem;
    
    public AudioClip windowClose;
    
    public AudioClip btnCheck;
    
    public AudioClip btnClick;

    public AudioClip goldBuyClick;

    public UITextureParts parts;
    
    public BankWnd()
    {
        // The window's x and y here are replaced in OnValidate, which recentres the window on the
        // screen.
        bankWndRect = new Rect(ScreenController.DESIGN_WIDTH/2 - bankWndRect.width / 2, ScreenController.DESIGN_HEIGHT/2 - bankWndRect.height/2, 400, 300);
        buyBtnRect = new Rect(0, 0, 150, 300);
        toggleRect = new Rect(0, 0, 64, 64);
        labelRect = new Rect(0, 0, 50, 20);
    }

    public override void Start()
    {
        mList = ShopManager.sharedInstance.itemList;
        mIsActive = new bool[mList.Count + 1];
        // The list must hold at least one item; if no item is active, mList[0] stays selected with
        // no toggle checked.
        mSelectedItem = mList[0];
        selectITem();
        
        mBuyBtnText = LocalizationText.GetText("buyBtn");
        OnValidate();
    }
    
    private void selectITem()
    {
        // Checks the toggle of the first active item and selects it, stopping at the first match.
        int j = 0;
        foreach (ShopItem item in mList)
        {
            mIsEnabledItem = item.state == ShopItem.ShopItemState.STATE_ACTIVE;
            if (mIsEnabledItem)
            {
                mIsActive[j] = true;
                mSelectedItem = item;
                break;
            }
            j++;
        }
    }
    
    public override void OnValidate()
    {
        // Window, background and buy-button positions are recomputed from screen size each time,
        // the window being centred on screen.
        mBankWndRect = ScreenController.convertRect(bankWndRect);
        mBuyBtnRect = ScreenController.convertRect(buyBtnRect);
        mLabelRect = ScreenController.convertRect(labelRect);
        // calc new position
        mBankWndRect.x = Screen.width / 2 - mBankWndRect.width / 2;
        mBankWndRect.y = Screen.height / 2 - mBankWndRect.height / 2;
        
        mBankBGRect = ScreenController.convertRect(bankBGRect);
        // The background is anchored to the bottom of the window.
        mBankBGRect.y = mBankWndRect.height - mBankBGRect.height;
        
        mBuyBtnRect.x = mBankWndRect.width / 2 - mBuyBtnRect.width / 2;
        // Buy button y is measured up from the window's bottom, e.g. window height 600, button
        // height 80 and configured y 20 give y = 500.
        mBuyBtnRect.y = mBankWndRect.height - mBuyBtnRect.height - mBuyBtnRect.y;
        buyBtnStyle.fontSize = ScreenController.convertFontSize(40);
        mBoxHeight = ScreenController.convertHeight(boxHeight);
        
        
        mSpaceBetweenToggle = ScreenController.convertHeight(spaceBetweenToggle);
        mTogglePosY = ScreenController.convertHeight(togglePosY);
        
        mToggleRect = ScreenController.convertRect(toggleRect);
        
        mLogoPosX = ScreenController.convertHeight(logoPosX);
        mLogoWidth = ScreenController.convertWidth(logoWidth);
        mLogoHeight = ScreenController.convertHeight(logoHeight);
        
        mTogglePosX = ScreenController.convertWidth(togglePosX);
        mToggleRect.x = mTogglePosX;
        mToggleContentOffsetX = ScreenController.convertHeight(toggleContentOffsetX);
        mToggleContentOffsetY = ScreenController.convertHeight(toggleContentOffsetY);
        
        mLabelContentOffsetY = mLogoHeight / 2 - mLabelRect.height / 2;
    }

    public override void Update()
    {
        CustomButton.Update();
    }
    
    public override void OnGUI()
    {
        base.OnGUI();
        
        // customStyles[0] is the toggle style and customStyles[1] the price label style; their
        // offset and font sizes are reapplied on every GUI pass.
        Vector2 contentOffset = bankWindowSkin.customStyles[0].contentOffset;
        contentOffset.x = mToggleContentOffsetX;
        bankWindowSkin.customStyles[0].contentOffset = contentOffset;
        bankWindowSkin.customStyles[0].fontSize = ScreenController.convertFontSize(30);
        
        bankWindowSkin.customStyles[1].fontSize = ScreenController.convertFontSize(30);
        
        mBankWndRect = GUI.ModalWindow(0, mBankWndRect, bankWndHandler, GUIContent.none, windowStyle);
    }

    private void bankWndHandler(int windowID)
    {
        WindowBackground.drawBackground(mBankWndRect, parts);
        
        // A background sprite takes priority; the texture is used only when no sprite is assigned.
        if (bankBackgroundSprite != null) GUIUtil.drawSprite(mBankBGRect, bankBackgroundSprite);
        else GUI.DrawTexture(mBankBGRect, bankBackground);
        
        GUI.BeginGroup(new Rect(0, 0, mBankWndRect.width, mBankWndRect.height));

        GUISkin tempSkin = GUI.skin;
        int counter = 0;
        foreach (ShopItem item in mList)
        {
            mIsEnabledItem = item.state == ShopItem.ShopItemState.STATE_ACTIVE;
            // Inactive items are drawn disabled, so their toggle cannot be clicked.
            GUI.enabled = mIsEnabledItem;
            
            // Rows stack downward, e.g. spacing 70 and start 100 put item 2 at y = 240.
            mToggleRect.y = mSpaceBetweenToggle * counter + mTogglePosY;
            
            drawToggleComponent(counter, item);
            drawLogo();
            drawLabels(counter, item);
            
            counter++;
        }
        
        mToggleRect.y = mSpaceBetweenToggle * counter + mTogglePosY;
        GUI.enabled = true;
        // The extra toggle sits below the last item, is always enabled and has a null item, so
        // choosing it clears the selection.
        drawToggleComponent(counter, null);
        
        GUI.EndGroup();
        
        buyBtnHandler();
        GUI.skin = tempSkin;
    }

    private void drawToggleComponent(int index, ShopItem item)
    {
        string label = item == null ? LocalizationText.GetText("noMoneyText") : item.itemCount.ToString();

        // GUI.Toggle returns the clicked state; a change clears all flags and then sets only this
        // index, giving radio-button behaviour.
        bool result = GUI.Toggle(mToggleRect, mIsActive[index], label, bankWindowSkin.customStyles[0]);
        if (result != mIsActive[index])
        {
            if (SettingsManager.sharedInstance.isSoundOn)
                audio.PlayOneShot(btnCheck, 1.0f);
            
            // Turning a toggle off leaves nothing selected, and the button then reads OK instead
            // of Buy.
            mSelectedItem = result ? item : null;
            if (mSelectedItem != null)
            {
                mBuyBtnText = LocalizationText.GetText("buyBtn");
                Debug.Log("mSelectedItem: " + mSelectedItem.price);
            }
            else
            {
                mBuyBtnText = LocalizationText.GetText("okBtnLabel");
            }
            
            resetToggleButtons();
            mIsActive[index] = result;
        }
    }
    
    private void drawLogo()
    {
        Color curColor = GUI.color;
        // Disabled items get a grey logo; the previous GUI colour is restored afterwards.
        if (!mIsEnabledItem)
            GUI.color = Color.gray;
        GUI.Label(new Rect(mToggleRect.x + mLogoPosX, mToggleRect.y + mToggleRect.height / 2 - mLogoHeight / 2, mLogoWidth, 
                           mLogoHeight), logoTexture);
        GUI.color = curColor;
    }

    private void drawLabels(int index, ShopItem item)
    {
        bool isBuying = item.state == ShopItem.ShopItemState.STATE_IN_PROCESS;
        string buyLabelText = LocalizationText.GetText("buyForLabel");
        string buyProcessingLabel = LocalizationText.GetText("buyProcessing");
        // An item whose purchase is in progress shows the processing text instead of its price.
        string buyLabel = !isBuying ? buyLabelText + item.price : buyProcessingLabel;
        if (index == mList.Count)
            mNoMoneyLabelText = LocalizationText.GetText("noMoneyText");
        else 
            mNoMoneyLabelText = buyLabel;
        // The label is centred vertically on the current toggle row.
        GUI.Label(new Rect(mLabelRect.x, mToggleRect.y + mToggleRect.height / 2 - mLabelRect.height / 2, 
                           mLabelRect.width, mLabelRect.height), 
                  mNoMoneyLabelText, bankWindowSkin.customStyles[1]);
    }

    private void resetToggleButtons()
    {
        // Replacing the array clears every flag, including the extra toggle's slot.
        mIsActive = new bool[mList.Count + 1];
    }
    
    private void buyBtnHandler()
    {
        if (buyBtnSpriteNormal != null && buyBtnSpriteDown != null)
            CustomButton.drawSprite(mBuyBtnRect, mBankWndRect, buyBtnSpriteNormal, buyBtnSpriteDown);
        
        
        if (GUI.Button(mBuyBtnRect, mBuyBtnText, buyBtnStyle)) buySelectedItem();
    }
    
    public override void buySelectedItem()
    {
        // With an item selected the close and buy sounds play and the purchase goes to
        // ShopManager; otherwise only the close sound plays.
        if (mSelectedItem != null)
        {
            if (SettingsManager.sharedInstance.isSoundOn)
            {
                audio.PlayOneShot(windowClose, 1.0f);
                audio.PlayOneShot(goldBuyClick, 1.0f);
            }
            ShopManager.sharedInstance.buyItemWithItem(mSelectedItem);
            Debug.Log("Buy item: " + mSelectedItem.name + "; price: " + mSelectedItem.price);
        }
        else 
            if (SettingsManager.sharedInstance.isSoundOn)
            audio.PlayOneShot(windowClose, 1.0f);
        
        // The window closes whether or not anything was bought.
        closeBankWindow();
    }
    
    private void closeBankWindow()
    {
        Destroy(gameObject);
    }

    public override void OnDestroy()
    {
        // Stops the object's audio source, if it has one, when the window is destroyed.
        if (GetComponent<AudioSource>())
            GetComponent<AudioSource>().Stop();
    }
}
