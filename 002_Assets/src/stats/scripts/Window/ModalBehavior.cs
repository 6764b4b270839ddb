/*
 * Empty virtual hooks that each window subclass overrides as needed; unless overridden, a window
 * only sets GUI.depth to 0 when drawing, and drawStar and both validation checks answer false.
 */
using System.Collections;
using UnityEngine;

// База модальных окон (банки, проигрыш, пауза, финиш, ...): общие точки, которые окна переопределяют.
[System.Serializable]
public class ModalBehavior : MonoBehaviour
{
	public virtual void Start () {}

	public virtual void OnValidate () {}

	public virtual void Update () {}

	// модальное окно рисуется поверх остального GUI
	public virtual void OnGUI ()
	{
		GUI.depth = 0;
	}

	public virtual void OnDestroy () {}

	public virtual void windowAction (int windowID) {}

	public virtual void drawCell (FacebookFriend firstFriend, FacebookFriend secondFriend, int index) {}

	public virtual void buySelectedItem () {}

	public virtual void loadTexture () {}

	public virtual void reportLevel (string message) {}

	public virtual bool drawStar (int index)
	{
		return false;
	}

	public virtual void imageAnimationFinished () {}

	/// <summary>
	/// An auto-property, so it holds whatever a window sets and starts as false.
	/// </summary>
	public virtual bool isOnlyNextBtn { get; set; }

	public virtual bool validateKeys ()
	{
		return false;
	}

	public virtual bool validateIdols ()
	{
		return false;
	}
}
