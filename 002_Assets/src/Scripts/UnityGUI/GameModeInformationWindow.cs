/*
 * Modal information window that shows a localized game-mode message as read-only text and a go
 * button that loads another scene. Start runs OnValidate to scale the design rects and font sizes,
 * then OnGUI draws the window through windowAction each frame, in edit mode as well as in play.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class GameModeInformationWindow : BaseInformationWindow {
	public GUIStyle windowStyle;
	public GUIStyle goBtnStyle;
	public GUIStyle textStyle;

	public Rect windowRect;
	public Rect goBtnRect;
	public int textPosY;

	private Rect mWindowRect;
	private Rect mGoBtnRect;
	private string mText;
	private int mTextPosY;

	public GameModeInformationWindow() {
		windowRect = new Rect(ScreenController.DESIGN_WIDTH / 2 - windowRect.width / 2, ScreenController.DESIGN_HEIGHT / 2 - windowRect.height / 2, 300, 250);
		// Since windowRect is already 300 wide, x = 150 - 30 = 120 centres the 60-wide button
		// horizontally.
		goBtnRect = new Rect(windowRect.width/2 - 30, windowRect.height - goBtnRect.height, 60, 30);
	}

	public override void Start() {
		OnValidate();
	}

	public override void OnValidate() {
		mWindowRect = convertWindowRect(windowRect);
		mGoBtnRect = convertButtonRect(goBtnRect, mWindowRect);
		mTextPosY = (int)ScreenController.convertHeight(textPosY);

		goBtnStyle.fontSize = ScreenController.convertFontSize(54);
		textStyle.fontSize = ScreenController.convertFontSize(30);
	}

	public override void windowAction(int windowID) {
		GUILayout.BeginArea(new Rect(0, 0, mWindowRect.width, mWindowRect.height));
		GUILayout.BeginVertical();

		// Disabling GUI makes the text area display-only; its text is capped at 200 characters.
		GUI.enabled = false;
		GUILayout.Space(mTextPosY);
		GUILayout.TextArea(LocalizationText.GetText("gameMode2BtnMsg"), 200, textStyle,GUILayout.Width(mWindowRect.width));
		GUI.enabled = true;

		drawGoBtn();

		GUILayout.EndVertical();
		GUILayout.EndArea();
	}

	public override void OnGUI() {
		base.OnGUI();

		GUI.skin.window.fontSize = ScreenController.convertFontSize(23);
		mWindowRect = GUI.ModalWindow(0, mWindowRect, windowAction, " ", windowStyle);
	}

	private void drawGoBtn() {
		// An absolute GUI.Button inside the layout area, so it is placed by mGoBtnRect rather than
		// flowing after the text.
		if (GUI.Button(mGoBtnRect, LocalizationText.GetText("gameModeInformationGoBtn"), goBtnStyle)) {
			LoaderUtil.loadScene("BetaScene4");
		}
	}
}
