/*
 * Turns a row of map tiles into a bridge, or a collapsing jungle trap, that falls once a player
 * walks off it while no monster is reported on it. Start picks prefab paths and a fall sound from
 * tilesCount and isTrapTile, registers the object in GameController.magicObjectList and marks the
 * covered tiles as wooden bridge tiles. Trigger callbacks send messages to whatever enters and
 * remember a Player. On exit, instantiateBridge swaps in the destroyed prefab and blocks the
 * tiles. getBridgebyTag reacts to the tag of each spawned prefab, and other objects update the
 * monster flag through monsterOnTheBridge.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class BridgeTrap : MonoBehaviour{
	
	/// <summary>
	/// Only values 1 to 4 set bridge prefab paths and a local offset; any other count leaves the
	/// bridge paths null and makes getLocalBridgePosition throw.
	/// </summary>
	public int tilesCount = 0;
	public bool isHorizontalBridge = false;
	public bool isTrapTile = false;
	public bool canDestroyUnderIndian = false;
	/// <summary>
	/// Its position is the first covered tile; getTiles steps one unit along x or z from here.
	/// </summary>
	public GameObject startPos;
	
	[System.NonSerialized]
	public const string NORMAL_BRIDGE = "Normal";
	[System.NonSerialized]
	public const string DESTROYED_BRIDGE = "Destroyed";
	[System.NonSerialized]
	public const string RECOVERY_BRIDGE = "Recovery";
	
	/// <summary>
	/// Set only from outside through monsterOnTheBridge; while it is true, leaving the trigger
	/// never breaks the bridge.
	/// </summary>
	private bool mIsMonsterOnTheBridge;
	private string mCurrentBridge;
	private Vector3 mStartPosition;
	
	private string mNormalBridgePath;
	private string mDestroyedBridgePath;
	private string mrecoveryBridgePath;
	/// <summary>
	/// Becomes true when the destroyed path is resolved for a real spawn, and false again when the
	/// recovery path is resolved.
	/// </summary>
	private bool isBridgeDestroyed;
	
	private GameController mGameController;
	private	GameObject mPlayer;
	private AudioClip mAudio;
	
	public void Start () {
		mCurrentBridge = "NormalBridge";
		mStartPosition = startPos.transform.position;
		
		if(isTrapTile)
			configureTrapPath();
		else
			configureBridgePath();
	
		// Integer Random.Range excludes its upper bound, so a trap tile picks sound variant 1 or
		// 2.
		int random = 1;
		if(isTrapTile){
			random = Random.Range(1, 3);
			mAudio = Resources.Load("Core/Sound/g_wood_area_fall_" + random) as AudioClip;
		}else{
			if(tilesCount == 1){
				random = Random.Range(1, 2);
				mAudio = Resources.Load("Core/Sound/g_bridge_short_fall_" + random) as AudioClip;
			}else{
				random = Random.Range(1, 2);
				mAudio = Resources.Load("Core/Sound/g_bridge_long_fall_" + random) as AudioClip;
			}
		}
		// PlayOneShot later goes through this object's AudioSource, so one is added if the prefab
		// lacks it.
		if(gameObject.GetComponent<AudioSource>() == null)
			gameObject.AddComponent(typeof(AudioSource));
		
		GameObject gameController = GameObject.Find("GameController");
		mGameController = gameController.GetComponent(typeof(GameController)) as GameController;
		mGameController.magicObjectList.Add(gameObject);
		
		// Needs mStartPosition, so it has to run after startPos is read.
		notifyTiles();
		// Passing preload true resolves the destroyed path without setting isBridgeDestroyed or
		// blocking tiles; the loaded prefab is discarded and only loaded ahead of its first use.
		Resources.Load(getBridgePathByType(DESTROYED_BRIDGE, true));
	}
	
	void configureBridgePath (){
		switch(tilesCount){
			case 1:{
				mNormalBridgePath = "Core/brige/Prefab/1_brige_wood_anim";
				mDestroyedBridgePath = "Core/brige/Prefab/1_brige_wood_des";
				mrecoveryBridgePath = "Core/brige/Prefab/1_brige_wood_recovery";
				break;
			}
			
			case 2:{
				mNormalBridgePath = "Core/brige/Prefab/2_brige_wood_anim";
				mDestroyedBridgePath = "Core/brige/Prefab/2_brige_wood_des";
				mrecoveryBridgePath = "Core/brige/Prefab/2_brige_wood_recovery";
				break;
			}
			
			case 3:{
				mNormalBridgePath = "Core/brige/Prefab/3_brige_wood_anim";
				mDestroyedBridgePath = "Core/brige/Prefab/3_brige_wood_des";
				mrecoveryBridgePath = "Core/brige/Prefab/3_brige_wood_recovery";
				break;
			}
			
			case 4:{
				mNormalBridgePath = "Core/brige/Prefab/4_bridge_anim";
				mDestroyedBridgePath = "Core/brige/Prefab/4_bridge_des";
				mrecoveryBridgePath = "Core/brige/Prefab/4_brige_recovery";
				break;
			}
		}
	}
	
	void configureTrapPath ()
	{
		mNormalBridgePath = "Core/FBX/n_jungle_t_4_4";
		mDestroyedBridgePath = "Core/FBX/n_jungle_t_4_4_fall";
		mrecoveryBridgePath = "Core/FBX/n_jungle_t_4_4_res";
	}
	
	void notifyTiles (){
		List<Tile> tilesUnderBridge = getTilesUnderBridge();
		foreach(Tile tile in tilesUnderBridge){
			tile.isBridge = true;
			tile.tileType = Tile.TILE_TYPE_WOOD;
		}
	}
	
	/// <summary>
	/// Monsters can answer monsterEnterToTheBridge by calling monsterOnTheBridge; a Player is
	/// remembered so that its exit can break the bridge.
	/// </summary>
	public void OnTriggerEnter(Collider other) {
		other.gameObject.SendMessage("monsterEnterToTheBridge", gameObject, SendMessageOptions.DontRequireReceiver);
		if (other.gameObject.GetComponent<Player>()) {
			mPlayer = other.gameObject;
		}
		other.gameObject.SendMessage("onBridgeEnter", gameObject, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Repeats every physics step, so onBridgeEnter keeps being sent for as long as no monster is
	/// flagged.
	/// </summary>
	public void OnTriggerStay(Collider other) {
		other.gameObject.SendMessage("monsterEnterToTheBridge", gameObject, SendMessageOptions.DontRequireReceiver);
		if (!mIsMonsterOnTheBridge) {
			other.gameObject.SendMessage("onBridgeEnter", gameObject, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	/// <summary>
	/// Runs as a coroutine; the monster flag is read only after a 0.01 s wait, so any change made
	/// during that wait counts.
	/// </summary>
	public IEnumerator OnTriggerExit(Collider other) {
		other.gameObject.SendMessage("onBridgeLeave", gameObject, SendMessageOptions.DontRequireReceiver);
		yield return new WaitForSeconds(0.01f);
		if (!isBridgeDestroyed) {
			// Reduces to: no monster AND (canDestroyUnderIndian OR a remembered player). For
			// example, with no monster, no player and canDestroyUnderIndian false, the bridge
			// stays.
			if(canDestroyUnderIndian && ((!mIsMonsterOnTheBridge && mPlayer) || (!mIsMonsterOnTheBridge && !mPlayer)) || (!mIsMonsterOnTheBridge && mPlayer)){
				if(SettingsManager.sharedInstance.isSoundOn)
					audio.PlayOneShot(mAudio, 1.0f);
				blockTilesUnderBridge();
				instantiateBridge(DESTROYED_BRIDGE);
				mPlayer = null;
			}
		}
	}
	
	/// <summary>
	/// Same break as the exit path, but it always needs a remembered player and ignores
	/// canDestroyUnderIndian.
	/// </summary>
	public IEnumerator playerExit()
	{
		yield return new WaitForSeconds(0.01f);
		if (!isBridgeDestroyed && !mIsMonsterOnTheBridge && mPlayer) {
			if(SettingsManager.sharedInstance.isSoundOn)
				audio.PlayOneShot(mAudio, 1.0f);
			blockTilesUnderBridge();
			instantiateBridge(DESTROYED_BRIDGE);
			mPlayer = null;
		}
	}
	
	public void monsterOnTheBridge (bool monster){
		mIsMonsterOnTheBridge = monster;
	}
	
	public bool getIsMonsterOnTheBridge (){
		return mIsMonsterOnTheBridge;
	}

	public void blockTilesUnderBridge (){	
		List<Tile> tilesUnderBridge = getTilesUnderBridge();
		foreach(Tile tile in tilesUnderBridge){
			tile.tileCost = Tile.BLOCKED_TILE;
		}
	}
	
	/// <summary>
	/// A count of 0 is only logged, and the result is an empty list.
	/// </summary>
	public List<Tile> getTilesUnderBridge(){
		if (tilesCount == 0)
			Debug.Log("Count of the tiles in the bridge: " + tilesCount);
		return getTiles(mStartPosition);
	}
	
	/// <summary>
	/// Example: start at (2,0,5), horizontal, 3 tiles gives positions x = 2, 3, 4, all at z = 5.
	/// </summary>
	private List<Tile> getTiles (Vector3 position){
		List<Tile> tiles = new List<Tile>();
		for (int i=0; i<tilesCount; ++i){	
			Vector3 tilePosition = position;
			if (isHorizontalBridge) {
				tilePosition.x += i;
			} else {
				tilePosition.z += i;
			}						
			Tile tileInBridge = TileUtil.tileFromPosition(tilePosition);			
			tiles.Add(tileInBridge);			
		}		
		return tiles;
	}
	
	/// <summary>
	/// Resolving the path first may already set isBridgeDestroyed and block tiles. The current
	/// bridge is then torn down, the new prefab is spawned as a child and its tag is handled. Tile
	/// costs go back to MIN_COST only for NORMAL_BRIDGE.
	/// </summary>
	private void instantiateBridge (string bridgeType){
		string bridgeName = getBridgePathByType(bridgeType, false);
		
		if (gameObject.GetComponent<BridgeDestroying>() != null){
			gameObject.GetComponent<BridgeDestroying>().destroyBridge();
		}else{
			gameObject.BroadcastMessage("destroyBridge", SendMessageOptions.DontRequireReceiver);
			Debug.Log("broadcast message Destroy && instantiate new at " + bridgeName);
		}
		
		GameObject bridge = Instantiate(Resources.Load(bridgeName)) as GameObject;
		bridge.transform.parent = gameObject.transform;
		bridge.transform.localPosition = getLocalBridgePosition();
		bridge.transform.localRotation = Quaternion.Euler(0,0,0);
		getBridgebyTag (bridge);
		if (bridgeType == NORMAL_BRIDGE){
			List<Tile> tilesUnderBridge = getTilesUnderBridge();
			foreach(Tile tile in tilesUnderBridge){
				tile.tileCost = Tile.MIN_COST;
			}
		}
	}
	
	/// <summary>
	/// The offset is z = tilesCount - 1; for example, 3 tiles gives (0,0,2).
	/// </summary>
	private Vector3 getLocalBridgePosition (){
		Vector3 localPosition = new Vector3();
		switch(tilesCount){
			case 1:{
				localPosition = new Vector3(0, 0, 0);
				break;
			}
			case 2:{
				localPosition = new Vector3(0, 0, 1);
				break;
			}
			
			case 3:{
				localPosition = new Vector3(0, 0, 2);
				break;
			}
			
			case 4:{
				localPosition = new Vector3(0, 0, 3);
				break;
			}
			default:{
				throw new System.Exception("Wrong count of tiles");
			}
		}
		
		return localPosition;
	}
	
	/// <summary>
	/// With preload false, DESTROYED_BRIDGE and RECOVERY_BRIDGE also change isBridgeDestroyed, and
	/// DESTROYED_BRIDGE blocks the tiles; an unknown type throws.
	/// </summary>
	private string getBridgePathByType(string type, bool preload){
		string pathToBridge = null;
		switch(type){
		case NORMAL_BRIDGE:{
			pathToBridge = mNormalBridgePath;
			break;
		}
		
		case DESTROYED_BRIDGE:{
			pathToBridge = mDestroyedBridgePath;
			if(!preload){
				isBridgeDestroyed = true;
				blockTilesUnderBridge();
			}
			break;
		}
		case RECOVERY_BRIDGE:{
			pathToBridge = mrecoveryBridgePath;
			if(!preload)
				isBridgeDestroyed = false;
			break;
		}
		default:{
			throw new System.Exception("Invalid type of bridge");
		}
		}
		return pathToBridge;
	}
	
	/// <summary>
	/// A prefab tagged NormalBridge is at once replaced by the destroyed one. A DestroyedBridge
	/// plays its fall animation and, while the controller's magic item is active, enables
	/// MagicItemForBridge and glow.
	/// </summary>
	private void getBridgebyTag (GameObject bridge){
		mCurrentBridge = bridge.transform.tag;
		switch(mCurrentBridge){
		case "NormalBridge":{
			instantiateBridge(DESTROYED_BRIDGE);
			break;
		}
		case "DestroyedBridge":{
			gameObject.BroadcastMessage("playDestroyingBridgeAnimation");
			if(mGameController.isMagicItemActivated){
				MagicItemForBridge mii = GetComponent(typeof(MagicItemForBridge)) as MagicItemForBridge;
				mii.enabled = true;
				gameObject.BroadcastMessage("activateGlowEffect", SendMessageOptions.DontRequireReceiver);
			}
			break;
		}
		}
	}
	
	public string getCurrentBridge(){
		return mCurrentBridge;
	}
	
	/// <summary>
	/// Only resets the GameController magic flags; this bridge's own state is left as it is.
	/// </summary>
	public void deactivateGlowBridge(){
		mGameController.isMagicObject(false);
		mGameController.isMagicItemActivated = false;
	}
	
	public bool getIsBridgeDestroyed (){
		return isBridgeDestroyed;
	}
	
	public void canIndianDestroy (bool isCan){
		canDestroyUnderIndian = isCan;
	}
}
