/*
 * Draws a button sprite that shows the pointer state, for use inside OnGUI. Update samples the
 * left mouse button and the mouse position into static fields that every overload shares. It must
 * therefore run before the drawSprite calls of a frame, or they see stale input. Each overload
 * tests the sampled point against its rect and picks the down, hover or normal sprite.
 */
using System;
using UnityEngine;

[Serializable]
public class CustomButton : MonoBehaviour {
	
	[NonSerialized]
	private static bool isTouch;
	[NonSerialized]
	private static Vector3 touchPosition; 
	
	/// <summary>
	/// Input.mousePosition counts y from the bottom and GUI rects count from the top, so y is
	/// flipped. With Screen.height 800 and mouse y 100, the test point has y 700.
	/// </summary>
	public static void drawSprite( Rect textureRect, Sprite spriteNormal, Sprite spriteDown ) {
		if( isTouch && textureRect.Contains( new Vector3(touchPosition.x, Screen.height - touchPosition.y, 0 ) ) ) {
			if(spriteDown != null)
				GUIUtil.drawSprite( textureRect, spriteDown);
		}
		else if( isTouch && textureRect.Contains( new Vector3(touchPosition.x, Screen.height - touchPosition.y, 0 ))) {
			if(spriteDown != null)
				GUIUtil.drawSprite( textureRect, spriteDown);
		}
		else if(spriteNormal != null) 
			GUIUtil.drawSprite( textureRect, spriteNormal);
	}
	
	public static void drawSprite( Rect textureRect, Sprite spriteNormal, Sprite spriteDown, Sprite spriteHover ) {
		// Hover needs only the pointer over the rect and a hover sprite, so while the pointer is
		// over it, it wins over the down sprite even when the button is pressed.
		if( spriteHover && textureRect.Contains( new Vector3(touchPosition.x, Screen.height - touchPosition.y, 0 ) ) ) {
			if(spriteHover != null)
				GUIUtil.drawSprite( textureRect, spriteHover);
		}
		else if( isTouch && textureRect.Contains( new Vector3(touchPosition.x, Screen.height - touchPosition.y, 0 ))) {
			if(spriteDown != null)
				GUIUtil.drawSprite( textureRect, spriteDown);
		}
		else if(spriteNormal != null) 
			GUIUtil.drawSprite( textureRect, spriteNormal);
	}
	
	public static void drawSprite( Rect textureRect, Rect parentRect, Sprite spriteNormal, Sprite spriteDown ) {
		// The point is made relative to parentRect. A parent at (100,50), mouse at (150,700) and
		// Screen.height 800 give (50,50) in parent space.
		if( isTouch && textureRect.Contains( new Vector3((parentRect.x - touchPosition.x)*-1, Screen.height - parentRect.y - touchPosition.y, 0 ) ) ) {
			if(spriteDown != null)
				GUIUtil.drawSprite( textureRect, spriteDown);
		}
		else if( isTouch && textureRect.Contains( new Vector3((parentRect.x - touchPosition.x)*-1, Screen.height - parentRect.y - touchPosition.y, 0 ))) {
			if(spriteDown != null)
				GUIUtil.drawSprite( textureRect, spriteDown);
		}
		else if(spriteNormal != null) 
			GUIUtil.drawSprite( textureRect, spriteNormal);
	}

	public static void Update()
	{
		isTouch = false;
		if (Input.GetMouseButton(0))
			isTouch = true;
		 touchPosition =  Input.mousePosition;
	}
}
