/*
 * Tracks the planned path as a list of PlayerState snapshots, one per tile. startPath seeds the
 * list from backpack items, the wet flag, totem and door status. Each added tile takes its state
 * from the tile's factory component, found by the name in currentFactory, or else from a copy of
 * the last state. DrawPath.canContinue follows the newest state's isValid. removeTile pops the
 * newest state and re-runs the factories, while validateNextTile tests a tile without changing the
 * list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class PlayerPathFSM : MonoBehaviour
{
	private List<PlayerState> mTileState = new List<PlayerState>();
	private bool mIsWet = false;
	private bool mIsTotem = false;

	public virtual void startPath (Tile tile)
	{
		PlayerState state = new PlayerState();
		mTileState.Clear();
		state.initializeStateList(((Backpack)gameObject.GetComponent(typeof(Backpack))).getItemMap());
		if ( mIsWet ) {
			state.wet = true;
		}
		state.isTotem = gameObject.GetComponent<TotemMoving>().totem != null;
		state.tryDoor = tile.currentFactory == Constants.DOOR_FACTORY_NAME;
		
		mTileState.Add(state);
		addState(tile);
	}

	public virtual void isWet (bool value)
	{
		mIsWet = value;
	}

	// running onto a trap (BasicTrap's message) keeps to the path's rules (TrapFactory): water wets her, fire dries her
	// when wet and burns her when dry, lightning strikes her when wet; a deadly trap sends her its trapName as the event
	public virtual void onTrapEnter (GameObject trap)
	{
		// && binds tighter than ||. So the first test is WaterTrap, or FireTrap while wet, and the
		// second is FireTrap while dry, or LightingTrap while wet; LightingTrap while dry matches
		// neither.
		if (trap.name == "WaterTrap" || trap.name == "FireTrap" && mIsWet) {
			mIsWet = trap.name == "WaterTrap";
		} else if (trap.name == "FireTrap" || trap.name == "LightingTrap" && mIsWet) {
			FSMUtil.fireEvent(gameObject, ((SimpleTrap)trap.GetComponent(typeof(SimpleTrap))).trapName);
		}
	}
	
	public virtual void addTile (Tile tile)
	{
		addState(tile);
	}
	
	public virtual void removeTile (Tile tile)
	{
		removeTile(tile, false);
	}
	
	public virtual void removeTile (Tile tile, bool isSilence)
	{
		if(mTileState.Count > 0)
		{
			tile.transform.BroadcastMessage("deleteObjectLightingTile", SendMessageOptions.DontRequireReceiver);
			ITileFactory factory = (ITileFactory)tile.transform.gameObject.GetComponent(tile.currentFactory);
			if (factory != null && !isSilence) {
				factory.deselectTile();
			}

			// The newest entry is removed whatever tile is passed; the tile argument only receives
			// the lighting message and the deselect.
			mTileState.RemoveAt(mTileState.Count - 1);
			refreshTileList();
			
			// A silent removal leaves canContinue false while any state remains; an emptied list
			// resets it to true.
			if (mTileState.Count > 0) {
				((DrawPath)gameObject.GetComponent(typeof(DrawPath))).canContinue = mTileState[mTileState.Count - 1].isValid && !isSilence;
			} else {
				((DrawPath)gameObject.GetComponent(typeof(DrawPath))).canContinue = true;
			}
		}
	}
	
	private void  addState (Tile tile)
	{
		if (tile.transform.gameObject.GetComponent(tile.currentFactory)) {
			ITileFactory factory = (ITileFactory)tile.transform.gameObject.GetComponent(tile.currentFactory);
			// With only the seed present, the seed object itself takes the first tile, so entries
			// 0 and 1 are the same PlayerState.
			PlayerState state = (mTileState.Count == 1) ? mTileState[0] :  factory.proccessState(mTileState[mTileState.Count - 1], gameObject, false);
			state.tile = tile;
			state.isTotem = tile.totemLocked || state.isTotem;
			mTileState.Add(state);
		}
		else
		{
			PlayerState state = mTileState[mTileState.Count - 1].clone();
			state.tryDoor = false;
			state.tile = tile; 
			state.isValid = true;
			state.isTotem = tile.totemLocked || state.isTotem;
			mTileState.Add(state);
		}
		((DrawPath)gameObject.GetComponent(typeof(DrawPath))).canContinue = ( mTileState.Count <= 1 || mTileState[mTileState.Count-1].isValid );
	}

	public virtual bool validateNextTile (Tile tile)
	{		
		// previousState stays null until the list has three entries, so with only the start tile
		// any non-door tile is accepted.
		if(previousState != null) 
		{
			PlayerState nextState = previousState.clone();
			if (tile.transform.gameObject.GetComponent(tile.currentFactory)) 
			{
				ITileFactory factory = (ITileFactory)tile.transform.gameObject.GetComponent(tile.currentFactory);
				nextState = factory.proccessState(currentState, gameObject, true);
				if(tile.currentFactory != Constants.DOOR_FACTORY_NAME) nextState.tryDoor = false;
			}
			else
			{
				nextState.tryDoor = false;
				// nextState is a clone of previousState, so a tile without a factory passes only
				// when the tile two entries back is a door tile.
				nextState.isValid = nextState.tile.currentFactory == Constants.DOOR_FACTORY_NAME;
			}						
			return nextState != null && nextState.isValid;
		}
		else 
		{
			return tile.currentFactory != Constants.DOOR_FACTORY_NAME;
		}
	}
	
	private void  refreshTileList ()
	{
		foreach(PlayerState playerState in mTileState)
		{
			Tile tile = playerState.tile;
			// Skips the start tile and a one-entry list. Each other factory re-runs against the
			// newest state with true as the third argument, and its result is discarded.
			if(tile && tile.transform.gameObject.GetComponent(tile.currentFactory) && tile != mTileState[0].tile && mTileState.Count != 1) {
				ITileFactory factory = (ITileFactory)tile.transform.gameObject.GetComponent(tile.currentFactory);
				factory.proccessState(mTileState[mTileState.Count - 1], gameObject, true);
			}
		}
	}

	public virtual PlayerState currentState {
		get {
			// Entry 0 is the seed, so a current state exists only after a tile has been added.
			return (mTileState.Count > 1) ? mTileState[mTileState.Count-1] : null;
		}
	}
	
	public virtual PlayerState previousState {
		get {
			return (mTileState.Count > 2) ? mTileState[mTileState.Count-2] : null;
		}
	}
	
	public virtual bool isTotem {
		get {
			return (mTileState.Count > 0) ? mTileState[mTileState.Count - 1].isTotem : mIsTotem;
		}
		set {
			mIsTotem = value;
			if (mTileState.Count > 0) mTileState[mTileState.Count - 1].isTotem = value;
		}
	}
}
