using UnityEngine;

/// <summary>
/// Иконка персонажа для HUD
/// </summary>
[System.Serializable]
public class CharacterTexture : MonoBehaviour
{
	/// <summary>
	/// A serialized field, so it is set for each prefab or scene object.
	/// </summary>
	public Texture2D characterIcon;
}
