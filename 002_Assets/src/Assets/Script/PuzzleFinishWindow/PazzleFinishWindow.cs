/*
 * Shows a modal congratulation window after a puzzle is finished, with a confirm button and a
 * Facebook share button. Start and OnValidate convert the design rects to screen pixels, centering
 * the window and placing the buttons relative to it. OnGUI then draws the window every frame.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class PazzleFinishWindow : ModalBehavior {
    public Rect congratulationWindowRect;
    public Rect congratulationBtnRect;
    public Rect facebookBtnRect;

    private Rect mCongratulationBtnRect;
    private Rect mCongratulationWindowRect;
    private Rect mFacebookBtnRect;

    public GUIStyle congratulationWindowStyle;
    public GUIStyle congratulationBtnStyle;
    public GUIStyle congratulationTextStyle;
    public GUIStyle facebookBtnStyle;

    public float warningTextPosition;
    private float mWarningTextPosition;

    public PazzleFinishWindow() {
        congratulationWindowRect = new Rect(ScreenController.DESIGN_WIDTH/2-congratulationWindowRect.width/2, ScreenController.DESIGN_HEIGHT/2-congratulationWindowRect.height, 100, 100);
        congratulationBtnRect = new Rect(0, 0, 80, 40);
        facebookBtnRect = new Rect(0, 0, 80, 40);
    }

    public override void Start() {
        OnValidate();
    }

    public override void OnGUI() {
        base.OnGUI();
    
        // Reapplies the font size every frame through ScreenController.convertFontSize.
        congratulationTextStyle.fontSize = ScreenController.convertFontSize(60);

        mCongratulationWindowRect = GUI.ModalWindow(0, mCongratulationWindowRect, congratulationWindowHandler, " ", congratulationWindowStyle);
    }

    void congratulationWindowHandler(int windowID) {
        GUILayout.BeginArea(new Rect(0, 0, mCongratulationWindowRect.width, mCongratulationWindowRect.height));
        GUILayout.Space(mWarningTextPosition);
        GUILayout.Label(LocalizationText.GetText("congratulationWindowMsg"), congratulationTextStyle);
        GUI.enabled = true;
        GUILayout.BeginVertical();

        // The confirm button sits at the window's top-right corner. Clicking it destroys this
        // window and tells the scene's ActivationOfTheEpisode that the go button is available,
        // along with new puzzle text. That component has to exist in the scene, since its result
        // is used without a check.
        if (GUI.Button(mCongratulationBtnRect, string.Empty, congratulationBtnStyle)) {
            Destroy(gameObject);
            enabled = false;

            ActivationOfTheEpisode activationOfEpisode = (ActivationOfTheEpisode)FindObjectOfType(typeof(ActivationOfTheEpisode));
            activationOfEpisode.isAvailableGoBtn = true;
            activationOfEpisode.pazzleText = LocalizationText.GetText("puzzleText2");
        }

        // Shares the active episode's picture. If the player is not logged in, it logs in with the
        // post; otherwise it posts straight to the feed.
        if (GUI.Button(mFacebookBtnRect, " ", facebookBtnStyle)) {
            string url = MapManager.sharedInstance.getPictureURLForEpisode(MapManager.sharedInstance.getActiveEpizode());
            if (!FacebookManager.sharedInstance.fbIsLogged)
                FacebookManager.sharedInstance.fbLoginWithPicture(LocalizationText.GetText("unlockPostToFacebook"), url);
            else
                FacebookManager.sharedInstance.postToFeed(LocalizationText.GetText("unlockPostToFacebook"), url);
        }

        GUILayout.EndVertical();
        GUILayout.EndArea();
    }

    /// <summary>
    /// Centers the window on screen and puts the confirm button in its top-right corner. The
    /// Facebook button is centered horizontally, and its converted y is used as the gap above the
    /// window bottom.
    /// </summary>
    public override void OnValidate() {
        mCongratulationWindowRect = ScreenController.convertRect(congratulationWindowRect);
        mCongratulationWindowRect.x = Screen.width / 2 - mCongratulationWindowRect.width / 2;
        mCongratulationWindowRect.y = Screen.height / 2 - mCongratulationWindowRect.height / 2;
        mCongratulationBtnRect = ScreenController.convertRect(congratulationBtnRect);
        mCongratulationBtnRect.x = mCongratulationWindowRect.width - mCongratulationBtnRect.width;
        mCongratulationBtnRect.y = 0;
        mFacebookBtnRect = ScreenController.convertRect(facebookBtnRect);
        mFacebookBtnRect.x = mCongratulationWindowRect.width / 2 - mFacebookBtnRect.width / 2;
        mFacebookBtnRect.y = mCongratulationWindowRect.height - mFacebookBtnRect.height - mFacebookBtnRect.y;
        mWarningTextPosition = ScreenController.convertHeight(warningTextPosition);
    }
}
