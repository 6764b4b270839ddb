/*
 * Serves as a base whose hooks are all empty virtual methods for subclasses to override. Its OnGUI
 * covers the whole screen with an empty box at GUI depth 0. The two helpers scale a rect with
 * ScreenController. One then centres a window on screen. The other centres a button horizontally
 * within a window and measures its y up from the window's bottom edge.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class BaseInformationWindow:MonoBehaviour
{
	public virtual void Start () {}

	public virtual void OnValidate () {}

	public virtual void windowAction (int windowID) {}

	public virtual void loadTexture () {}

	public virtual IEnumerator closeGame ()
	{
		yield break;
	}

	public virtual void finishGame () {}

	public virtual void finishCharacterMoving () {}

	public virtual void finishBubbleDisplay () {}

	public virtual void destroyChildren () {}

	public virtual void imageAnimationFinished () {}

	public virtual void OnDestroy () {}

	// инициализация компонентов
	 public virtual void OnGUI ()
	{
		GUI.depth = 0;
		// The full-screen box sits behind the window and greys out everything under it.
		GUI.Box (new Rect (0, 0, Screen.width, Screen.height), string.Empty);
	}

	 // конвертирование прямоугольника окна в соответствии с разрешением экрана
	 public virtual Rect convertWindowRect (Rect rect)
	{
		Rect result = new Rect ();
		result = ScreenController.convertRect (rect);
		result.x = Screen.width / 2 - result.width / 2;
		result.y = Screen.height / 2 - result.height / 2;
		return result;
	} 
	 // конвертирование прямоугольника кнопки в соответствии с разрешением экрана
	 public virtual Rect convertButtonRect (Rect rect, Rect windowRect)
	{
		Rect result = new Rect ();
		result = ScreenController.convertRect (rect);
		result.x = windowRect.width / 2 - result.width / 2;
		// Example: window height 300, button height 50, configured y 20 gives 230.
		result.y = windowRect.height - result.height - result.y;
		return result;
	}
}
