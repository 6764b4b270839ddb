/*
 * Snaps the object to the centre of the tile under it at start, keeping the tile's x and z and
 * taking the height from objectPosY.
 */
using UnityEngine;

/// <summary>
/// Выравнивание монетки под любые тайлы
/// Выравнивание игрока
/// </summary>
[System.Serializable]
public class AlignObject : MonoBehaviour {

    [SerializeField]
    private float objectPosY;
	public  AlignObject () {
	}
	
	public virtual void  Start() {
	    Tile currentTile = TileUtil.tileFromPosition(transform.position);
	    if (currentTile) transform.position = new Vector3(currentTile.transform.position.x, objectPosY, currentTile.transform.position.z);
	}
	
	public virtual void  Main() {}
}
