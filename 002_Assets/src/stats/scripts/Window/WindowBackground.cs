/*
 * Keeps one generated texture for each parts set and reuses it until a window larger than that
 * texture asks for it. The old texture is then destroyed and a new one is generated.
 */
using System.Collections.Generic;
using UnityEngine;

// Фон окна из девяти частей (UITextureParts); рисуется внутри функции окна, в его координатах.
public class WindowBackground
{
	private static Dictionary<UITextureParts, Texture2D> msTextures = new Dictionary<UITextureParts, Texture2D>();

	public static void drawBackground(Rect windowRect, UITextureParts parts)
	{
		Rect rect = new Rect(0, 0, windowRect.width, windowRect.height);
		Texture2D texture = null;
		// Null parts are never cached, so every such call generates a new texture.
		if (parts == null || !msTextures.TryGetValue(parts, out texture)
		    || (texture != null && (texture.width < rect.width || texture.height < rect.height))) {
			if (texture != null)
				Object.Destroy(texture);
			texture = UITextureCreator.generateTexture(rect, parts);
			if (parts != null)
				msTextures[parts] = texture;
		}
		GUI.DrawTexture(rect, texture);
	}
}
