/*
 * Draws the second game-mode entry as a grayed, rotated label on top of the main menu, with its
 * screen rect recomputed at start and whenever inspector values change.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;
using Math = System.Math;
using Enumerable = System.Linq.Enumerable;

[Serializable]
[ExecuteInEditMode]
public class MainMenuGM2Button:MonoBehaviour {
    public Rect buttonRect;
    public GUIStyle gameModeTwoBtnStyle;
    public float angleGameModeTwoBtn = 0.0f;
    public Vector2 modeTwoTextOffset = new Vector2(100, 70);
    public Texture2D alphaTexture;
    public Rect alphaTextureRect;
    private Vector2 mPivotPoint;
    private Rect mButtonRect;
    private Rect mAlphaTextureRect;
    private bool mDrawBG;
    private MainMenu mMainMenu;
    /// <summary>
    /// Looks up the MainMenu component on the same object.
    /// </summary>
    public void Awake() {
        this.mMainMenu = (MainMenu)this.GetComponent(typeof(MainMenu));
    }

    public void Start() {
        this.OnValidate();
    }

    public void OnValidate() {
        this.calculateButtonRect(); //To redraw and recalculate buttonRect in the editor window
        // The font size and text offset are rescaled from reference values each time the layout is
        // recalculated.
        this.gameModeTwoBtnStyle.fontSize = ScreenController.convertFontSize(30);
        this.gameModeTwoBtnStyle.contentOffset = ScreenController.convertVector(modeTwoTextOffset);
    }

    public void OnGUI() {
        // Depth 1 draws above the main menu, which uses depth 2.
        GUI.depth = 1;
        Color oldColor = GUI.color;
        GUI.color = Color.gray;
        // Rotates around the label's top-right corner; GUI.color is restored afterwards so later
        // GUI is not tinted.
        GUIUtility.RotateAroundPivot(
            angleGameModeTwoBtn,
            new Vector2(this.mButtonRect.xMax, this.mButtonRect.yMin)
        );
        GUI.Label(mButtonRect, LocalizationText.GetText("gameModeTwoBtn"), this.gameModeTwoBtnStyle);
        GUI.color = oldColor;
    }

    private void calculateButtonRect() {
        mButtonRect = ScreenController.convertRect(buttonRect);
        // x counts from the right edge: a converted x of 200 on a 1024-wide screen puts the rect
        // at 824.
        mButtonRect.x = Screen.width - mButtonRect.x;
        mAlphaTextureRect = ScreenController.convertRect(alphaTextureRect);
        mAlphaTextureRect.x = Screen.width - mAlphaTextureRect.x;
    }
}
