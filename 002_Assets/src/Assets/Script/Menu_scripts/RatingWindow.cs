/*
 * Shows a centered modal leaderboard that lists the players from AchivementManager's player list
 * in a scrollable column of cells. OnValidate, which Start calls, converts every designer-set Rect
 * into screen pixels, caches the list and the content size, and asks loadTexture to build the
 * window background. OnGUI then draws the window on every GUI pass through windowAction, which
 * draws one row per player with drawCell. Update runs alongside and lets a one-finger drag move
 * the scroll offset, because it writes the same mScrollPosition that the scroll view reads.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class RatingWindow : ModalBehavior
{
    public GUIStyle ratingWindowStyle;
    public GUIStyle topLabelStyle;
    public GUIStyle labelsStyle;
    public GUIStyle closeButtonStyle;
    public GUIStyle verticalScrollStyle;
    public GUISkin scollSkin;
    public Texture2D borderTexture;
    public Texture2D borderGoldTexture;
    public Texture2D borderSilverTexture;
    public Texture2D borderCuprumTexture;
    public Texture2D rubinTexture;
    public Texture2D backgroundCell;
    public Rect windowRect;
    public Rect topLabelRect;
    public Rect closeButtonRect;
    public Rect scrollRect;
    public Rect cellBackgroundRect;
    public Rect indexLabelRect;
    public Rect borderRect;
    public Rect nameRect;
    public Rect valueRect;
    public Rect rubinRect;
    
    /// <summary>
    /// These are screen-space copies of the public design rects, filled by OnValidate. The cell
    /// rects are offsets from a cell's top, and drawCell shifts them down for each row.
    /// </summary>
    private Rect mWindowRect;
    private Rect mTopLabelRect;
    private Rect mCloseBtnRect;
    private Rect mScrollRect;
    private Rect mCellBgRect;
    private Rect mIndexLabelRect;
    private Rect mBorderRect;
    private Rect mNameRect;
    private Rect mValueRect;
    private Rect mRubinRect;
    private string mTopText;
    private Vector2 mScrollPosition = Vector2.zero;
    private Rect mScrollSize;

    private List<PlayerData> mPlayerList;

    private Vector2 mPrevInputPosition = Vector2.zero;

    public UITextureParts parts;
    private GUIStyle mWindowStyle;

    public override void Start()
    {
        OnValidate();
    }

    public override void OnValidate()
    {
        mWindowRect = ScreenController.convertRect(windowRect);
        // Centers the window on screen. For example, a converted width of 600 on a 1280 px screen
        // gives x = 640 - 300 = 340.
        mWindowRect.x = Screen.width / 2 - mWindowRect.width / 2;
        mWindowRect.y = Screen.height / 2 - mWindowRect.height / 2;
        mTopLabelRect = ScreenController.convertRect(topLabelRect);
        mTopLabelRect.x = mWindowRect.width / 2 - mTopLabelRect.width / 2;
        mCloseBtnRect = ScreenController.convertRect(closeButtonRect);
        // closeButtonRect.x is read as a distance from the window's right edge. A converted x of
        // 60 puts the button's left edge 60 px in from the right.
        mCloseBtnRect.x = mWindowRect.width - mCloseBtnRect.x;
        mCellBgRect = ScreenController.convertRect(cellBackgroundRect);
        mIndexLabelRect = ScreenController.convertRect(indexLabelRect);
        mBorderRect = ScreenController.convertRect(borderRect);
        mNameRect = ScreenController.convertRect(nameRect);
        mValueRect = ScreenController.convertRect(valueRect);
        mRubinRect = ScreenController.convertRect(rubinRect);
        mScrollRect = ScreenController.convertRect(scrollRect);
        // The x is window-relative, because GUI drawn inside a window uses the window's own
        // coordinates.
        mScrollRect.x = mWindowRect.width/2 - mScrollRect.width/2;
        mScrollPosition = new Vector2(0,0);
        mTopText = LocalizationText.GetText("topRatingLabelText");

        // This keeps a reference to the manager's list, so the cells show its current entries. The
        // content height below is only recalculated when OnValidate runs again.
        mPlayerList = AchivementManager.Instance.playerList;
        // The content area is one cell per player tall and 20 design units narrower than the
        // viewport. For example, 12 players with 80 px cells give 960 px of content to scroll
        // through.
        mScrollSize = new Rect(0, 0, mScrollRect.width - ScreenController.convertWidth(20),
            mPlayerList.Count * mCellBgRect.height);
        // The isPlaying and active checks keep texture generation out of edit mode and off
        // inactive objects.
        if (Application.isPlaying && gameObject.active)
            StartCoroutine("loadTexture");
    }
    public override void loadTexture()
    {
        // GUIStyle is a reference type, so this is the same object as ratingWindowStyle, and the
        // background set here is the one OnGUI's window draws with.
        mWindowStyle = ratingWindowStyle;
        // The background is generated from parts at 1.5 times the unconverted window size. Normal
        // and active share it, so the window looks the same while clicked.
        mWindowStyle.normal.background = UITextureCreator
            .generateTexture(new Rect(windowRect.x, windowRect.y,
                windowRect.width * 1.5f, windowRect.height * 1.5f), parts);
        mWindowStyle.active.background = mWindowStyle.normal.background;
    }

    public override void OnGUI()
    {
        base.OnGUI();
        GUI.skin.window.fontSize = ScreenController.convertFontSize(23);
        // The returned rect is stored back so that any move of the window persists. The title is
        // blank because the heading is drawn as a label in windowAction.
        mWindowRect = GUI.ModalWindow(0,
            mWindowRect, this.windowAction, " ", ratingWindowStyle);
    }

    public override void windowAction(int windowID)
    {
        GUI.Label(mTopLabelRect, mTopText, topLabelStyle);
        // Closing destroys the whole GameObject rather than hiding it.
        if (GUI.Button(mCloseBtnRect, string.Empty, closeButtonStyle))
            Destroy(gameObject);

        // The scroll skin is swapped in only for the scroll view and restored afterwards, so the
        // label and button above keep the previous skin.
        var oldSkin = GUI.skin;
        GUI.skin = scollSkin;
        mScrollPosition = GUI.BeginScrollView(
            mScrollRect, mScrollPosition, mScrollSize);
        int i = 0;
        // The loop position, not PlayerData.Rank, becomes the row index and the printed number.
        foreach( PlayerData data in mPlayerList)
        {
            drawCell(data, i);
            i++;
        }
        GUI.EndScrollView();
        GUI.skin = oldSkin;
    }

    private void drawCell(PlayerData data, int index)
    {
        // Adding rect.y moves each element into its row of the scroll content. For example, index
        // 2 with 80 px cells starts at y = 160 and shows the number 3.
        var rect = mCellBgRect;
        rect.y = index * rect.height;
        GUI.DrawTexture(rect, backgroundCell);
        // The player image is drawn first so that the frame drawn next, in the same rect, lies
        // over it.
        if (data.Image != null)
            GUI.DrawTexture(new Rect(mBorderRect.x,
                mBorderRect.y + rect.y,
                mBorderRect.width,
                mBorderRect.height), data.Image);

        Texture2D texture = null;
        // Ranks 1, 2 and 3 get the gold, silver and cuprum frames. Any other rank, including 0 or
        // a negative value, gets the plain frame.
        int rank = data.Rank;
        if (rank == 1)
            texture = borderGoldTexture;
        else if(rank == 2)
            texture = borderSilverTexture;
        else if(rank == 3)
            texture = borderCuprumTexture;
        else
            texture = borderTexture;
        
        GUI.DrawTexture(new Rect(mBorderRect.x,
            mBorderRect.y + rect.y,
            mBorderRect.width,
            mBorderRect.height), texture);

        GUI.Label(new Rect(
            mIndexLabelRect.x,
            mIndexLabelRect.y + rect.y,
            mIndexLabelRect.width,
            mIndexLabelRect.height), (string.Empty + (index + 1)), labelsStyle);
        
        GUI.Label(new Rect(
            mNameRect.x,
            mNameRect.y + rect.y,
            mNameRect.width,
            mNameRect.height), data.Name, labelsStyle);

        GUI.Label(new Rect(
            mValueRect.x,
            mValueRect.y + rect.y,
            mValueRect.width,
            mValueRect.height), (string.Empty + data.Value), labelsStyle);

        GUI.DrawTexture(new Rect(
            mRubinRect.x,
            mRubinRect.y + rect.y,
            mRubinRect.width,
            mRubinRect.height), rubinTexture);
    }

    void Update()
    {
        // The scroll rect is window-relative, so the window position is added before testing
        // touches in screen space.
        var rect = mScrollRect;
        rect.x = rect.x + mWindowRect.x;
        rect.y = rect.y + mWindowRect.y;
        if (Input.touchCount > 0) 
        {
            Touch touch = Input.touches[0];
            // Only the first touch counts, and only while it moves. Touch y is measured from the
            // screen bottom while GUI rects are measured from the top, hence Screen.height - y. A
            // 15 px drag adds 15 to the vertical scroll offset.
            if (touch.phase == TouchPhase.Moved && rect.Contains(new Vector2(touch.position.x, Screen.height - touch.position.y)))
            {
                mScrollPosition.y = mScrollPosition.y + touch.deltaPosition.y;
            }
        }
    }
}
