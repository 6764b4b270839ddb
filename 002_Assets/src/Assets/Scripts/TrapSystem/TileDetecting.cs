/*
 * Relays the character's state changes as FSM events to the tile it stands on: stopping, running,
 * stopping on the bridge, death and exit. The event names are public fields, so they can be
 * changed per object. For monsters, the follow states record which movement component to watch.
 * Update then fires the run event each frame on the current tile and on the tween's next tile
 * while that component is enabled and moving.
 */
using System;
using UnityEngine;

[Serializable]
public class TileDetecting : MonoBehaviour
{
    public String stopMessage = "OnLaraStops";
    public String runMessage = "OnLaraStartsRuning";
    public String stopOnTheBridge = "OnLaraStopsOnTheBridge";
    public String death = "LarsIsDead";
    public String exitMessage = "OnLaraExit";

	/// <summary>
	/// Name of the component getTileForMonster looks up each frame; only the follow states set it.
	/// </summary>
	private String mMonsterComponent = "";
	
	public virtual void Start() 
	{
		FSMUtil.fireEvent(getTileUnderCharacter(), stopMessage);
	}


	public virtual void teleporting() 
	{
		FSMUtil.fireEvent(getTileUnderCharacter(), stopMessage);
	}


	public virtual void onEnterStateRun() 
	{	
		FSMUtil.fireEvent(getTileUnderCharacter(), runMessage);
	}


	public virtual void onEnterStateIdle() 
	{
		FSMUtil.fireEvent(getTileUnderCharacter(), stopMessage);
	}


	public virtual void onEnterStateFallingOnTheBridge() 
	{
		FSMUtil.fireEvent(getTileUnderCharacter(), stopOnTheBridge);
	}


	public virtual void onEnterStateSeekingTarget() 
	{
		FSMUtil.fireEvent(getTileUnderCharacter(), stopMessage);
	}


	public virtual void onLeaveStateSeekingTarget() 
	{
		FSMUtil.fireEvent(getTileUnderCharacter(), runMessage);
	}


	public virtual void Update()
	{
		getTileForMonster();
	}

	 
	public virtual void onEnterStateFollowTarget() 
	{	
	    mMonsterComponent = "FollowTarget";
	}


	public virtual void onEnterStateFollowBack() 
	{
		mMonsterComponent = "FollowBack";
	}


	public virtual void onEnterStateDeath() 
	{
		FSMUtil.fireEvent(getTileUnderCharacter(), death);
	}


	public virtual void onEnterStateExit() 
	{
		FSMUtil.fireEvent(getTileUnderCharacter(), exitMessage);
	}
	
	
	public virtual String getRunMessage() 
	{
		return runMessage;
	}
	
	
	private void getTileForMonster() 
	{
		// Looked up by name, so this has to match the component's type name.
		MonoBehaviour movementComponent = this.gameObject.GetComponent(mMonsterComponent) as MonoBehaviour;
		if (movementComponent && movementComponent.enabled) 
		{
			// The component must implement IMovementTween, or this cast throws.
			MovementTween mt = ((IMovementTween)movementComponent).movementTween as MovementTween;
			if (mt != null) 
			{
				FSMUtil.fireEvent(getTileUnderCharacter(), runMessage);
				Tile nextTile = mt.nextTile;
                // The tween's next tile can be null, for example when no step is pending.
                if (nextTile)
                {
				    FSMUtil.fireEvent(nextTile.transform.gameObject, runMessage);
                }
			}
		}
	}
	
	
	private GameObject getTileUnderCharacter() 
	{
		// Expects tileFromPosition to find a tile, because its transform is read straight away.
		Tile tile = TileUtil.tileFromPosition(transform.position);
		return tile.transform.gameObject;

	}
}
