/*
 * Shows a modal window listing the player's Facebook friends two per row in a scroll view, where
 * each friend can be toggled and the selected ones sent a request. Start converts the design-space
 * layout once through OnValidate and then asks FacebookManager to read requests and rescan
 * friends. Each GUI pass, OnGUI opens the modal window and windowAction reads the current friend
 * list from FacebookManager, draws rows through drawCell and handles the close, All and Send
 * buttons. Update runs separately and turns a one-finger drag over the list into scrolling by
 * adjusting the same mScrollPosition the scroll view uses.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Collections.Generic;
using Object = UnityEngine.Object;

[Serializable]
public class AskFriendsWindow : ModalBehavior
{
    public GUIStyle askWindowStyle;
    public GUIStyle topLabelStyle;
    public GUIStyle textFieldStyle;
    public GUIStyle labelsStyle;
    public GUIStyle closeButtonStyle;
    /// <summary>
    /// The close and action button sprites are drawn only when both the normal and the down sprite
    /// are assigned; the clickable GUI.Button is created either way.
    /// </summary>
    public Sprite btnCloseSpriteNormal;
    public Sprite btnCloseSpriteDown;
    public GUIStyle verticalScrollStyle;
    public GUIStyle toggleActiveStyle;
    public GUIStyle toggleInactiveStyle;
    public GUIStyle buttonStyle;
    public Sprite btnSpriteNormal;
    public Sprite btnSpriteDown;
    public GUISkin scollSkin;
    public Texture2D borderTexture;
    public Texture2D cellBGTexture;
    /// <summary>
    /// These public rects are in design units; OnValidate converts them with
    /// ScreenController.convertRect into the m-prefixed fields, and only the converted copies are
    /// used for drawing.
    /// </summary>
    public Rect windowRect;
    public Rect topLabelRect;
    public Rect textFieldRect;
    public Rect closeButtonRect;
    public Rect scrollRect;
    public Rect cellBgRect;
    public Rect cellBorderRect;
    public Rect cellLabelRect;
    public Rect cellButtonRect;
    public Rect btnAllRect;
    public Rect btnSendRect;
    
    private Rect mWindowRect;
    
    private Rect mTopLabelRect;
    
    private Rect mTextFieldRect;
    
    private Rect mCloseBtnRect;
    
    private Rect mScrollRect;
    
    
    private Rect mCellBgRect;
    
    // text border that displayed above profile image
    
    private Rect mCellBorderRect;
    
    // friend's name label
    
    private Rect mCellLabelRect;
    
    
    private Rect mCellButtonRect;
    
    private Rect mBtnAllRect;
    
    
    private Rect mBtnSendRect;
    
    
    private string mTopText;
    
    
    private string mFindText;
    
    
    private Vector2 mScrollPosition;
    
    
    /// <summary>
    /// Content rect of the scroll view; its height is recomputed from the friend count on every
    /// window draw.
    /// </summary>
    private Rect mScrollSize;
    
    
    private Vector2 mPrevInputPosition;
    
    public UITextureParts parts;
    
    private GUIStyle mWindowStyle;
    
    public AskFriendsWindow()
    {
        mFindText = String.Empty;
        mScrollPosition = Vector2.zero;
        mPrevInputPosition = Vector2.zero;
    }
    
    public override void Start()
    {
        // OnValidate runs first so the converted rects exist before any GUI pass draws with them.
        OnValidate();
	
        FacebookManager.sharedInstance.readRequest();
        FacebookManager.sharedInstance.rescanFriends();
    }
    
    public override void OnValidate()
    {
        // The window is centred on the screen; the child rects below are then positioned relative
        // to the window's own width, not the screen.
        mWindowRect = ScreenController.convertRect(windowRect);
        mWindowRect.x = Screen.width / 2 - mWindowRect.width / 2;
        mWindowRect.y = Screen.height / 2 - mWindowRect.height / 2;
        
        mTopLabelRect = ScreenController.convertRect(topLabelRect);
        mTopLabelRect.x = mWindowRect.width / 2 - mTopLabelRect.width / 2;
        
        mTextFieldRect = ScreenController.convertRect(textFieldRect);
        mTextFieldRect.x = mWindowRect.width / 2 - mTextFieldRect.width / 2;
        
        mCloseBtnRect = ScreenController.convertRect(closeButtonRect);
        // The configured x is treated as a distance from the window's right edge.
        mCloseBtnRect.x = mWindowRect.width - mCloseBtnRect.x;
        
        mCellBgRect = ScreenController.convertRect(cellBgRect);
        mCellBorderRect = ScreenController.convertRect(cellBorderRect);
        
        mScrollRect = ScreenController.convertRect(scrollRect);
        mScrollRect.x = mWindowRect.width / 2 - mScrollRect.width / 2;
        
        mBtnAllRect = ScreenController.convertRect(btnAllRect);
        // The two buttons sit symmetrically around the centre with a one-button gap, e.g. window
        // width 600 and button width 100 put All at 150–250 and Send at 350–450.
        mBtnAllRect.x = mWindowRect.width / 2 - mBtnAllRect.width * 1.5f;
        
        mBtnSendRect = ScreenController.convertRect(btnSendRect);
        mBtnSendRect.x = mWindowRect.width / 2 + mBtnSendRect.width * 0.5f;
        
        mCellLabelRect = ScreenController.convertRect(cellLabelRect);
        mCellButtonRect = ScreenController.convertRect(cellButtonRect);
        
        mScrollPosition = new Vector2(0, 0);
        mTopText = LocalizationText.GetText("fbFriendsLabelText");
        // Content width leaves a converted 20 units free at the right of the scroll area; the
        // height here is replaced in windowAction.
        mScrollSize = new Rect(0, 0, mScrollRect.width - ScreenController.convertWidth(20), mScrollRect.width);
    }

    public override void OnGUI()
    {
        base.OnGUI();
        GUI.skin.window.fontSize = ScreenController.convertFontSize(23);
        // The returned rect is stored back so the window's position carries over between GUI
        // passes.
        mWindowRect = GUI.ModalWindow(0, mWindowRect, windowAction, " ", askWindowStyle);
    }
    
    public override void windowAction(int windowID)
    {
        WindowBackground.drawBackground(mWindowRect, parts);
        GUI.Label(mTopLabelRect,  mTopText, topLabelStyle);
        
        if (btnCloseSpriteNormal != null && btnCloseSpriteDown != null)
            CustomButton.drawSprite(mCloseBtnRect, mWindowRect, btnCloseSpriteNormal, btnCloseSpriteDown);
        // Destroy is deferred to the end of the frame, so the rest of this pass still draws.
        if (GUI.Button(mCloseBtnRect, String.Empty, closeButtonStyle))
            Destroy(gameObject);
        
        // The scroll skin is active only around the scroll view and restored straight after it.
        GUISkin lastSkin = GUI.skin;
        GUI.skin = scollSkin;
        //ListView itself
        List<FacebookFriend> friendList = FacebookManager.sharedInstance.getFriendList();
        // Two friends per row, so 5 friends give Ceil(2.5) = 3 rows of cell height.
        mScrollSize.height = mCellBgRect.height * Mathf.Ceil(friendList.Count / 2.0f);
        
        mScrollPosition = GUI.BeginScrollView(mScrollRect, mScrollPosition, mScrollSize);
        
        
        int j = 0;
        // counter advances by two each pass (here and in the body) while j counts rows; for 5
        // friends the pairs are (0,1) in row 0, (2,3) in row 1 and (4,null) in row 2.
        for (int counter = 0; counter < friendList.Count; counter++)
        {
            if (counter < friendList.Count) drawCell(friendList[counter], counter + 1 >= friendList.Count ?  null :
                                                     friendList[counter + 1], j);
            counter++;
            j++;
        }
        GUI.EndScrollView();
        GUI.skin = lastSkin;
        
        
        //finding text field
        mFindText = GUI.TextField(mTextFieldRect, mFindText, textFieldStyle);
        
        if (btnSpriteNormal != null && btnSpriteDown != null)
            CustomButton.drawSprite(mBtnAllRect, mWindowRect, btnSpriteNormal, btnSpriteDown);
        // Marks every friend in the list as selected; nothing here unselects them.
        if (GUI.Button(mBtnAllRect, LocalizationText.GetText("allBtnLabel"), buttonStyle))
        {
            foreach(FacebookFriend friend in friendList)
            {
                friend.IsSelected = true;
            }
        }
        
        if (btnSpriteNormal != null && btnSpriteDown != null)
            CustomButton.drawSprite(mBtnSendRect, mWindowRect, btnSpriteNormal, btnSpriteDown);
        if (GUI.Button(mBtnSendRect, LocalizationText.GetText("sendBtnLabel"), buttonStyle))
        {
            // IDs of the selected friends are gathered; if none are selected the empty list is
            // still passed to sendRequest and the window closes.
            List<string> friendListIDs = new List<string>();
            foreach(FacebookFriend friend in friendList)
            {
                if (friend.IsSelected)
                {
                    friendListIDs.Add(friend.ID);
                }
            }
            
            FacebookManager.sharedInstance.sendRequest(LocalizationText.GetText("fbAskText"), friendListIDs, "NEED_IDOL");
            Destroy(gameObject);
        }
        
    }
  
    /// <summary>
    /// Draws one row at y = cell height × index, the first friend in the left column and the
    /// optional second friend in the right one; each cell's toggle button flips that friend's
    /// IsSelected and picks the active or inactive style from the current value.
    /// </summary>
    public override void drawCell(FacebookFriend firstFriend, FacebookFriend secondFriend, int index)
    {
        Rect localBgCellRect = mCellBgRect;
        localBgCellRect.y = localBgCellRect.height * index;
        if (firstFriend != null)
        {
            // first cell
            GUI.DrawTexture(localBgCellRect, cellBGTexture);
            // The friend image is drawn before the border texture so the border overlays it in the
            // same rect.
            if (firstFriend.Image != null)
                GUI.DrawTexture(new Rect(mCellBorderRect.x, mCellBorderRect.y + localBgCellRect.y,
                                         mCellBorderRect.width, mCellBorderRect.height), firstFriend.Image);
            GUI.DrawTexture(new Rect(mCellBorderRect.x, mCellBorderRect.y + localBgCellRect.y, 
                                     mCellBorderRect.width, mCellBorderRect.height), borderTexture);
            GUI.Label(new Rect(mCellLabelRect.x, mCellLabelRect.y + localBgCellRect.y, mCellLabelRect.width,
                               mCellLabelRect.height), firstFriend.Name, labelsStyle);
            
            //Toggle button
            if (GUI.Button(new Rect(mCellButtonRect.x, mCellButtonRect.y + localBgCellRect.y, mCellButtonRect.width,
                                    mCellButtonRect.height), String.Empty, (!firstFriend.IsSelected)
                           ? toggleInactiveStyle: toggleActiveStyle))
                firstFriend.IsSelected = !firstFriend.IsSelected;
        }
        
        // second cell
        
        if (secondFriend != null)
        {
            // The right column starts at one cell width, and its image, label and toggle rects are
            // shifted by that x as well as by the row y.
            localBgCellRect.x = localBgCellRect.width;
            GUI.DrawTexture(localBgCellRect, cellBGTexture);
            if (secondFriend.Image != null)
                GUI.DrawTexture(new Rect(mCellBorderRect.x + localBgCellRect.x, mCellBorderRect.y + localBgCellRect.y,
                                         mCellBorderRect.width, mCellBorderRect.height), secondFriend.Image);
            GUI.DrawTexture(new Rect(mCellBorderRect.x + localBgCellRect.x, mCellBorderRect.y + localBgCellRect.y,
                                     mCellBorderRect.width, mCellBorderRect.height), borderTexture);
            GUI.Label(new Rect(mCellLabelRect.x + localBgCellRect.x, mCellLabelRect.y + localBgCellRect.y,
                               mCellLabelRect.width, mCellLabelRect.height), 
                      secondFriend.Name, labelsStyle);
            if (GUI.Button(new Rect(mCellButtonRect.x + localBgCellRect.x, mCellButtonRect.y + localBgCellRect.y,
                                    mCellButtonRect.width, mCellButtonRect.height), String.Empty,
                           (!secondFriend.IsSelected) ? toggleInactiveStyle: toggleActiveStyle))
                secondFriend.IsSelected = !secondFriend.IsSelected;
        }
    }    
    
    private void Update()
    {
        // Puts the window-relative scroll rect into screen coordinates by adding the window's
        // position.
        Rect scrollRect = mScrollRect;
        scrollRect.x =  scrollRect.x + mWindowRect.x;
        scrollRect.y = scrollRect.y + mWindowRect.y;
        
        if (Input.touchCount > 0)
        {
            Touch touch = Input.touches[0];
            // Only the first touch is read; its y is flipped because touch positions count from
            // the bottom of the screen while GUI rects count from the top.
            if (touch.phase == TouchPhase.Moved && scrollRect.Contains(new Vector2(touch.position.x, Screen.height - touch.position.y)))
            {
                // Adding the finger's y delta to the scroll offset makes the list follow the
                // finger, e.g. dragging up by 10 pixels raises mScrollPosition.y by 10.
                mScrollPosition.y = mScrollPosition.y + touch.deltaPosition.y;
            }
        }
    }
}
