/*
 * Holds one player's snapshot: the wet, door-attempt, totem and validity flags, the current tile,
 * and a list of item objects. The list is seeded from a dictionary's keys, changed with add and
 * remove, and tested by membership. Clone yields a copy whose list can change on its own.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class PlayerState
{
	private bool mIsWet;
	private bool mIsValid;
	private bool mTryDoor;
	private bool mIsTotem;
	private List<GameObject> mStateList;
	private Tile mTile;
	
	public PlayerState()
	{
		mIsValid = true;
		mStateList = new List<GameObject>();
	}
	
	public virtual void initializeStateList( Dictionary<GameObject,uint> items )
	{
		// Only the keys are kept and their counts are ignored; entries are appended after any
		// already in the list.
		foreach( GameObject item in items.Keys )
		{
			mStateList.Add( item );
		}	
	}
	
	public virtual List<GameObject> stateList 
	{
		get{ return mStateList;}
		set {mStateList = value;}
	}
	
	public virtual PlayerState clone()
	{
		PlayerState tempClone = new PlayerState();
		tempClone.isValid =  mIsValid;
		// A fresh list lets the clone's items change without touching this state, while the
		// objects and the tile stay shared.
		tempClone.stateList = new List<GameObject>(mStateList);
		tempClone.tryDoor =  mTryDoor;
		tempClone.tile = mTile;
		tempClone.wet = mIsWet;
		tempClone.isTotem = mIsTotem;
		return tempClone;
	}
	
	public virtual void addState( GameObject item)
	{
		mStateList.Add( item );
	}
	
	public virtual void removeState( GameObject item)
	{
		mStateList.Remove( item );
	}
	
	public virtual bool hasState( GameObject item)
	{
		return mStateList.Contains( item );
	}
	
	public virtual bool tryDoor
	{
		get{ return mTryDoor;}
		set {mTryDoor = value;}
	}
	
	public virtual bool wet
	{
		get{ return mIsWet;}
		set {mIsWet = value;}
	}
	
	public virtual bool isTotem
	{
		get{ return mIsTotem;}
		set {mIsTotem = value;}
	}
	
	public virtual bool isValid
	{
		get{ return mIsValid;}
		set {mIsValid = value;}
	}
	
	public virtual Tile tile
	{
		get{ return mTile;}
		set {mTile = value;}
	}
}
