/*
 * Animates a tutorial pointer described by message, which must be set before Start runs. In GUI
 * mode, it draws the texture at the scaled GUIPosition and bobs it vertically. In world mode, it
 * moves the GameObject along worldPositionList and loops; with a single point, it bobs around that
 * point instead.
 */
using UnityEngine;

public class TutorialArrow : MonoBehaviour {

    private const float GUI_WIDTH_KOEF = 5;
    private const float GUI_HEIGHT_KOEF = 20;
    private const float WIDTH_KOEF = 5;
    private const float HEIGHT_KOEF = 1;

    public TutorialMessage message;
    public Rect textureRect;
    public Texture2D texture;

    private float mStartY;
    private Rect mTextureRect;
    private int mCurrentStep;
    private float mTime;

    private float mStartX;
    private float mPrevVal;

    public void Start() {
        if (message.isGUIEffect) {
            float widthScale = Screen.width * 1f / ScreenController.DESIGN_WIDTH;
            float heightScale = Screen.height * 1f / ScreenController.DESIGN_HEIGHT;
            float scale = Mathf.Min(widthScale, heightScale);

            // Only the position and the texture size are scaled by the screen fit factor.
            mTextureRect = new Rect(message.GUIPosition.x, message.GUIPosition.y, textureRect.width, textureRect.height);
            mTextureRect.x *= scale;
            mTextureRect.y *= scale;
            mTextureRect.width *= scale;
            mTextureRect.height *= scale;
        } else {
            // World mode starts at the first point, and mStartY anchors the bobbing used for
            // single-point lists.
            gameObject.transform.position = message.worldPositionList[mCurrentStep];
            mStartY = gameObject.transform.position.y;
            mTime = Time.realtimeSinceStartup;
            mPrevVal = Time.realtimeSinceStartup;
        }
    }

    public void Update() {
        // Frame time taken from the real clock, so the movement ignores Time.timeScale.
        mTime = Time.realtimeSinceStartup - mPrevVal;
        mPrevVal = Time.realtimeSinceStartup; 
        if (!message.isGUIEffect) {
            if (message.worldPositionList.Length > mCurrentStep + 1) {
                // The arrow moves at 4 world units per real second, and the step advances when
                // this frame reaches the next point. After the last point, the step becomes -1 and
                // the arrow jumps to point 0. The next frame then targets point 0 at distance
                // zero, so step 0 resumes. With two points: move to 1, jump to 0, repeat.
                float difference = 4 * mTime;
                bool isClose = (gameObject.transform.position - message.worldPositionList[mCurrentStep+1]).magnitude <= difference;
                gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, message.worldPositionList[mCurrentStep+1], difference);
                if (isClose) {
                    mCurrentStep++;
                }
                if (mCurrentStep >= message.worldPositionList.Length-1) {
                    mCurrentStep = -1;
                    gameObject.transform.position = message.worldPositionList[0];
                }
            }
        }
    }

    public void OnGUI() {
        if (message.isGUIEffect) {
            GUI.depth = 0;
            if (texture) {
                Rect aRect = mTextureRect;
                // Bobs by up to 20 pixels along a sine of real time.
                aRect.y += Mathf.Sin(5.0f*Time.realtimeSinceStartup) * GUI_HEIGHT_KOEF;
                GUI.DrawTexture(aRect, texture);
            }
        } else {
            // Lists with several points are moved by Update. A single point bobs by up to 1 unit
            // around mStartY.
            if (message.worldPositionList.Length <= 1) {
               Vector3 aPosition = gameObject.transform.position;
                aPosition.y = mStartY + Mathf.Sin(5.0f*Time.realtimeSinceStartup)*HEIGHT_KOEF;
                gameObject.transform.position = aPosition;
            }
        }
    }
}
