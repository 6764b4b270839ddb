/*
 * Runs a door as a state machine. Awake builds the Closed and Opened transitions. Start runs the
 * initial state's enter step by hand, gives each door tile a DoorFactory and lighting components,
 * and collects the trigger tiles and key linked to this door. Trigger enter and exit events flip
 * the door for a while, and a magic event opens a closed door for good. A collider whose Backpack
 * holds the key drives Closed, ConsumeKey, Opened. The state handlers broadcast the open or close
 * animation message, keep mIsDoorOpened in step, and pass true or false to
 * TileUtil.lockTransitionBetweenTiles for the door's tiles.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class DoorFSM : FiniteStateMachine
{
	[SerializeField] public GameObject key;
	public ItemColor doorColor = ItemColor.NONE_COLOR;
	[NonSerialized] public const string OPEN_DOOR = "playOpenDoorAnimation";
	[NonSerialized] public const string CLOSE_DOOR = "playCloseDoorAnimation";
	public bool isOpenedOnStart = false;
	
	private Backpack mBackpack;
	private bool mIsDoorOpened = false;
	private List<GameObject> mLinkedObjects = new List<GameObject>();
	
	private Tile mPlayerTile = null;
	
	[HideInInspector]
	[SerializeField]
	private List<GameObject> doorObjectList;

	public virtual void  Awake ()
	{
		// Setting state directly runs no enter handler, which is why Start calls
		// onEnterStateOpened or onEnterStateClosed itself.
		state = isOpenedOnStart ? "Opened" : "Closed";
		addTransition("Closed", "DoorTriggerEnter", "TemporaryOpened");
		addTransition("Closed", "OpenByKey", "ConsumeKey");
		addTransition("Closed", "DoorTriggerMagic", "Opened");
		
		// Opened has only this trigger transition, so no event brings a key-opened or magic-opened
		// door back to Closed.
		addTransition("Opened", "DoorTriggerEnter", "TemporaryClosed");
		
		addTransition("TemporaryOpened", "DoorTriggerExit", "Closed");
		
		addTransition("TemporaryClosed", "DoorTriggerExit", "Opened");
		
		addTransition("ConsumeKey", "KeyConsumed", "Opened");
	}
	
	public virtual void  Start ()
	{
		if (isOpenedOnStart) {
			onEnterStateOpened();
		} else {
			onEnterStateClosed();
		}
		addDoorFactory();
		findTrigger();
		findKey();
		gameObject.BroadcastMessage("startSoundEffects");
	}
	
	public virtual void findTrigger ()
	{
		TriggerTile[] triggerArray = (TriggerTile[])FindObjectsOfType(typeof(TriggerTile));

		if (triggerArray != null && triggerArray.Length > 0) {
			foreach (TriggerTile tempTrigger in triggerArray) {
				if (tempTrigger.linkedObjects != null) {
					foreach (GameObject linkedObject in tempTrigger.linkedObjects) {
						if (linkedObject == gameObject) {
							mLinkedObjects.Add(tempTrigger.transform.gameObject);
							Tile triggerTile = TileUtil.tileFromPosition(tempTrigger.transform.position);
							// The break is reached only when the component is added, so a tile
							// that already has LoaderLightingTile lets the scan of that trigger's
							// list go on.
							if (!triggerTile.transform.gameObject.GetComponent(typeof(LoaderLightingTile))) {
								triggerTile.transform.gameObject.AddComponent(typeof(LoaderLightingTile));
								break;
							}
						}
					}
				}
			}
		}
	}
	
	public virtual void findKey ()
	{
		if (key) {
			mLinkedObjects.Add(key);
			Tile keyTile = TileUtil.tileFromPosition(key.transform.position);
			if (keyTile && !keyTile.transform.gameObject.GetComponent(typeof(LoaderLightingTile))) {
				keyTile.transform.gameObject.AddComponent(typeof(LoaderLightingTile));
			}
		}
	}

	public virtual List<GameObject> linkedObjects {
		get {
			return mLinkedObjects;
		}
	}

	private void  addDoorFactory ()
	{
		// tiles builds a new list on every read; null entries are skipped here.
		foreach (Tile tile in tiles) {
			if (tile) {
				tile.transform.gameObject.AddComponent(typeof(DoorFactory));
				tile.transform.gameObject.AddComponent(typeof(AudioSource));
				tile.transform.gameObject.AddComponent(typeof(LoaderLightingTile));
				// currentFactory is the name PlayerPathFSM passes to GetComponent to find a tile's
				// factory, so path checks on door tiles reach the DoorFactory added above.
				tile.currentFactory = Constants.DOOR_FACTORY_NAME;
				DoorFactory doorFactory = (DoorFactory)tile.transform.gameObject.GetComponent(typeof(DoorFactory));
				doorFactory.initialize(transform.gameObject);
			}
		}
	}

	public virtual void OnTriggerEnter (Collider other)
	{
		checkKey(other);
	}
	
	public virtual void OnTriggerStay (Collider other)
	{
		checkKey(other);
	}
	
	private void  checkKey (Collider other)
	{
		// mBackpack is overwritten on every contact. fireEvent runs its handlers before returning,
		// so onEnterStateConsumeKey sees the backpack from this same call.
		mBackpack = (Backpack)other.gameObject.GetComponent(typeof(Backpack));
		if (mBackpack && mBackpack.hasItem(key)) {
			// Only Closed maps OpenByKey, so the repeated calls from OnTriggerStay do nothing once
			// the door has left Closed.
			fireEvent("OpenByKey");
		}		
	}
	
	public virtual void onEnterStateClosed ()
	{
		TileUtil.lockTransitionBetweenTiles(tiles, false);
		playAnimation(CLOSE_DOOR);
	}
	
    public virtual void onLeaveStateClosed()
    {
        TileUtil.lockTransitionBetweenTiles(tiles, true);
    }

    public virtual void onEnterStateConsumeKey()
	{
		// Depends on checkKey having set mBackpack just before. Firing KeyConsumed inside the
		// enter handler moves the machine straight on to Opened.
		mBackpack.useItem(key);
		fireEvent("KeyConsumed");
	}
	
	public virtual void onEnterStateOpened ()
	{
		// Opened makes no lock call of its own. Entering it through ConsumeKey or TemporaryClosed
		// has already passed true in onLeaveStateClosed or onLeaveStateTemporaryClosed.
		playAnimation(OPEN_DOOR);
		mIsDoorOpened = true;
	}
	
	public virtual void onEnterStateTemporaryOpened ()
	{
		playAnimation(OPEN_DOOR);
		TileUtil.lockTransitionBetweenTiles(tiles, true);
		mIsDoorOpened = true;
	}
	
	public virtual void onEnterStateTemporaryClosed ()
	{
		playAnimation(CLOSE_DOOR);
		mIsDoorOpened = false;
		TileUtil.lockTransitionBetweenTiles(tiles, false);
	}
	
	public virtual void onLeaveStateTemporaryOpened ()
	{
		mIsDoorOpened = false;
	}
	
	public virtual void onLeaveStateTemporaryClosed ()
	{
		mIsDoorOpened = true;
		TileUtil.lockTransitionBetweenTiles(tiles, true);
	}
	
	public virtual void onLeaveStateOpenedWithTrigger ()
	{
		playAnimation(CLOSE_DOOR);
	}
	
	public virtual void playAnimation (string name)
	{
		// BroadcastMessage reaches this object and all its children. OPEN_DOOR and CLOSE_DOOR are
		// method names that receivers there must define.
		gameObject.BroadcastMessage(name);
	}
	
	// Tiles of door
	public virtual List<Tile> tiles {
		get {
			List<Tile> list = new List<Tile>();
			foreach (GameObject doorObject in doorObjectList) {
				Tile tile = TileUtil.tileFromPosition(doorObject.transform.position);
				list.Add(tile);
			}
			return list;
		}
	}
	
	public virtual bool getIsDoorOpened ()
	{
		return mIsDoorOpened;
	}
	
	public virtual Tile playerTile {
		get {
			return mPlayerTile;
		}
		set {
			mPlayerTile = value;
		}
	}
}
