/*
 * While the object is seeking, each frame checks whether an allowed target is alive and standing
 * on one of the watched tiles, which are this object's tile and its orthogonal neighbours. On a
 * hit it plays a chase sound, sends setTarget and setTargetPath, plays the wake-up animation and,
 * after awakePause, fires FoundTarget. If no target is seen and the object is off its start tile,
 * it schedules startReturn, which fires RestoreFollowBack. With canAttackAfterLock and an earlier
 * lock, it instead locks onto the target with the shortest searched path. The state hooks enable
 * and disable Update.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class FindTarget : MonoBehaviour {
	public GameObject[] allowedTargets;
	public float awakePause;
	public bool canAttackAfterLock;
	/// <summary>
	/// Holds this object's tile when passable, then its existing left, upper, right and lower
	/// neighbours in that order. There are five slots, and unused ones stay null.
	/// </summary>
	private Tile[] mAwakeNodeList;
	private bool mHideTargetMarker;
	private Tile mStartTile;
	private bool pathFinded;
	private bool mIsActivated;
	private AudioClip mStartFollowAudio;
	
	public FindTarget() {
		awakePause = 2f;
		this.mAwakeNodeList = new Tile[5];
	}
	
	public virtual void Start() {
		refreshAwakeTiles();
		mStartTile = TileUtil.tileFromPosition(gameObject.transform.position);
		// Rounding a random value in 0..1 picks either branch. The voice clip gets suffix 1 or 2,
		// because the integer Range excludes its upper bound.
		string soundKey = Mathf.RoundToInt(UnityEngine.Random.value) != 0? "g_ind_start_chase_act" : "g_ind_start_chase_vo_";
		string soundPath = "Core/Sound/" + soundKey + (soundKey == "g_ind_start_chase_act" ? string.Empty : UnityEngine.Random.Range(1, 3).ToString());
		mStartFollowAudio = Resources.Load(soundPath) as AudioClip;
		if(gameObject.GetComponent<AudioSource>() == null) gameObject.AddComponent(typeof(AudioSource));
	}
	
	public virtual void onEnterStateSeekingTarget() {
		// Update runs only while seeking, and only when there is at least one allowed target.
		enabled = allowedTargets != null && allowedTargets.Length > 0;
		refreshAwakeTiles();
	}
	
	public virtual void onLeaveStateSeekingTarget() {
		enabled = false;
	}
	
	public virtual void awakeFromPause() {
		FSMUtil.fireEvent(gameObject, "FoundTarget");
	}
	
	public virtual void Update() {
		if(mAwakeNodeList == null) enabled = false;
		else {
			{
				GameObject[] targets = allowedTargets;
				int index = 0;
				int length = targets.Length;
				while(index < length) {
					if(targets[index] != null && targets[index].activeInHierarchy) {
						Tile targetTile = TileUtil.tileFromPosition(targets[index].transform.position);
						// A non-null result is taken to mean the target stands on one of the
						// watched tiles.
						Tile foundTile = ArrayUtil.containsObject(mAwakeNodeList, targetTile) as Tile;
						Tile selfTile = TileUtil.tileFromPosition(gameObject.transform.position);
						if(targetTile != null && foundTile != null && selfTile.isAccessibleTile(foundTile) && !targets[index].GetComponent<Player>().isDied) {
							if(SettingsManager.sharedInstance.isSoundOn) audio.PlayOneShot(mStartFollowAudio);
							mIsActivated = true;
							SendMessage("setTarget", targets[index]);
							SendMessage("setTargetPath", targets[index] .GetComponent<PathManager>().path);
							animation.CrossFade("savage_wakeup_idle_02", 0.1f);
							// awakeFromPause is run by name after awakePause. Disabling here stops
							// further checks in the meantime.
							CoroutineUtil.runWithDelay(this, awakePause, "awakeFromPause");
							enabled = false;
							return;
						}
					}
					index++;
				}
			}
			// A return is scheduled only once, because pathFinded blocks repeats until
			// onEnterStateFollowBack clears it.
			if(!canAttackAfterLock && isNeedToReturn() && !pathFinded && isCanReturn()) {
				pathFinded = true;
				animation.CrossFade("savage_wakeup_idle_02", 0.1f);
				CoroutineUtil.runWithDelay(this, awakePause, "startReturn");
			} else if(canAttackAfterLock && mIsActivated) {
				if(findAnyTarget()) {
					if(SettingsManager.sharedInstance.isSoundOn) audio.PlayOneShot(mStartFollowAudio);
					mIsActivated = true;
					animation.CrossFade("savage_wakeup_idle_02", 0.1f);
					CoroutineUtil.runWithDelay(this, awakePause, "awakeFromPause");
					enabled = false;
				}
			}
		}
	}
	
	public virtual void onEnterStateFollowBack() {
		refreshAwakeTiles();
		{
			GameObject[] targets = allowedTargets;
			int index = 0;
			int length = targets.Length;
			while(index < length) {
				if(targets[index] != null) targets[index].BroadcastMessage("isShowTargetPrefab", false, SendMessageOptions.DontRequireReceiver);
				index++;
			}
		}
		pathFinded = false;
	}

	/// <summary>
	/// Rebuilds the watched tiles around the current position. The limits 8 and 5 match those in
	/// SearchPathComponent. At (0,0) with a passable tile, the list becomes self, right, lower.
	/// </summary>
	void refreshAwakeTiles() {
		mAwakeNodeList = null;
		mAwakeNodeList = new Tile[5];
		int index = 0;
		Tile selfTile = TileUtil.tileFromPosition(transform.position);
		if(selfTile && !selfTile.impassable) {
			mAwakeNodeList[index] = selfTile;
			index++;
		}
		if(selfTile) {
			int locationX = ((int)selfTile.locationX);
			int locationY = ((int)selfTile.locationY);
			Tile anotherTile = null;
			if(locationX > 0) {
				anotherTile = TileMap.getSingleton().getTileAt(((uint)(locationX - 1)), ((uint)locationY));
				if(anotherTile) {
					mAwakeNodeList[index] = anotherTile;
					index++;
				}
			}
			if(locationY > 0) {
				anotherTile = TileMap.getSingleton().getTileAt(((uint)locationX), ((uint)(locationY - 1)));
				if(anotherTile) {
					mAwakeNodeList[index] = anotherTile;
					index++;
				}
			}
			if(locationX < 8) {
				anotherTile = TileMap.getSingleton().getTileAt(((uint)(locationX + 1)), ((uint)locationY));
				if(anotherTile) {
					mAwakeNodeList[index] = anotherTile;
					index++;
				}
			}
			if(locationY < 5) {
				anotherTile = TileMap.getSingleton().getTileAt(((uint)locationX), ((uint)(locationY + 1)));
				if(anotherTile) {
					mAwakeNodeList[index] = anotherTile;
					index++;
				}
			}
		}
	}
	
	/// <summary>
	/// True when the current tile differs from the one recorded in Start.
	/// </summary>
	bool isNeedToReturn() {
		Tile currentTile = TileUtil.tileFromPosition(transform.position);
		return !(currentTile.locationX == mStartTile.locationX && currentTile.locationY == mStartTile.locationY);
	}
	
	/// <summary>
	/// Runs a full path search back to the start tile. An empty result means there is no way back.
	/// </summary>
	bool isCanReturn() {
		SearchPathComponent searchPathComponent = ((SearchPathComponent)GetComponent(typeof(SearchPathComponent)));
		Tile currentTile = TileUtil.tileFromPosition(transform.position);
		if(mStartTile && currentTile) {
			List<Node> path = searchPathComponent.StartSearch(currentTile, mStartTile);
			return (path != null && path.Count > 0);
		}
		return false;
	}

	/// <summary>
	/// Run by name after the delay. It disables the component and hands over to the follow-back
	/// state.
	/// </summary>
	protected virtual bool startReturn() {
		enabled = false;
		FSMUtil.fireEvent(gameObject, "RestoreFollowBack");
		return false;
	}

	/// <summary>
	/// Keeps the target with the shortest searched path, and ties keep the earlier target. The
	/// count is read at once, because the search component reuses its result list. The target's own
	/// PathManager path is sent, not the searched one.
	/// </summary>
	protected virtual bool findAnyTarget() {
		GameObject targetGameObject = null;
		List<Tile> minPath = null;
		int minCount = 9000;
		{
			GameObject[] targets = allowedTargets;
			int index = 0;
			int length = targets.Length;
			while(index < length) {
				SearchPathComponent searchPathComponent = ((SearchPathComponent)GetComponent(typeof(SearchPathComponent)));
				Tile targetTile = targets[index].GetComponent<Player>().currentTile;
				Tile tile = TileUtil.tileFromPosition(transform.position);
				if(targetTile && tile) {
					List<Node> path = searchPathComponent.StartSearch(tile, targetTile);
					if(path != null && path.Count > 0 && path.Count < minCount) {
						minCount = path.Count;
						targetGameObject = targets[index] ;
						minPath = targets[index] .GetComponent<PathManager>().path;
					}
				}
				index++;
			}
		}
		if(targetGameObject != null) {
			SendMessage("setTarget", targetGameObject);
			SendMessage("setTargetPath", minPath);
		}
		return targetGameObject != null;
	}
	
	public virtual void Main() {
	}
}
