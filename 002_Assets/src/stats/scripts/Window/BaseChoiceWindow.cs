/*
 * Shows a centred modal window with a message and either one centred button or a left/right pair
 * of buttons, chosen by mIsNextBtn. The setters fill the fields, then Start calls OnValidate,
 * which scales the rects with ScreenController, centres the window on screen and places the
 * buttons relative to the window's own edges. OnValidate writes its results back into the same
 * fields, so each later call starts from the previous call's output. OnGUI draws the window every
 * frame. Any button click disables the component, which stops OnGUI and hides the window; the back
 * and forward buttons also broadcast a click message to the parent's hierarchy.
 */
using UnityEngine;



[System.Serializable]
public class BaseChoiceWindow:MonoBehaviour
{
	//=== ПОЛЯ КЛАССА ==============================================================================

	 private Rect mWindowRect;
	 private Rect mBackButtonRect;
	 private Rect mForwardButtonRect;
	 private Rect mNextButtonRect;
	 private GUIStyle mWndStyle;
	 private GUIStyle mMessageStyle;
	 private string mMessageText;
	 private GUIStyle mBackButtonStyle;
	 private GUIStyle mForwardButtonStyle;
	 private GUIStyle mNextButtonStyle;
	 private float mMessageOffsetY;
	 private	bool mIsNextBtn;

	//=== МЕТОДЫ КЛАССА ============================================================================

	 //--- ОБРАБОТЧИКИ ИЗМЕНЕНИЙ ---
	public virtual void setRect (Rect value)	{this.mWindowRect = value;}
	public virtual void setBackButtonRect (Rect value)	{this.mBackButtonRect = value;}
	public virtual void setForwardButtonRect (Rect value){this.mForwardButtonRect = value;}
	public virtual void setNextButtonRect (Rect value){this.mNextButtonRect = value;}
	public virtual void setMessageStyle (GUIStyle value)	{this.mMessageStyle = value;}
	public virtual void setMessageText (string value){this.mMessageText = value;}
	public virtual void setBackButtonStyle (GUIStyle value){this.mBackButtonStyle = value;}
	public virtual void setForwardButtonStyle (GUIStyle value){this.mForwardButtonStyle = value;}
	public virtual void setNextButtonStyle (GUIStyle value){this.mNextButtonStyle = value;}
	public virtual void setWndStyle (GUIStyle value){this.mWndStyle = value;}
	public virtual void setMessageOffsetY (float value){this.mMessageOffsetY = value;}
	public virtual void setIsNextBtn (bool value){this.mIsNextBtn = value;}

	 //--- ИНИЦИАЛИЗАЦИЯ ПОЛЕЙ КЛАССА ---
	 public virtual void Start ()
	{
		OnValidate ();
	}
	 //--- ОБРАБОТКА ИЗМЕНЕНИЙ В НАСТРОЙКАХ ---
	 public virtual void OnValidate ()
	{
		this.mWindowRect = ScreenController.convertRect (this.mWindowRect);
		// Centres the window on screen. Screen.width is an int, so it is halved with integer
		// division first: with width 1281 and a window 400 wide, x = 640 - 200 = 440.
		this.mWindowRect.x = Screen.width / 2 - this.mWindowRect.width / 2;
		this.mWindowRect.y = Screen.height / 2 - this.mWindowRect.height / 2;
		this.mBackButtonRect = ScreenController.convertRect (this.mBackButtonRect);
		// The configured y is a gap above the window's bottom edge: window height 300, button
		// height 50, y 20 gives 300 - 50 - 20 = 230.
		this.mBackButtonRect.y = this.mWindowRect.height - this.mBackButtonRect.height - this.mBackButtonRect.y;
		this.mForwardButtonRect = ScreenController.convertRect (this.mForwardButtonRect);
		// The configured x of the forward button is likewise a gap from the window's right edge,
		// so the two buttons mirror each other across the bottom.
		this.mForwardButtonRect.x = this.mWindowRect.width - this.mForwardButtonRect.width - this.mForwardButtonRect.x;
		this.mForwardButtonRect.y = this.mWindowRect.height - this.mForwardButtonRect.height - this.mForwardButtonRect.y;
		this.mNextButtonRect = ScreenController.convertRect (this.mNextButtonRect);
		// The next button is always centred horizontally, so its configured x has no effect.
		this.mNextButtonRect.x = this.mWindowRect.width / 2 - this.mNextButtonRect.width / 2;
		this.mNextButtonRect.y = this.mWindowRect.height - this.mNextButtonRect.height - this.mNextButtonRect.y;
	}
	 //--- ОТРИСОВКА ОКНА И ЕГО СОДЕРЖИМОГО ---
	 public virtual void OnGUI ()
		{
		// Font sizes are set again every frame. The second line changes the shared GUI.skin window
		// style, so other windows drawn with the default skin also get this size.
		this.mMessageStyle.fontSize = ScreenController.convertFontSize (23);
		GUI.skin.window.fontSize = ScreenController.convertFontSize (23);
		this.drawWindow ();
		
	}
	 //--- ОБРАБОТКА ОКНА ---
	 private void  drawWindow ()
	{
		// The returned rect is stored back into mWindowRect. The lambda ignores the window id and
		// sends every call to windowHandler.
		this.mWindowRect = GUI.ModalWindow (0, this.mWindowRect, new GUI.WindowFunction (id => this.windowHandler ()), " ", this.mWndStyle);
	}
	 // обработчик событий на окне
	protected virtual void windowHandler ()
	{
		// The area starts at the window's origin, so all later rects, including the button rects
		// from OnValidate, are window-local.
		GUILayout.BeginArea (new Rect (0, 0, this.mWindowRect.width, this.mWindowRect.height));
		GUILayout.BeginVertical ();
		GUILayout.Space (this.mMessageOffsetY);
		// maxLength is set to 80% of the window width, and the layout width to 95% of it. The
		// TextArea's return value is not stored, so the text shown always stays mMessageText.
		GUILayout.TextArea (this.mMessageText,(int)(this.mWindowRect.width*0.8f), (mMessageStyle), GUILayout.Width (this.mWindowRect.width - this.mWindowRect.width * 0.05f));
		GUILayout.BeginHorizontal ();
		if (this.mIsNextBtn) 
			this.nextButtonHandler ();
		else
			this.backAndForwardBtnHandler ();
		GUILayout.EndHorizontal ();
		GUILayout.EndVertical ();
		GUILayout.EndArea ();
	} 
	 // обработка кнопки далее
	 private void  nextButtonHandler ()
	{
		if (GUI.Button (this.mNextButtonRect, " ", this.mNextButtonStyle)) { 
			// Only disables the window; no message is sent for this button.
			this.enabled = false;
		}
	} 


	 // обработка кнопок вперед и назад
	 private void  backAndForwardBtnHandler ()
	{
		// Disabling the component comes before the broadcast. BroadcastMessage reaches the parent
		// and all of its descendants, including this object. DontRequireReceiver means nothing is
		// raised if no component handles the message.
		if (GUI.Button (this.mBackButtonRect, " ", this.mBackButtonStyle)) { 
			this.enabled = false;
			this.gameObject.transform.parent.BroadcastMessage ("btnBackClick", SendMessageOptions.DontRequireReceiver);
		}
		if (GUI.Button (this.mForwardButtonRect, " ", this.mForwardButtonStyle)) { 
				this.enabled = false;
				this.gameObject.transform.parent.BroadcastMessage ("btnForwardClick", SendMessageOptions.DontRequireReceiver);
			} 
	}
}
