/*
 * Holds layout, font size and color for a text element and steps through a texture list from index
 * 2 down to 0. restartAnimation resets the index and fires the animator's start trigger.
 */
using UnityEngine;

[System.Serializable]
public class AnimatedTextParameters : MonoBehaviour
{
	public Rect rect;
	public float fontSize;
	public Color color;
	public Texture2D[] textureList;
	private int mTextureIndex = 2;

	public virtual void changeTexture()
	{
		mTextureIndex--;
		if(mTextureIndex < 0)
			mTextureIndex = 0;
	}

	public virtual Texture2D texture
	{
		get
		{
			// textureList needs at least three entries, since the index starts at 2.
			return textureList[mTextureIndex];
		}
	}

	public virtual void restartAnimation()
	{
		mTextureIndex = 2;
		gameObject.GetComponent<Animator>().SetTrigger("start");
	}
}
