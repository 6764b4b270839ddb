/*
 * Manages four child zones around the current tile and decides whether a dragged zone lands on a
 * usable neighbouring tile. activateTile moves the listener onto a tile, and refreshCollision
 * switches zones on or off by coordinates. revalidate then turns off zones over impassable or
 * non-successor tiles. validateTileForObject goes through contains, which can itself switch the
 * tested zone off, before checking passability, adjacency and door access. The listener
 * deactivates itself in Start.
 */
using UnityEngine;
using System;

[Serializable]
public class TouchZoneListener : MonoBehaviour 
{
	public GameObject leftObject;
	public GameObject topObject;
	public GameObject rightObject;
	public GameObject bottomObject;
	
	private Tile mCurrentTile;
	
	public virtual void Start()
	{
		mCurrentTile = TileUtil.tileFromPosition(this.gameObject.transform.position);
		this.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Returns the tile under the object, or null. A tile not accessible from the current one is
	/// still accepted when its currentFactory is the door factory, and the current tile itself is
	/// never returned.
	/// </summary>
	public virtual Tile validateTileForObject(GameObject @object)
	{
		Tile resultTile = null;
	
		if(contains(@object))
		{
			Tile movingObjectTile = TileUtil.tileFromPosition(@object.transform.position);
			if(movingObjectTile)
			{
				if(movingObjectTile.gameObject.activeInHierarchy && 
					!movingObjectTile.impassable && 
					mCurrentTile.isSuccessor(movingObjectTile))
				{
					if(!mCurrentTile.isAccessibleTile(movingObjectTile))
					{
						if(movingObjectTile.currentFactory == Constants.DOOR_FACTORY_NAME)
						{
							if(movingObjectTile != mCurrentTile)
								resultTile = movingObjectTile;
						}
					}else
					{
						if(movingObjectTile != mCurrentTile)
							resultTile = movingObjectTile;
					}
				}
			}
		}
		
		return resultTile;
	}
	
	/// <summary>
	/// activateTile calls this before updating mCurrentTile, so mCurrentTile here is still the
	/// previous tile. Zones are first switched off at x 0 or 8 and y 0 or 5, then switched on
	/// otherwise. Example: tile (0,3) turns left off and bottom, right and top on; tile (8,5) turns
	/// right and top off, and left and bottom on.
	/// </summary>
	public virtual void refreshCollision(Tile tile)
	{
		if(tile.locationX == 0)
			leftObject.SetActive(false);
	
		if(tile.locationY == 0)
			bottomObject.SetActive(false);
			
		if(tile.locationX == 8)
			rightObject.SetActive(false);
			
		if(tile.locationY == 5)
			topObject.SetActive(false);
			
		if(mCurrentTile.locationX >= 0 && tile.locationX != 0)
			leftObject.SetActive(true);
			
		if(mCurrentTile.locationY >= 0 && tile.locationY != 0)
			bottomObject.SetActive(true);

		if(tile.locationX < 8)
			rightObject.SetActive(true);
			
		if(tile.locationY < 5)
			topObject.SetActive(true);
	}
	 
	/// <summary>
	/// Only a zone that is passed in and currently active is checked, and it is switched off if its
	/// tile is not a successor of the current tile. Any other object leaves tile null and gives
	/// false.
	/// </summary>
	public virtual bool contains(GameObject @object)
	{
		bool containAvailable = false;
		Tile tile = null;
		
		if(@object == leftObject && leftObject.activeInHierarchy)
		{
			tile = TileUtil.tileFromPosition(leftObject.transform.position);
			leftObject.SetActive(mCurrentTile.isSuccessor(tile));
		}
			
		if(@object == topObject && topObject.activeInHierarchy)
		{
			tile = TileUtil.tileFromPosition(topObject.transform.position);
			topObject.SetActive(mCurrentTile.isSuccessor(tile));
		}
		
		if(@object == rightObject && rightObject.activeInHierarchy)
		{
			tile = TileUtil.tileFromPosition(rightObject.transform.position);
			rightObject.SetActive(mCurrentTile.isSuccessor(tile));
		}
		
		if(@object == bottomObject && bottomObject.activeInHierarchy)
		{
			tile = TileUtil.tileFromPosition(bottomObject.transform.position);
			bottomObject.SetActive(mCurrentTile.isSuccessor(tile));
		}
		
		if(tile && !tile.impassable &&
			(mCurrentTile.isSuccessor(tile)) && 
			(tile != mCurrentTile))
			containAvailable = true;
		else
			containAvailable = false;
			
		return containAvailable;
	}
	
	public virtual void activateTile(Tile tile)
	{
		refreshCollision(tile);
		
		this.gameObject.transform.position = tile.gameObject.transform.position;
		mCurrentTile = tile;
		
		// Zones already off stay off; an active zone survives only over a passable successor tile.
		revalidate(tile);
	}
	
	private void revalidate(Tile tile)
	{
		Tile candidateTile = null;
		
		if(leftObject.activeInHierarchy)
		{
			candidateTile = TileUtil.tileFromPosition(leftObject.transform.position);
			leftObject.SetActive(!candidateTile.impassable && tile.isSuccessor(candidateTile));
		}
		
		if(bottomObject.activeInHierarchy)
		{
			candidateTile = TileUtil.tileFromPosition(bottomObject.transform.position);
			bottomObject.SetActive(!candidateTile.impassable && tile.isSuccessor(candidateTile));
		}
		if(rightObject.activeInHierarchy)
		{
			candidateTile = TileUtil.tileFromPosition(rightObject.transform.position);
			rightObject.SetActive(!candidateTile.impassable && tile.isSuccessor(candidateTile));
		}
		
		if(topObject.activeInHierarchy)
		{
			candidateTile = TileUtil.tileFromPosition(topObject.transform.position);
			topObject.SetActive(!candidateTile.impassable && tile.isSuccessor(candidateTile));
		}
	}
	
	/// <summary>
	/// Turns off every active zone except one lying over prevTile; a null prevTile changes nothing.
	/// </summary>
	public virtual void deactivateListenZones(Tile prevTile)
	{
		if(prevTile == null) return;
		
		Tile candidateTile = null;
		
		if(leftObject.activeInHierarchy)
		{
			candidateTile = TileUtil.tileFromPosition(leftObject.transform.position);
			if(candidateTile != prevTile)
				leftObject.SetActive(false);
		}
		
		if(topObject.activeInHierarchy)
		{
			candidateTile = TileUtil.tileFromPosition(topObject.transform.position);
			if(candidateTile != prevTile)
				topObject.SetActive(false);
		}
		
		if(rightObject.activeInHierarchy)
		{
			candidateTile = TileUtil.tileFromPosition(rightObject.transform.position);
			if(candidateTile != prevTile)
				rightObject.SetActive(false);
		}
		
		if(bottomObject.activeInHierarchy)
		{
			candidateTile = TileUtil.tileFromPosition(bottomObject.transform.position);
			if(candidateTile != prevTile)
				bottomObject.SetActive(false);
		}
	}
}
