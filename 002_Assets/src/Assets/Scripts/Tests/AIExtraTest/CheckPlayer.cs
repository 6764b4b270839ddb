/*
 * Checks whether any object tagged Player stands on a given tile, or, when isAccessor is set,
 * whether that tile is accessible from the player's tile. On the first match it sends setTarget to
 * this object and returns true. rotateCharacter turns the object toward the tile under the target,
 * or under itself when the target is null.
 */
using System;
using UnityEngine;

[Serializable]
public class CheckPlayer : MonoBehaviour {
	
	public CheckPlayer() {
	}
	
	public virtual bool checkTile(Tile targetTile, bool isAccessor, GameObject currentTarget) {
		GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
		for(int i = 0; i < players.Length; i++) {
			Player player = players[i].GetComponent<Player>();
			Tile playerTile = player.currentTile;
			// A match on either the player's recorded tile or the tile under its position counts.
			Tile tile = TileUtil.tileFromPosition(player.transform.position);
			bool isTarget = false;
			if(isAccessor) {
				isTarget = playerTile.isAccessibleTile(targetTile);
				if(!(isTarget)) {
					isTarget = playerTile == targetTile;
					if(!(isTarget)) isTarget = targetTile == tile;
				}
			} else {
				isTarget = playerTile == targetTile;
				if(!(isTarget)) isTarget = targetTile == tile;
			}
			if(isTarget) {
				currentTarget = player.gameObject;
				gameObject.SendMessage("setTarget", player.gameObject);
				return true;
			}
		}
		return false;
	}
	
	public virtual void rotateCharacter(GameObject target) {
		GameObject lookTarget = target == null? gameObject : target;
		Tile targetTile = TileUtil.tileFromPosition(lookTarget.transform.position);
		gameObject.transform.LookAt(targetTile.gameObject.transform.position);
	}
}
