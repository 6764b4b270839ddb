/*
 * Drives the screen for unlocking an episode with currency, drawn each frame through
 * immediate-mode GUI. Start converts design-space layout into screen pixels through OnValidate,
 * finds the tagged puzzle board and initializes it for the active episode. OnGUI then draws a
 * ten-segment progress bar of money against unlock cost, a back button, a go button, a start
 * button that is enabled once money covers the cost, and a read-only text area beside the puzzle.
 * Start and back open a confirmation window; confirming start spends the cost and starts the
 * puzzle. The go button opens the episode and swaps this screen for the level chooser.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
[ExecuteInEditMode]
public class ActivationOfTheEpisode : MonoBehaviour
{   
    private GameObject mChooseEpisode;
    private GameObject mChooseLevel;

    public Texture screenBackground;

    /// <summary>
    /// Design-space paddings, converted to pixels into the matching private fields in OnValidate
    /// and applied to the warning text style in OnGUI.
    /// </summary>
    [SerializeField] float warningTextLeftPadding;
    [SerializeField] float warningTextRightPadding;

    private float mWarningTextLeftPadding;
    private float mWarningTextRightPadding;
    public float warningTextPosition;

    public GUIStyle backBtnStyle;
    public GUIStyle startBtnStyle;
    public GUIStyle goBtnStyle;
    public GUIStyle yesWarningBtnStyle;
    public GUIStyle noWarningBtnStyle;
    public GUIStyle warningTextStyle;
    public GUIStyle warningWindowStyle;
    public GUIStyle pazzleTextStyle;

    /// <summary>
    /// The public rects are in design units; OnValidate turns each into the matching private rect
    /// in screen pixels, and only the private copies are drawn.
    /// </summary>
    public Rect backBtnRect = new Rect(0.0f, 0.0f, 80.0f, 80.0f);
    public Rect startBtnRect;
    public Rect goBtnRect;
    public Rect warningWindowRect;
    public Rect yesWarningBtnRect = new Rect(0.0f, 0.0f, 80.0f, 40.0f);
    public Rect noWarningBtnRect = new Rect(0.0f, 0.0f, 80.0f, 40.0f);
    public Rect progressBarRect = new Rect(0.0f, 0.0f, 150.0f, 80.0f);
    public Rect progressBarPartRect = new Rect(0.0f, 0.0f, 40.0f, 40.0f);
    public Texture progressBarNormal;
    public Texture progressBarActive;
    
    private Rect mProgressBarPartRect;
    private Rect mProgressBarRect;
    private Rect mYesWarningBtnRect;
    private Rect mNoWarningBtnRect;
    private Rect mWarningWindowRect;
    private Rect mBackBtnRect;
    private Rect mStartBtnRect;
    private Rect mGoBtnRect;
    private Rect mPuzzleRect;
    /// <summary>
    /// Never set true in this class, so the go button stays disabled unless other code sets
    /// isAvailableGoBtn.
    /// </summary>
    private bool mIsAvailableGoBtn;
    private bool mIsAvailableStartBtn;
    private bool mIsWarningWindow;
    private bool mIsEpisodeActivated;
    private bool mIsBackBtnWarningWindow;
    private string mPazzleText;
    private GameObject mPazzleBoard;
    private float mWarningTextPosition;
    private int currency;
    private int unlockCost;
    private JigsawPuzzle.Board puzzleBoard;
    private List<Font> mSavedFonts = new List<Font>();
    private GameObject mWarningPuzzleWindow;

    public ActivationOfTheEpisode()
    {
        // Default placements in design units; the width and height they read are the ones the
        // field holds at construction time.
        startBtnRect = new Rect((ScreenController.DESIGN_WIDTH / 2) - (startBtnRect.width / 2), (ScreenController.DESIGN_HEIGHT / 2) - (startBtnRect.height), (80.0f), (80.0f));
        goBtnRect = new Rect((ScreenController.DESIGN_WIDTH) - (goBtnRect.width), (ScreenController.DESIGN_HEIGHT) - (goBtnRect.height), (80.0f), (80.0f));
        warningWindowRect = new Rect((ScreenController.DESIGN_WIDTH / 2) - (warningWindowRect.width / 2), (ScreenController.DESIGN_HEIGHT / 2) - (warningWindowRect.height), (100.0f), (100.0f));
    }
        
    public virtual void Start()
    {
        mPazzleText = LocalizationText.GetText("puzzleText1");
        
        // Holds the style fonts as they were at Start; nothing in this class reads the list again.
        mSavedFonts.Add(startBtnStyle.font);
        mSavedFonts.Add(yesWarningBtnStyle.font);
        mSavedFonts.Add(noWarningBtnStyle.font);
        mSavedFonts.Add(warningTextStyle.font);
        mSavedFonts.Add(warningWindowStyle.font);
        mSavedFonts.Add(pazzleTextStyle.font);
        // Layout must be converted before the first OnGUI, because every draw call reads the
        // private pixel rects.
        OnValidate();

        mPazzleBoard = GameObject.FindGameObjectWithTag("JigsawPuzzleBoard");
        if (mPazzleBoard != null)
        {
            // The component is looked up by type name and cast; if there is no tagged board or no
            // such component, puzzleBoard stays null and the puzzle calls below do nothing.
            puzzleBoard = mPazzleBoard.GetComponent("Board") as JigsawPuzzle.Board;
        }
        initPuzzle();
    }

    public virtual void initPuzzle()
    {
        if (puzzleBoard != null)
        {
            puzzleBoard.Initialize(MapManager.sharedInstance.getActiveEpizode());
        }
    }

    public virtual void startPuzzle()
    {
        if (puzzleBoard != null)
        {
            puzzleBoard.StartGame();
        }
    }

    /// <summary>
    /// Besides the call from Start, Unity calls this when inspector values change, so layout edits
    /// show up in edit mode. Several rects treat x and y as offsets from the right or bottom edge.
    /// For example, with a converted go button 80 wide, x 10 and a 1024-pixel screen, x becomes
    /// 1024 - 80 - 10 = 934.
    /// </summary>
    public virtual void OnValidate()
    {
        mWarningTextLeftPadding = ScreenController.convertWidth(warningTextLeftPadding);
        mWarningTextRightPadding = ScreenController.convertWidth(warningTextRightPadding);
        mBackBtnRect = ScreenController.convertRect(backBtnRect);
        mGoBtnRect = ScreenController.convertRect(goBtnRect);
        mGoBtnRect.x = Screen.width - mGoBtnRect.width - mGoBtnRect.x;
        mGoBtnRect.y = Screen.height - mGoBtnRect.height - mGoBtnRect.y;

        mWarningWindowRect = ScreenController.convertRect(warningWindowRect);
        mWarningWindowRect.x = Screen.width / 2 - mWarningWindowRect.width / 2;
        mWarningWindowRect.y = Screen.height / 2 - mWarningWindowRect.height / 2;

        mYesWarningBtnRect = ScreenController.convertRect(yesWarningBtnRect);
        // The yes and no buttons are placed inside the warning window, so their offsets are
        // measured from the window's bottom, and for no also from its right edge, not from the
        // screen.
        mYesWarningBtnRect.y = mWarningWindowRect.height - mYesWarningBtnRect.height - mYesWarningBtnRect.y;

        mNoWarningBtnRect = ScreenController.convertRect(noWarningBtnRect);
        mNoWarningBtnRect.x = mWarningWindowRect.width - mNoWarningBtnRect.width - mNoWarningBtnRect.x;
        mNoWarningBtnRect.y = mWarningWindowRect.height - mNoWarningBtnRect.height - mNoWarningBtnRect.y;

        mProgressBarRect = ScreenController.convertRect(progressBarRect);
        mProgressBarRect.y = Screen.height -  mProgressBarRect.height - mProgressBarRect.y;

        mProgressBarPartRect = ScreenController.convertRect(progressBarPartRect);

        mStartBtnRect = ScreenController.convertRect(startBtnRect);
        // The start button sits to the right of the progress bar, with its own x as an extra gap.
        mStartBtnRect.x = mProgressBarRect.width + mProgressBarRect.x + mStartBtnRect.x;
        mStartBtnRect.y = Screen.height - mStartBtnRect.height - mStartBtnRect.y;
        mWarningTextPosition = ScreenController.convertHeight(warningTextPosition);
    }

    public virtual void OnGUI()
    {
        
        // Font sizes are recomputed every frame from fixed design sizes, so they follow resolution
        // changes without another OnValidate.
        warningTextStyle.fontSize = ScreenController.convertFontSize(40);
        warningTextStyle.padding.left = (int)mWarningTextLeftPadding;
        warningTextStyle.padding.right = (int)mWarningTextRightPadding;
        pazzleTextStyle.fontSize = ScreenController.convertFontSize(23);
        startBtnStyle.fontSize = ScreenController.convertFontSize(38);
        yesWarningBtnStyle.fontSize = ScreenController.convertFontSize(38);
        noWarningBtnStyle.fontSize = ScreenController.convertFontSize(38);
        GUI.skin.window.fontSize = ScreenController.convertFontSize(23);

        // Draw order sets stacking: the background first, so every control after it lies on top.
        GUI.DrawTexture(new Rect(0,0, Screen.width, Screen.height), screenBackground);
        drawProgressBar();
        drawBackBtn();
        drawGoBtn();
        drawStartBtn();
        drawPazzleAndTextArea();

        if (puzzleBoard != null)
        {
            puzzleBoard.OnUpdate();
            // The board rect is read after the text area has been drawn, so the text area uses the
            // previous frame's rect, which is all zeros on the first frame.
            mPuzzleRect = puzzleBoard.getPuzzleBoxRect();
        }
    }

    private void drawBackBtn()
    {
        if (GUI.Button(new Rect(mBackBtnRect), "", backBtnStyle))
        {
            // Once the cost has been paid, leaving needs confirmation through the back-button
            // window; before that the screen closes at once.
            if (isEpisodeActivated)
            {
                isBackBtnWarningWindow = true;
                mWarningPuzzleWindow = LoadingPrefabsUtil.instantiateWarningPuzzleWindow();
            }
            else
            {
                exit();
            }
        }
        
        // Debug builds only: opens the puzzle finish window. The name lookup first stops a second
        // copy from being created while one exists.
        if (Debug.isDebugBuild == true && GUI.Button(new Rect(Screen.width - mStartBtnRect.width, mBackBtnRect.y, mStartBtnRect.width, mStartBtnRect.height), "Collect puzzle"))
        {
            GameObject _widget = GameObject.Find("PazzleFinishWindow");
            if (!_widget)
            {
                _widget = Object.Instantiate(Resources.Load("Core/prefabs/UI/PazzleFinishWindow")) as GameObject;
                _widget.name = "PazzleFinishWindow";
            }
        }
    }

    /// <summary>
    /// The episode chooser is created before this object and the board are destroyed; Destroy takes
    /// effect at the end of the frame, so the calls after it still run.
    /// </summary>
    private void exit()
    {
        chooseEpisode();
        Destroy(gameObject);
        Destroy(mPazzleBoard);
    }

    private void drawStartBtn()
    {
        // Start is available only while money covers the cost and the episode has not been paid
        // for, so after a confirmed payment it stays disabled.
        if (currency >= unlockCost && !isEpisodeActivated)
        {
            isAvailableStartBtn = true;
        }
        else
        {
            isAvailableStartBtn = false;
        }

        // GUI.enabled is left as set here; the text area drawn next sets its own value.
        GUI.enabled = isAvailableStartBtn;
        if (GUI.Button(new Rect(mStartBtnRect), LocalizationText.GetText("startBtn"), startBtnStyle))
        {   
            isWarningWindow = true;
            mWarningPuzzleWindow = LoadingPrefabsUtil.instantiateWarningPuzzleWindow();
        }
    }

    private void drawGoBtn()
    {
        GUI.enabled = isAvailableGoBtn;
        if (GUI.Button(new Rect(mGoBtnRect), "", goBtnStyle))
        {
            unlockEpisode();
        }
    }

    /// <summary>
    /// Order matters here. Both this screen and the board are scheduled for destruction, the level
    /// chooser is opened, and the active episode is marked opened. Then an episode chooser is
    /// created only so it can refresh its state and is destroyed again, which relies on
    /// chooseEpisode having just set mChooseEpisode.
    /// </summary>
    private void unlockEpisode()
    {
        isAvailableGoBtn = false;
        Destroy(gameObject);
        Debug.Log(mPazzleBoard);
        Destroy(mPazzleBoard);
        chooseLevel();
        int currentEpisode = MapManager.sharedInstance.getActiveEpizode();
        MapManager.sharedInstance.setStateForEpizode(currentEpisode, EpizodeState.OPENED);
        chooseEpisode();
        (mChooseEpisode.GetComponent(typeof(ChooseEpisode)) as ChooseEpisode).refreshState();
        Destroy(mChooseEpisode);
    }

    public virtual void drawWarningWnd()
    {
        GUI.enabled = true;
        // Window id 0 is also used by the back-button window; whichever is drawn stores its
        // possibly moved rect back into the shared mWarningWindowRect.
        mWarningWindowRect = GUI.ModalWindow(0, mWarningWindowRect, warningWindowHandler, " ", warningWindowStyle);
    }

    private void warningWindowHandler(int windowID)
    {
        GUILayout.BeginArea(new Rect(0, 0, mWarningWindowRect.width, mWarningWindowRect.height));
        GUILayout.Space(mWarningTextPosition);
        GUILayout.Label(LocalizationText.GetText("currencyIrreversiblyNowMsg"), warningTextStyle);
        GUILayout.BeginHorizontal();
        GUI.enabled = true;

        // Confirming spends the unlock cost, read again from MapManager and passed to
        // increaseMoney as a negative amount. It also marks the episode activated, closes the
        // warning prefab and starts the puzzle.
        if (GUI.Button(mYesWarningBtnRect, LocalizationText.GetText("yesBtn"), yesWarningBtnStyle))
        {   
            isWarningWindow = false;
            isAvailableStartBtn = false;
            isEpisodeActivated = true;
            StatisticManager.sharedInstance.increaseMoney(-MapManager.sharedInstance.getUnlockCostInGold());
            Destroy(mWarningPuzzleWindow);
            startPuzzle();
        }
        
        // Declining only closes the prompt; no currency changes and the start button stays
        // available.
        if (GUI.Button(mNoWarningBtnRect, LocalizationText.GetText("noBtn"), noWarningBtnStyle))
        {   
            isWarningWindow = false;
            isEpisodeActivated = false;
            Destroy(mWarningPuzzleWindow);
        }

        GUILayout.EndHorizontal();
        GUILayout.EndArea();
    }

    public virtual void drawBackBtnWarningWnd()
    {
        GUI.enabled = true;
        mWarningWindowRect = GUI.ModalWindow(0, mWarningWindowRect, backBtnWindowHandler, " ", warningWindowStyle);
    }

    private void backBtnWindowHandler(int windowID)
    {
        GUILayout.BeginArea(new Rect(0, 0, mWarningWindowRect.width, mWarningWindowRect.height));
        GUILayout.Space(mWarningTextPosition);
        GUILayout.Label(LocalizationText.GetText("currencyNotRefundedMsg"), warningTextStyle);
        GUI.enabled = true;

        // Confirming leaves the screen with the already paid currency not returned; exit destroys
        // this object and the board.
        if (GUI.Button(mYesWarningBtnRect, LocalizationText.GetText("yesBtn"), yesWarningBtnStyle))
        {
            isBackBtnWarningWindow = false;
            exit();
            Destroy(mPazzleBoard);
            Destroy(mWarningPuzzleWindow);
        }
        
        if (GUI.Button(mNoWarningBtnRect, LocalizationText.GetText("noBtn"), noWarningBtnStyle))
        {
            isBackBtnWarningWindow = false;
            Destroy(mWarningPuzzleWindow);
        }

        GUILayout.EndArea();
    }

    private void drawPazzleAndTextArea()
    {
        // With GUI disabled the text area acts as a read-only label. It sits just right of the
        // puzzle box, 300 pixels wide and as tall as the box, showing at most 200 characters.
        GUI.enabled = false;
        GUI.TextArea(new Rect(mPuzzleRect.width + mPuzzleRect.x, mPuzzleRect.y, 300, mPuzzleRect.height), mPazzleText, 200, pazzleTextStyle);
    }

    private void drawProgressBar()
    {
        // Cost and money are cached here each frame, and drawStartBtn compares the cached values.
        unlockCost = MapManager.sharedInstance.getUnlockCostInGold();
        currency = StatisticManager.sharedInstance.getMoney();
        float currentProgressValuePr = (float)currency / unlockCost;
        // The number of lit segments out of ten, rounded up. For example, 35 money against a cost
        // of 100 gives 0.35 × 10 = 3.5, so four segments are active; money at or above the cost
        // lights all ten.
        int currentProgressValue = (int)Mathf.Ceil(currentProgressValuePr * 10);

        GUILayout.BeginArea(mProgressBarRect);
        for (int i = 0; i < 10; i++)
        {
            Texture progressPartTexture = null;
            if (i < currentProgressValue)
            {
                progressPartTexture = progressBarActive;
            }
            else
            {
                progressPartTexture = progressBarNormal;
            }

            // Each segment is a column of two equal cells. Coordinates are relative to the
            // progress bar area opened by BeginArea.
            for (int j = 0; j < 2; j++)
            {
                GUI.DrawTexture(new Rect(mProgressBarPartRect.width * i + 0.1f, mProgressBarPartRect.height * j + 0.1f, mProgressBarPartRect.width, mProgressBarPartRect.height), progressPartTexture);
            }
        }
        GUILayout.EndArea();
    }

    public virtual bool isAvailableGoBtn
    {
        get
        {
            return mIsAvailableGoBtn;
        }
        set
        {
            mIsAvailableGoBtn = value;
        }
    }

    public virtual bool isAvailableStartBtn
    {
        get
        {
             return mIsAvailableStartBtn;
        }
        set
        {
            mIsAvailableStartBtn = value;
        }
    }

    public virtual bool isWarningWindow
    {
        get
        {
            return mIsWarningWindow;
        }
        set
        {
            mIsWarningWindow = value;
        }
    }

    public virtual bool isBackBtnWarningWindow
    {
        get
        {
            return mIsBackBtnWarningWindow;
        }
        set
        {
            mIsBackBtnWarningWindow = value;
        }
    }

    /// <summary>
    /// Set true only by confirming in the warning window and false by declining it; it decides
    /// whether the back button asks first and whether start can be pressed.
    /// </summary>
    public virtual bool isEpisodeActivated
    {
        get
        {
            return mIsEpisodeActivated;
        }
        set
        {
            mIsEpisodeActivated = value;
        }
    }

    public virtual string pazzleText
    {
        get
        {
            return mPazzleText;
        }
        set
        {
            mPazzleText = value;
        }
    }

    private void chooseEpisode()
    {
        mChooseEpisode = LoadingPrefabsUtil.instantiateChooseEpisodePrefab();
    }

    public virtual void chooseLevel()
    {
        mChooseLevel = LoadingPrefabsUtil.instantiateChooseLevelPrefab();
    }
}
