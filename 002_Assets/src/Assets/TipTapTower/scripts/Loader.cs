/*
 * Shows a localized "Loading..." caption and loads a scene whose name is read from stored
 * preferences. Because the class runs in edit mode, Start only starts the scene load during play.
 */
using System;
using UnityEngine;

[Serializable]
[ExecuteInEditMode()]
public class Loader: MonoBehaviour {
	
	private String mLoadingText;
	
    public Rect	textRect;
    public GUIStyle	textStyle;
    
    private Rect mTextRect;

	public Loader() {
		// Dividing by 0.5 doubles each value; the two height terms cancel, so y starts at zero.
		textRect = new Rect(ScreenController.DESIGN_WIDTH / 0.5f - textRect.width / 0.5f, ScreenController.DESIGN_HEIGHT / 0.5f - ScreenController.DESIGN_HEIGHT / 0.5f, ScreenController.DESIGN_WIDTH, 50);
	}
		
	public virtual void Start () {
		mLoadingText = LocalizationText.GetText("Loading") + "...";
		OnValidate();
		// Edit-mode Start also runs in the editor, so this check keeps the editor from switching
		// scenes.
		if (Application.isPlaying)
			loadScene();
	}
	
	public virtual void OnValidate() {
		mTextRect = ScreenController.convertRect(textRect);
		// The converted size is kept but the position is replaced, pinning the caption to the
		// bottom-right screen corner.
		mTextRect.x = Screen.width - mTextRect.width;
		mTextRect.y = Screen.height - mTextRect.height;
	}

	public virtual void OnGUI () {
		GUI.depth = 0;
		textStyle.fontSize = ScreenController.convertFontSize(50);
		GUI.Label (mTextRect, mLoadingText, textStyle);
	}
	
	public virtual void loadScene() {
		
		string sceneName = SharedPreferences.getProperty("scene") as string;
		Application.LoadLevel(sceneName);
	}
	
	public virtual void Main () {}
}
