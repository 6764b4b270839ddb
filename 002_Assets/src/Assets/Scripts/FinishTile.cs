/*
 * Ends a level when enough players reach the exit tile. A player standing on its final path tile
 * gets GoToExit, and the exit turns to face it. The player is added to mPlayerList, loses firing,
 * and finishGame runs 3 s later. finishGame hides the collected players and calls winLevel once
 * numberOfPlayersToWin is reached.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class FinishTile : MonoBehaviour{
	
	public bool isEmpty;
	public int numberOfPlayersToWin;
	
	private List<GameObject> mPlayerList;
	
	[SerializeField]
	private int mInitialAccessibilityMask;
	
	/// <summary>
	/// numberOfPlayersToWin defaults to 2, so one player alone never wins unless this is changed.
	/// </summary>
	public FinishTile(){
		isEmpty = true;
		numberOfPlayersToWin = 2;
		mPlayerList = new List<GameObject>();
		mInitialAccessibilityMask = Tile.RIGHT_TILE | Tile.BOTTOM_TILE | Tile.LEFT_TILE | Tile.TOP_TILE;
	}
	
	public void Start (){
		Tile currentTile = TileUtil.tileFromPosition(gameObject.transform.position);
		currentTile.finishTile = true;
		
		List<Tile> accessibleTiles = new List<Tile>();
		accessibleTiles.Add(currentTile);
		
		if(currentTile.locationX > 0){
			Tile leftTile = TileMap.getSingleton().getTileAt(currentTile.locationX - 1, currentTile.locationY);
			if(!currentTile.isAccessibleTile(leftTile))
				accessibleTiles.Add(leftTile);
		}
		if(currentTile.locationY > 0){
			Tile bottomTile = TileMap.getSingleton().getTileAt(currentTile.locationX, currentTile.locationY - 1);
			if(!currentTile.isAccessibleTile(bottomTile))
				accessibleTiles.Add(bottomTile);
		}
		if(currentTile.locationX < 8){
			Tile rightTile = TileMap.getSingleton().getTileAt(currentTile.locationX + 1, currentTile.locationY);
			if(!currentTile.isAccessibleTile(rightTile))
				accessibleTiles.Add(rightTile);
		}
		if(currentTile.locationY < 5){
			Tile upTile = TileMap.getSingleton().getTileAt(currentTile.locationX, currentTile.locationY + 1);
			if(!currentTile.isAccessibleTile(upTile))
				accessibleTiles.Add(upTile);
		}
	}
	
	public void OnTriggerStay (Collider other){
		checkPlayerState(other.collider.gameObject);
	}
	
	private void checkPlayerState (GameObject obj)
	{
		Tile currentFinishTile = obj.GetComponent<Player>().currentTile;
		Tile currentTile = TileUtil.tileFromPosition(gameObject.transform.position);
		
		MainPlayerFSM mainPlayerFSM = obj.GetComponent<MainPlayerFSM>();

		// A player counts once it is on this tile, is flagged on its last path tile, the tile is
		// not totem-locked and the player is not already collected.
		if (currentFinishTile == currentTile
			&& obj.GetComponent<Player>().isLastTile && !currentTile.totemLocked && !mPlayerList.Contains(obj)) {
			
			// Its physical position can differ from its logical tile. Example: one column to the
			// right (dx = +1) turns the exit to a yaw of 270.
			Tile finalTile = TileUtil.tileFromPosition(obj.transform.position);
			if(finalTile != currentTile){
				isEmpty = false;
				float yDegree = 0;
				if((int)(finalTile.locationX - currentTile.locationX) > 0)
					yDegree = 270;
				else if((int)(finalTile.locationX - currentTile.locationX) < 0)
					yDegree = 90;
				else if((int)(finalTile.locationY - currentTile.locationY) > 0)
					yDegree = 180;
				else if((int)(finalTile.locationY - currentTile.locationY) < 0)
					yDegree = 0;
				
				gameObject.transform.rotation = Quaternion.Euler(0, yDegree, 0);
			}
			
			FSMUtil.fireEvent(obj, "GoToExit");
			
			if(!mPlayerList.Contains(obj))
				mPlayerList.Add(obj);
			// Each new arrival schedules its own finishGame call.
			CoroutineUtil.runWithDelay(this, 3f, "finishGame");
			obj.BroadcastMessage("isFireEnabled", false, SendMessageOptions.DontRequireReceiver);
			obj.GetComponent<FireTimer>().enabled = false;
			if(gameObject.GetComponent<Animator>()){
				gameObject.GetComponent<Animator>().SetBool("exit", true);
				// After 0.91 s, exit clears the Animator flag again.
				CoroutineUtil.runWithDelay(this, 0.91f, "exit");
			}
		}
	}
	
	protected void exit ()
	{
		if(gameObject.GetComponent<Animator>())
			gameObject.GetComponent<Animator>().SetBool("exit", false);
	}
	
	/// <summary>
	/// The win check uses the players collected at run time; players that left the trigger were
	/// already removed in OnTriggerExit.
	/// </summary>
	protected void finishGame (){
		foreach (GameObject player in mPlayerList) { 
			player.SetActive(false); 
		}
		
		Tile finishTile = TileUtil.tileFromPosition(gameObject.transform.position);
		finishTile.locked = false;
		isEmpty = true;
		
		if(mPlayerList.Count >= numberOfPlayersToWin){
			GameObject gameController = GameObject.FindWithTag("GameController");
			GameController gameControllerScript = gameController.GetComponent(typeof(GameController)) as GameController;
			gameControllerScript.winLevel();
			gameObject.SendMessage("finishLevel", SendMessageOptions.DontRequireReceiver);
			mPlayerList.Clear();
		}
	}
	
	/// <summary>
	/// Unlocks the tile on every frame, so no lock on it lasts past the next frame.
	/// </summary>
	public void Update (){
		Tile tile = TileUtil.tileFromPosition(gameObject.transform.position);
		tile.locked = false;
	}
	
	public void OnTriggerExit (Collider other){
		mPlayerList.Remove(other.gameObject);
	}
}
