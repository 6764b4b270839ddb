/*
 * Keeps the tile under the object marked locked and totemLocked, and releases the previous tile
 * once the object stands on another one.
 */
using UnityEngine;
using System;

[Serializable]
public class TotemDynamicCollision : MonoBehaviour 
{
	private Tile mPreviousTile;
	
	public virtual void Start()
	{
		mPreviousTile = TileUtil.tileFromPosition(this.gameObject.transform.position);
		mPreviousTile.locked = true;
		mPreviousTile.totemLocked = true;
	}
	
	public virtual void Update()
	{
		Tile currentTile = TileUtil.tileFromPosition(this.gameObject.transform.position);
		// The current tile is relocked every frame; only a change of tile releases the old one.
		currentTile.locked = true;
		currentTile.totemLocked = true;
		
		if(mPreviousTile != currentTile)
		{
			mPreviousTile.locked = false;
			mPreviousTile.totemLocked = false;
			currentTile.locked = true;
			currentTile.totemLocked = true;
			
			mPreviousTile = currentTile;
		}
	}
	
	/// <summary>
	/// Clears both flags on the last recorded tile and the current one; the next Update locks
	/// whichever tile the object then stands on.
	/// </summary>
	public virtual void teleportTo(Transform destination)
	{
		mPreviousTile.locked = false;
		mPreviousTile.totemLocked = false;
		
		Tile currentTile = TileUtil.tileFromPosition(this.gameObject.transform.position);
		currentTile.locked = false;
		currentTile.totemLocked = false;
	}
}
