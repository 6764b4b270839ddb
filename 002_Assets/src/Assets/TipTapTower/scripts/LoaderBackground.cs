/*
 * Fills the screen with a background at GUI depth 1, behind depth-0 elements such as the loader
 * caption.
 */
using System;
using UnityEngine;

[Serializable]
[ExecuteInEditMode()]
public class LoaderBackground : MonoBehaviour {
	public Texture2D backgroundTexture;
	
	public virtual void OnGUI () {
		GUI.depth = 1;
		GUIUtil.drawTexture(backgroundTexture);
	}
	
	public virtual void Main () {}
}
