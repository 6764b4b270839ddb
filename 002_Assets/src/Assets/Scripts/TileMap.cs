using UnityEngine;

/// <summary>
/// Карта тайлов
/// </summary>
[System.Serializable()]
public sealed class TileMap : MonoBehaviour {

	[SerializeField()]
	private MonoBehaviour[] mTilesList;
	
	public TileMap() {
	    // 54 slots equal 9 columns times 6 rows, the bounds used by indexOfLocation.
	    mTilesList = new MonoBehaviour[54];
	}
	
	public static GameObject getInstanceOfGameObject() {
		return GameObject.FindGameObjectWithTag("TileMap");
	}
	
	/// <summary>
	/// singleton for TileMap class
	/// </summary>
	/// <returns>
	/// The singleton.
	/// </returns>
	public static TileMap getSingleton() {
		GameObject instance = getInstanceOfGameObject();
		// Returns null when no object is tagged "TileMap".
		if(instance) {
			return (TileMap) instance.GetComponent(typeof(TileMap));
		}
		return null;
	}
	
	/**
	 * Доступ к массиву данных тайлов (соответственно передвижения по нему должно
	 * быть осторожным).
	 */
	/*************GETTERS/SETTERS_________________*/
	public MonoBehaviour[] tileList {
		get {
			return mTilesList;
		}
	}

	/**
     * Доступ к тайлу по координатам X, Y.
     */
	public Tile getTileAt(uint locationX, uint locationY) {
		uint index = indexOfLocation(locationX, locationY);
		// A slot holding something other than a Tile returns null.
		return mTilesList[index] as Tile;
	}
	
	/// <summary>
	/// Locks/unlocks the tiles. Tiles become totally passable.
	/// </summary>
	/// <param name='locked'>
	/// if set to <c>true</c> locks the tiles. Otherwise unlocks.
	/// </param>
	public void setTilesLocked(bool locked) {
		// The foreach casts each entry to Tile, so every slot must hold a Tile.
		foreach(Tile tile in mTilesList) {
			tile.locked = locked;
			tile.tileCost = locked
				? Tile.BLOCKED_TILE
				: Tile.MIN_COST;
		}
	}

	/// <summary>
	/// Получает индекс по локации x и y
	/// </summary>
	/// <returns>
	/// The location.
	/// </returns>
	/// <param name='locationX'>
	/// Location x.
	/// </param>
	/// <param name='locationY'>
	/// Location y.
	/// </param>
	private static uint indexOfLocation(uint locationX, uint locationY) {
		// Each axis is checked on its own. Coordinates are uint, so no negative values reach this
		// point.
		if (locationX >= 9
				|| locationY >= 6) {
			throw new UnityException("Location ("
				+ locationX + ", " + locationY + ") is out of bound.");
		}
		// The index is row-major: (3, 2) gives 3 + 2 * 9 = 21.
		return locationX + locationY * 9;
	}
}
