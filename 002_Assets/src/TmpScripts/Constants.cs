/*
 * Shared values read by other code: movement speed, menu mode names, tile factory names, a restart
 * key, banner sizes and an aspect ratio. Members are const or static readonly, so they are read
 * through the type without needing a Constants component.
 */
using UnityEngine;

[System.Serializable]
public class Constants : MonoBehaviour {
    

	[System.NonSerializedAttribute]
	public const float MOVEMENT_SPEED = 4f;
	
	[System.NonSerializedAttribute]
	public const string MENU_MAIN_MODE = "MainMenu";
	[System.NonSerializedAttribute]
	public const string SELECT_EPISODE_MODE = "Episode";
	
	[System.NonSerializedAttribute]
	public const string TELEPORT_FACTORY_NAME = "TeleportFactory";
	[System.NonSerializedAttribute]
	public const string DOOR_FACTORY_NAME = "DoorFactory";
	[System.NonSerializedAttribute]
	public const string ITEM_FACTORY_NAME = "ItemFactory";
	[System.NonSerializedAttribute]
	public const string TRAP_FACTORY_NAME = "TrapFactory";
	

    [System.NonSerializedAttribute]
    public const string RESTART_LEVEL_KEY = "RESTART_LEVEL_KEY";

    [System.NonSerializedAttribute]
    public static readonly Vector2 BANNER_SIZE = new Vector2(640, 100);
    /// <summary>
    /// Derived from BANNER_SIZE, giving 320x50. It works because static initialisers run in
    /// declaration order, and it must stay below BANNER_SIZE.
    /// </summary>
    [System.NonSerializedAttribute]
	public static readonly Vector2 HALF_BANNER_SIZE = new Vector2(BANNER_SIZE.x / 2, BANNER_SIZE.y / 2);

    [System.NonSerializedAttribute]
    public const float IPAD_ASPECT_RATIO = 1.5f;
	
		
}
