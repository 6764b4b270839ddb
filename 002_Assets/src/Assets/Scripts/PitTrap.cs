/*
 * Turns a tile into a pit that drops after players step on it. The first Player schedules fire
 * after trapDelay, and later players only join mCollisionObjects. fire waits while a monster has
 * disabled the trap, sends the PitTrap event to each player still listed, drops the tile and
 * destroys it after delayBeforeRemoval.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class PitTrap : BasicTrap{
	public float trapDelay;
	public float delayBeforeRemoval;
	
	List<GameObject> mCollisionObjects;
	
	bool mTemporaryDisabled;
	
	public PitTrap(){
		trapDelay = 1.3f;
		delayBeforeRemoval = 2.0f;
	}
	
	public override void OnTriggerEnter(Collider other) {
		if (other.gameObject.GetComponent<Player>()){
			base.OnTriggerEnter(other);
			
			// The list doubles as a flag: only the first entering player starts the countdown.
			if (mCollisionObjects == null) { 
				mCollisionObjects = new List<GameObject>(); 
				CoroutineUtil.runWithDelay(this, trapDelay, "fire"); 
			}
			
			mCollisionObjects.Add(other.gameObject); 
		}
	}
	
	public override void OnTriggerExit(Collider other) {
		if (other.gameObject.GetComponent<Player>()){
			base.OnTriggerExit (other);
			mCollisionObjects.Remove(other.gameObject);
		}
	}
	
	/// <summary>
	/// When onMonsterEnter has disabled the trap, it checks again every trapDelay seconds until
	/// onDynamicCollisionChanged(false) re-enables it.
	/// </summary>
	public override IEnumerator fire (){
		while (mTemporaryDisabled) yield return new WaitForSeconds(trapDelay);
		
		foreach(GameObject target in mCollisionObjects){
			if(target){
				FSMUtil.fireEvent(target, "PitTrap");
			}
		}
	
		gameObject.BroadcastMessage("fallDown");
		CoroutineUtil.runWithDelay(this, delayBeforeRemoval, "removeFromScene");
	}
	
	/// <summary>
	/// A blocked cost keeps paths off the tile while gravity makes it fall.
	/// </summary>
	protected override void fallDown (){
		gameObject.GetComponent<Tile>().tileCost = Tile.BLOCKED_TILE;
		if(gameObject.rigidbody == null)
			gameObject.AddComponent(typeof(Rigidbody));
		gameObject.rigidbody.useGravity = true;
	}
	
	protected override void removeFromScene (){ 
		Destroy(gameObject);
	}
	
	public override void onMonsterEnter()
	{
		mTemporaryDisabled = true;
	}
	
	public override void onDynamicCollisionChanged (bool value) {
		if(!value)
			mTemporaryDisabled = false;
	}
}
