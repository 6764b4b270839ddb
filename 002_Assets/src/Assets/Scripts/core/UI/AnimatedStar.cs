/*
 * Animates a star image around a fixed target rect: it fades in while shrinking from twice size
 * down to full size, or fades out while growing. The parent is told when the animation ends. init
 * must run first to build the start rect and load the image, then fadeIn or fadeOut starts an
 * animation. After that each drawElements call advances it by the real time since the previous
 * call.
 */
using UnityEngine;

[System.Serializable]
public class AnimatedStar : MonoBehaviour
{
	public Rect finishRect;
	public Texture2D texture;
	public GameObject parent;
	public bool scaleEnabled = true;
	public string pathToTexture = string.Empty;
	public Sprite sprite;
	private Rect mStartRect;
	private Rect mFinishRect;
	private Rect mCurrentRect;
	private float mTime;
	private float mPrevVal;
	private float mCurrentScale = 2f;
	private float mCurrentAlpha = 1f;
	private bool mIsFadeIn;
	private bool mIsFinished = true;

	public virtual void init()
	{
		mCurrentScale = scaleEnabled == false ? 1 : 2;
		// Without scaling, finishRect is used as given in screen pixels; with scaling it is
		// converted from design units.
		mFinishRect = scaleEnabled == false ? finishRect : ScreenController.convertRect(finishRect);

		mStartRect.width = mFinishRect.width * mCurrentScale;
		mStartRect.height = mFinishRect.height * mCurrentScale;

		// The start rect keeps the same centre as the finish rect, so the star grows or shrinks
		// around a fixed point.
		mStartRect.x = mFinishRect.x + mFinishRect.width / 2 - mStartRect.width / 2;
		mStartRect.y = mFinishRect.y + mFinishRect.height / 2 - mStartRect.height / 2;
		
		// A prefab at the path supplies its sprite when it loads; otherwise a texture is loaded
		// from the path, or from a default star path when the path is empty.
		Object prefabStarImage =  Resources.Load(pathToTexture);
		if(prefabStarImage) 
		{
			GameObject starImage = Object.Instantiate(prefabStarImage) as GameObject;
			if(starImage)
			{
				Debug.Log(pathToTexture);
				sprite = starImage.GetComponent<SpriteRenderer>().sprite;
				Destroy(starImage);
			}
		}
				
		if(sprite == null)
			texture = Resources.Load(pathToTexture.Length > 0 ? pathToTexture : "Core/UI/FinishWindow_mode_1/star_v01") as Texture2D;
	}

	public virtual void drawElements()
	{
		if(!mIsFinished)
			mTime += (Time.realtimeSinceStartup - mPrevVal) * 2f;

		float val = mIsFadeIn == false ? Mathf.Lerp(1, 0, mTime) : Mathf.Lerp(0, 1, mTime);
		// Scale runs opposite to alpha. For example, a fade-in at mTime 0.25 gives val 0.25, so
		// the scale is 1.75 and the alpha is 0.25.
		mCurrentScale = 1 - val + 1;
		float newAlpha = val;

		Color fadeColor = GUI.color;
		fadeColor.a = newAlpha;
		GUI.color = fadeColor;

		if(!mIsFinished && scaleEnabled)
		{
			mCurrentRect.width = mFinishRect.width * mCurrentScale;
			mCurrentRect.height = mFinishRect.height * mCurrentScale;
			mCurrentRect.x = mFinishRect.x + mFinishRect.width / 2 - mCurrentRect.width / 2;
			mCurrentRect.y = mFinishRect.y + mFinishRect.height / 2 - mCurrentRect.height / 2;
		}
		else if(scaleEnabled)
			mCurrentRect = mFinishRect;

		if(sprite)
			GUIUtil.drawSprite(mCurrentRect, sprite);
		else if(texture)
			GUI.DrawTexture(mCurrentRect, texture);
		// The ends are caught with a small tolerance, and mIsFinished makes sure the parent is
		// notified once per animation.
		if((mIsFadeIn && val >= 0.98f) || (!mIsFadeIn && val <= 0.02f))
		{
			if(!mIsFinished)
			{
				mIsFinished = true;
				if(parent)
					parent.BroadcastMessage("imageAnimationFinished", SendMessageOptions.DontRequireReceiver);
			}
		}
		mPrevVal = Time.realtimeSinceStartup;

		// The alpha is reset to 1 so GUI drawn later is not left translucent.
		Color restoredColor = GUI.color;
		restoredColor.a = 1f;
		GUI.color = restoredColor;
	}

	public virtual void fadeIn()
	{
		mIsFadeIn = true;
		mIsFinished = false;
		mCurrentScale = 2f;
		mCurrentAlpha = 0f;
		mPrevVal = Time.realtimeSinceStartup;
		mTime = 0;
		mCurrentRect = mStartRect;
	}

	public virtual void fadeOut()
	{
		mIsFadeIn = false;
		mIsFinished = false;
		mCurrentScale = 1f;
		mCurrentAlpha = 1f;
		mPrevVal = Time.realtimeSinceStartup;
		mTime = 0;
		mCurrentRect = mStartRect;
	}

	public virtual void imageAnimationFinished()
	{
		// A scaling star is removed after either animation, while a non-scaling star is removed
		// only after fading out.
		if(this.scaleEnabled)
			Destroy(this.gameObject);
		else if(!mIsFadeIn)
			Destroy(this.gameObject);
	}
}
