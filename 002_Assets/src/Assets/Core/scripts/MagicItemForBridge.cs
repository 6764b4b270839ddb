/*
 * While the left mouse button is held, raycasts the pointer onto the Tiles layer and collects each
 * distinct tile under the BridgeTrap's bridge that it passes over. When all of them are collected,
 * it sends instantiateBridge with the recovery state, clears the GameController's magic item flags
 * and disables itself. Releasing the button restarts the collection.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class MagicItemForBridge: MonoBehaviour {
	
	[System.NonSerialized]
		private static LayerMask TILE_LAYER;
	
	private GameObject mBridge;	

	private List<Tile> mTileList;
	private List<Tile> mSelectedTiles; 
	
	private GameObject mGameController;
	
	private string mCurentBridgeState;
	
	public MagicItemForBridge():base(){
		mSelectedTiles = new List<Tile>();
	}

	public virtual void Awake(){
			// Builds a one-bit mask from the Tiles layer index for the raycast in getTile.
			TILE_LAYER = 1 << LayerMask.NameToLayer("Tiles");
	}

	// Use this for initialization
	public virtual void Start () {
		mGameController = GameObject.FindWithTag("GameController");
	}
	
	// Update is called once per frame
	public virtual void Update () {
		if(Input.GetMouseButton(0)){
			mTileList =  (this.GetComponent(typeof(BridgeTrap)) as BridgeTrap).getTilesUnderBridge();
			getTile();
		} else mSelectedTiles = new List<Tile>();
		
		// Turns itself off as soon as the GameController reports the magic item inactive.
		if(!(mGameController.GetComponent(typeof(GameController)) as GameController).isMagicItemActivated) this.enabled = false;
	}
	
	private void getTile(){
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit = new RaycastHit();
		
		if(Physics.Raycast (ray, out hit, Mathf.Infinity, TILE_LAYER.value)) {
			getBridgedata((hit.collider.gameObject.GetComponent(typeof(Tile)) as Tile));
		}
	}
	
	private void getBridgedata(Tile selectedTile){
		// Only tiles in the bridge list count, each one once, so the two counts match exactly when
		// all tiles are covered.
		if(mTileList.Contains(selectedTile) && !mSelectedTiles.Contains(selectedTile)) mSelectedTiles.Add(selectedTile);

		if(mTileList.Count == mSelectedTiles.Count) {
			
			gameObject.SendMessage("instantiateBridge", BridgeTrap.RECOVERY_BRIDGE);
			
			mSelectedTiles = new List<Tile>();
			(mGameController.GetComponent(typeof(GameController)) as GameController).isMagicItemActivated = false;
			
			(mGameController.GetComponent(typeof(GameController )) as GameController).isMagicObject(false);

			GameController.sharedInstance().magicUsed();
			
			this.enabled = false;
		}
	}
}
