/*
 * Keeps the tile under this object locked and moves the lock as the object moves. Player objects
 * use their currentTile, and other objects look their tile up by position. After
 * onEnterStateEnterExit, the next Update releases the lock and takes no new one.
 */
using UnityEngine;



[System.Serializable]
public class DynamicCollision : MonoBehaviour {
	
	private Tile mPreviousTile;
	private bool mNeedLock = true;
	
	
	public void Start () {
		mPreviousTile = TileUtil.tileFromPosition(this.gameObject.transform.position);
		mPreviousTile.locked = true;
	}


	public void Update () {
		
		Tile currentTile = !GetComponent<Player>() ? TileUtil.tileFromPosition(this.gameObject.transform.position) : GetComponent<Player>().currentTile;
				
		// Unlocks before locking, so when the tile has not changed it still ends up locked.
		mPreviousTile.locked = false;
		if (mNeedLock)
			currentTile.locked = true;
		mPreviousTile = currentTile;
		
	}


	public virtual void onEnterStateEnterExit () {
		mNeedLock = false;
	}
	

}
