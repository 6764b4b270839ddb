using UnityEngine;

// Drawing helpers for the GUI: sprites, full-screen backgrounds, and rects placed from a screen anchor.
public static class GUIUtil
{
	public enum Anchor
	{
		LEFT_TOP,
		CENTER_TOP,
		RIGHT_TOP,
		LEFT_MIDDLE,
		CENTER_MIDDLE,
		RIGHT_MIDDLE,
		LEFT_BOTTOM,
		CENTER_BOTTOM,
		RIGHT_BOTTOM
	}

	public static void drawSprite(Rect rect, Sprite sprite)
	{
		Rect r = sprite.textureRect;
		Texture2D texture = sprite.texture;
		GUI.DrawTextureWithTexCoords(rect, texture, new Rect(r.x / texture.width, r.y / texture.height, r.width / texture.width, r.height / texture.height));
	}

	public static void drawTexture(Texture2D texture)
	{
		GUI.DrawTexture(fullScreen, texture, ScaleMode.StretchToFill);
	}

	public static void drawBgSprite(Sprite sprite)
	{
		drawSprite(fullScreen, sprite);
	}

	static Rect fullScreen
	{
		get { return new Rect(0, 0, Screen.width, Screen.height); }
	}

	// A design rect keeps its distance (scaled) from the anchor's point of the screen, and its proportions.
	public static Rect convertRectWithAnchor(Rect rect, Anchor anchor)
	{
		int column = (int)anchor % 3;
		int row = (int)anchor / 3;
		float scale = ScreenController.scale;
		float x = Screen.width * column / 2f + (rect.x - ScreenController.DESIGN_WIDTH * column / 2f) * scale;
		float y = Screen.height * row / 2f + (rect.y - ScreenController.DESIGN_HEIGHT * row / 2f) * scale;
		return new Rect(x, y, rect.width * scale, rect.height * scale);
	}
}
