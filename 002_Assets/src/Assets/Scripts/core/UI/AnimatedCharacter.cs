/*
 * Slides a character image horizontally into view over one second of real time, from the left edge
 * or from the right edge. When the slide completes, it tells the parent object through
 * finishCharacterMoving.
 */
using UnityEngine;

[System.Serializable]
public class AnimatedCharacter : MonoBehaviour
{
	public GameObject parent;
	public Rect characterRect;
	public Texture2D characterTexture;
	public Sprite characterSprite;
	public bool isFromLeftDisplay;
	public string currentName;
	private Rect mCharacterRect;
	private bool mIsFinished;
	private bool mIsFromHide;
	private float mTime;
	private float mStartX;
	private float mPrevVal;


	public virtual void Start()
	{
		mCharacterRect = ScreenController.convertRect(characterRect);
		if(isFromLeftDisplay)
			mStartX = mCharacterRect.x;
		else
			mStartX = Screen.width;
		mIsFromHide = false;
	}

	public virtual void OnGUI()
	{
		GUI.depth = 0;
		float val = 0;
		var _isFinish = false;

		if(!mIsFinished)
			mTime += Time.realtimeSinceStartup - mPrevVal;
		mPrevVal = Time.realtimeSinceStartup;
		// Lerp clamps at 1, so the remaining offset shrinks from the full width to zero over one
		// second; with width 200 and 0.5 s elapsed it is 100.
		val = Mathf.Lerp(1, 0, mTime) * mCharacterRect.width;

		if(val < 0.1f)
			_isFinish = true;
		if(isFromLeftDisplay && !mIsFinished)
			mCharacterRect.x = -1 * val + mStartX;
		else if(!mIsFinished)
			mCharacterRect.x = (mStartX - mCharacterRect.width) + val;

		// The parent is told only when the finished state changes, not every frame.
		if(_isFinish != mIsFinished)
		{
			mIsFinished = _isFinish;
			parent.SendMessage("finishCharacterMoving", SendMessageOptions.DontRequireReceiver);
		}

		if(characterSprite != null)
			GUIUtil.drawSprite(mCharacterRect, characterSprite);
		else
			GUI.DrawTexture(mCharacterRect, characterSprite == null ? characterTexture : null);
	}

	public virtual void startAnimation()
	{
		mPrevVal = Time.realtimeSinceStartup;
		mTime = 0;
		mIsFinished = false;
		if(!isFromLeftDisplay)
			mCharacterRect.x = Screen.width - mCharacterRect.width;
		else
			mCharacterRect.x = -1 * mCharacterRect.width;
	}

	public virtual void hideImage()
	{
		if(isFromLeftDisplay)
			mCharacterRect.x = 0 - mCharacterRect.width;
		else
			mCharacterRect.x = Screen.width + mCharacterRect.width;
		mIsFromHide = true;
		mIsFinished = true;
	}
}
