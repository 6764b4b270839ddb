/*
 * Produces a translation matrix that eases a GUI element toward a screen edge or the origin each
 * frame, chosen by the transition type, and publishes it in the public matrix field for other code
 * to apply.
 */
using UnityEngine;

[System.Serializable]
public class GUIAnimator : MonoBehaviour {

	[System.NonSerialized]
	public const uint TIME_MULTIPLY = 10;

	[System.Serializable]
	public enum TransitionType{ FROM_LEFT, FROM_TOP, FROM_RIGHT, FROM_BOTTOM, TO_LEFT, TO_TOP, TO_RIGHT, TO_BOTTOM, NONE };
	public Matrix4x4 matrix;

	private Matrix4x4 mTRSMatrix;
	private Vector3 mPosition;
	private TransitionType mTransitionType= TransitionType.NONE;

	// Use this for initialization
	public virtual void Start() {
		// Starting from identity makes the copied matrix a no-op until a transition moves the
		// position.
		mTRSMatrix = Matrix4x4.identity;
		mPosition = Vector3.zero;
	}
	
	// Update is called once per frame
	public virtual void Update() {
		switch (mTransitionType) {
			case TransitionType.FROM_LEFT:
			case TransitionType.TO_RIGHT:
				// SmoothStep is reapplied from the current position each frame, giving an easing
				// approach: with width 1000, x 0 and t = 0.016 * 10 = 0.16, x becomes 1000 * (3 *
				// 0.0256 - 2 * 0.004096) ≈ 68.6.
				mPosition.x = Mathf.SmoothStep(mPosition.x, Screen.width, Time.deltaTime * TIME_MULTIPLY);
				mTRSMatrix.SetTRS(mPosition, Quaternion.identity, Vector3.one);
				break;
			case TransitionType.FROM_TOP:
			case TransitionType.TO_BOTTOM:
				mPosition.y = Mathf.SmoothStep(mPosition.y, Screen.height, Time.deltaTime * TIME_MULTIPLY);
				mTRSMatrix.SetTRS(mPosition, Quaternion.identity, Vector3.one);
				break;
			case TransitionType.FROM_RIGHT:
			case TransitionType.TO_LEFT:
				mPosition.x = Mathf.SmoothStep(mPosition.x, 0, Time.deltaTime * TIME_MULTIPLY);
				mTRSMatrix.SetTRS(mPosition, Quaternion.identity, Vector3.one);
				break;
			case TransitionType.FROM_BOTTOM:
			case TransitionType.TO_TOP:
				mPosition.y = Mathf.SmoothStep(mPosition.y, 0, Time.deltaTime * TIME_MULTIPLY);
				mTRSMatrix.SetTRS(mPosition, Quaternion.identity, Vector3.one);
				break;
			default:
				break;
		}
		// Copied every frame, so with NONE the matrix keeps its last value.
		matrix = mTRSMatrix;
	}
}
