using UnityEngine;
using System;

[ExecuteInEditMode]
/**
 * Компонент отображения заднего фона уровней.
 */
[Serializable]
public class LevelMapBackground : MonoBehaviour
{
	/**
	 * Название текстуры заднего фона.
	 * Название текстуры дожно иметь вид %ИМЯ_ТЕКСТУРЫ%_%Номер_эпизода%.png
	 */
	public string backgroundTextureName;

	/// <summary>
	/// Будет ли эта текстура уровнем.
	/// Необходимо для того, чтобы различать главное меню.
	/// </summary>
	public bool isLevelMap = false;

	public Sprite bgSprite;

	/**
	 * Текстура заднего фона.
	 */
	private Texture2D mBgTexture;

	public void Start(){
		// Level maps load "Core/UI/<name>_<n>", where n is the active episode plus one, so episode
		// 0 loads "_1".
		if(isLevelMap)
			mBgTexture = Resources.Load (("Core/UI/" + backgroundTextureName) + "_" + (MapManager.sharedInstance.getActiveEpizode () + 1)) as Texture2D;
		else
			mBgTexture = Resources.Load (backgroundTextureName) as Texture2D;
	}

	/**
	 * OnGUI функция. Отвечает за отрисовку текстуры.
	 */
	public void OnGUI ()
	{
		GUI.depth = 3;

		// A set bgSprite takes precedence over the loaded texture.
		if(bgSprite != null)
		{
			GUIUtil.drawBgSprite(bgSprite);
		}else if(mBgTexture)
		{
			GUIUtil.drawTexture (mBgTexture);
		}
	}
}
