/*
 * A tile factory for doors. initialize binds a door object, reads its DoorFSM and key, and exposes
 * the key's name as outPutState. deselectLinkedObjects removes lighting from the tiles under the
 * door's active linked objects and from the door's own tiles. It then empties the link list and
 * asks the FSM to find its trigger and key again. proccessState passes the player state through,
 * copying it when the call is not an update.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class DoorFactory : BasicFactory {	
	
	
	private GameObject mCurrentTrap;
	private GameObject mDoorKey;
	
	private GameObject mPlayer;	
	private DoorFSM mDoorFSM;
	private GameObject[] mPlayerList;
	
	private Tile mTileUnderPlayer;
	
	private AudioClip mLockedAudio;
	private AudioClip mUnlockedAudio;


	
	public override void Start () {
        this.mPlayerList = GameObject.FindGameObjectsWithTag( "Player" );

        this.mLockedAudio = Resources.Load("Core/Sound/g_steps_door_close") as AudioClip;
        this.mUnlockedAudio = Resources.Load("Core/Sound/g_steps_door_open") as AudioClip;
    }
		

	public override ITileFactory create () {
		// Returns a fresh instance with none of this one's fields, so it needs its own initialize
		// call before use.
		return new DoorFactory();
	}
	

	public override void deselectTile () {
    }


	public override void initialize ( GameObject trap ) {	
		
		mCurrentTrap = trap;		
		mDoorFSM = ( DoorFSM ) mCurrentTrap.GetComponent( typeof( DoorFSM ) );
		mDoorKey = mDoorFSM.key;	
		// A door without a key leaves outPutState unchanged.
		if ( mDoorKey )  {
		    outPutState = mDoorKey.name;
		}
	}


    public override PlayerState proccessState( PlayerState state, GameObject sender, bool isUpdate ) {
        // Non-update calls get a clone, so changes made further along do not affect the caller's
        // state; update calls share the same object.
        return isUpdate ?  state : state.clone();
    }



	
	override public void deselectLinkedObjects () {	
        // Collected before linkedObjects is cleared further down, because the lookup reads that
        // list.
        List<Tile> tileList = getTileUnderLinkedDoorObjects();
		foreach ( Tile tile in tileList ) {
			if ( tile ) {
				refreshLightingScript( tile );				
				// DontRequireReceiver lets tiles without a deleteObjectLightingTile handler be
				// skipped without an error.
				tile.transform.BroadcastMessage( "deleteObjectLightingTile", SendMessageOptions.DontRequireReceiver );
			}		
		}
		
		if ( mTileUnderPlayer )
		    mDoorFSM.linkedObjects.Remove( mTileUnderPlayer.transform.gameObject );
		
		foreach ( Tile tile in mDoorFSM.tiles ) {
		    if ( tile ) {
			    refreshLightingScript( tile );
				tile.transform.BroadcastMessage( "deleteObjectLightingTile", SendMessageOptions.DontRequireReceiver );
		    }			
		}
		
		// Clears the links only after both lighting passes have used them, then lets the FSM
		// rebuild its trigger and key links.
		mDoorFSM.linkedObjects.Clear();
		
		mDoorFSM.findTrigger();
		mDoorFSM.findKey();
	}
	
	
	private List<Tile> getTileUnderLinkedDoorObjects () {
		
		List<Tile>     tileList = new List<Tile>();
		
		// Objects that carry an Item count only while the item is active and not used; other
		// objects always count.
		foreach ( GameObject gObject in this.mDoorFSM.linkedObjects ) {
			bool activeObject;

			//	Проверка Item'ов на активность в данный момент уровня
			Item objItem;
			objItem = gObject.GetComponent<Item>();
			activeObject = true;
			if( objItem )
				activeObject = ( !gObject.GetComponent<Item>().isUsed && gObject.GetComponent<Item>().isActive );

			if ( gObject ) {
				if( activeObject ) {
					// The result is added without a check; the caller skips null entries.
					Tile objTile	= TileUtil.tileFromPosition( gObject.transform.position );
				    tileList.Add( objTile );
				}
			}
		}
		
		return tileList;
	
	}

}
