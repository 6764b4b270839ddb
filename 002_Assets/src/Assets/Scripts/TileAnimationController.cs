using UnityEngine;

/// <summary>
/// Плавное появление и исчезание метки шага на клетке (альфа цвета материала);
/// исчезнувшая метка удаляется
/// </summary>
[System.Serializable]
public class TileAnimationController : MonoBehaviour {

	private const float FADE_SPEED = 4f; // альфа в секунду

	private float mFinishAlpha;
	private bool mAnimated;
	private bool mIsFadeOut;

	public virtual float finishAlpha {
		set { mFinishAlpha = value; }
	}

	public virtual bool animated {
		set { mAnimated = value; }
	}

	public virtual void fadeOut() {
		mFinishAlpha = 0f;
		mAnimated = true;
		mIsFadeOut = true;
	}

	public virtual void Update() {
		Color color = renderer.material.color;
		if (mAnimated) {
			color.a = Mathf.MoveTowards(color.a, mFinishAlpha, FADE_SPEED * Time.deltaTime);
			renderer.material.color = color;
		}
		if (!mAnimated || color.a == mFinishAlpha) {
			enabled = false;
			if (mIsFadeOut)
				Destroy(gameObject);
		}
	}
}
