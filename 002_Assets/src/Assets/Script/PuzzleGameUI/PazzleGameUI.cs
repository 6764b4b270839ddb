/*
 * Draws the puzzle game's overlay: the close and buy buttons always, plus a read button and reward
 * labels once finishGame has been called. Rects are converted from design to screen pixels on
 * Start and OnValidate.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class PazzleGameUI : BaseInformationWindow {
    public Rect buttonBuyRect;
    public GUIStyle buttonBuyStyle;

    public Rect rewardLabelRect;
    public Rect textLabelRect;
    public GUIStyle labelStyle;
    public Rect readButtonRect;
    public GUIStyle readButtonStyle;

    public Rect closeButtonRect;
    public GUIStyle closeButtonStyle;

    private Rect mButtonBuyRect;
    private Rect mRewardLabelRect;
    private Rect mTextLabelRect;
    private Rect mReadButtonRect;

    private Rect mCloseButtonRect;

    /// <summary>
    /// Set only by finishGame; no path here sets it back to false.
    /// </summary>
    private bool mGameFinished = false;
    
    public override void Start() {
        OnValidate();
    }

    public override void OnValidate() {
        mButtonBuyRect = ScreenController.convertRect(buttonBuyRect);
        mRewardLabelRect = ScreenController.convertRect(rewardLabelRect);
        mTextLabelRect = ScreenController.convertRect(textLabelRect);
        mReadButtonRect = ScreenController.convertRect(readButtonRect);
        mCloseButtonRect = ScreenController.convertRect(closeButtonRect);
    }

    public override void OnGUI() {
        base.OnGUI();
        
        // Depth 2 places this GUI behind OnGUI code that uses a lower depth.
        GUI.depth = 2;

        // Changes the shared skin's window font size, which also affects other windows drawn with
        // GUI.skin.
        GUI.skin.window.fontSize = ScreenController.convertFontSize(23);

        if (GUI.Button(mCloseButtonRect, string.Empty, closeButtonStyle)) {
        }

        if (GUI.Button(mButtonBuyRect, "Buy", buttonBuyStyle)) {
        }

        if (mGameFinished) {
            if (GUI.Button(mReadButtonRect, "Read", readButtonStyle)) {
            }

            GUI.Label(mRewardLabelRect, "REWARD:", labelStyle);
            GUI.Label(mTextLabelRect, "Вы открыли в журнале новую запись", labelStyle);
        }
    }

    public override void finishGame() {
        mGameFinished = true;
    }
}
