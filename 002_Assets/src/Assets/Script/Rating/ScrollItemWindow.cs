/*
 * Shows a full-screen "History" window with an editable text area and an OK button. It pauses the
 * game by setting Time.timeScale to 0 every frame while enabled. Pressing OK restores time,
 * disables this component so its Update and OnGUI stop, and calls pickup on the RollItem that
 * RequireComponent keeps on the same object.
 */
using UnityEngine;

[RequireComponent(typeof(RollItem))]
[ExecuteInEditMode]
[System.Serializable]
public class ScrollItemWindow : MonoBehaviour
{
	[System.NonSerialized]
    private const int FONT_SIZE_IN_SCROLL_ITEM_WINDOW = 30;

	private Rect mRollRect;
	private Rect rollButton;
	private Rect mRollButton;
	private string mRollText;
	
	public Rect rollTextRect;
	private Rect mRollTextRect;

	private GUISkin mRollSkin; 

	/// <summary>
	/// These defaults are in design units. OnValidate later replaces the window with the full
	/// screen and converts the button and text rects.
	/// </summary>
	public ScrollItemWindow()
	{                
        this.mRollRect = new Rect(0, 0, ScreenController.DESIGN_WIDTH, ScreenController.DESIGN_HEIGHT);
		this.rollButton = new Rect((this.mRollRect.width/2) - 30, this.mRollRect.height - 65, 60, 60);
		this.mRollText = "History of the game....";
		this.rollTextRect = new Rect(10, 20, this.mRollRect.width, this.mRollRect.height/2);
	}

	// Use this for initialization
	public virtual void Start () 
	{
		// The skin is loaded from Resources before OnValidate, and OnGUI assigns it as GUI.skin on
		// every pass.
		this.mRollSkin = Resources.Load("Skins/RollSkin") as GUISkin;
		this.OnValidate();
	}
	
	// Update is called once per frame
	public virtual void Update () 
	{
		// Setting the time scale every frame keeps the game paused even if something else changes
		// it while the window is open.
		Time.timeScale = 0;
	}

	public virtual void OnGUI()
	{
		GUI.skin = this.mRollSkin;
		
		GUI.skin.button.fontSize = ScreenController.convertFontSize(23);
		GUI.skin.textArea.fontSize = ScreenController.convertFontSize(FONT_SIZE_IN_SCROLL_ITEM_WINDOW);
		GUI.skin.window.fontSize = ScreenController.convertFontSize(FONT_SIZE_IN_SCROLL_ITEM_WINDOW);
		
		this.mRollRect = GUI.Window (0, this.mRollRect, this.rollWindow, "History");
	}

	void rollWindow( int windowID)
	{
		if (GUI.Button (new Rect(this.mRollButton), "OK")) 
		{
			Time.timeScale = 1;
			this.enabled = false;
			(GetComponent(typeof(RollItem)) as RollItem).pickup();
		}
		// TextArea returns the edited string, so storing it back keeps the player's edits between
		// frames.
		this.mRollText = GUI.TextArea (new Rect(this.mRollTextRect), this.mRollText);
	}

	public virtual void OnValidate()
	{
		this.mRollRect = new Rect(0, 0, Screen.width, Screen.height);
		this.mRollButton = ScreenController.convertRect(rollButton);
		this.mRollButton.x = Screen.width/2 - this.mRollButton.width/2;
		this.mRollButton.y = Screen.height - this.mRollButton.height;
		this.mRollTextRect = ScreenController.convertRect(rollTextRect);
		// After conversion only the width and height are scaled. The position is pinned to fixed
		// pixels.
		this.mRollTextRect.x = 10;
		this.mRollTextRect.y = 20;
	}
}
