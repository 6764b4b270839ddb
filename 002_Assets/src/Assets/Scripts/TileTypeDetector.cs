using UnityEngine;

/// <summary>
/// Скрипт-детектор типа для тайла рисующего фон
/// </summary>
[System.Serializable()]
public class TileTypeDetector : MonoBehaviour {
	
	/// <summary>
	/// текущий тип
	/// </summary>
	public int currentType;
	
	//++++++++MONO+++++++++//
	public TileTypeDetector(){
	    currentType = Tile.TILE_TYPE_EMPTY;
	}
	
	public virtual void Start() {
		// This runs in Start and overwrites the type of the tile found under this object's
		// position.
		TileUtil.tileFromPosition(transform.position).tileType = currentType;
	}
}
