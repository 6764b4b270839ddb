/*
 * Chases a player tile by tile. On entering the follow state it measures the first path with
 * SearchPathComponent and then attacks at once, gives up, or builds a MovementTween that pulls
 * each destination from getDestinationTile. Destinations come from getBestNode, which reruns the
 * search and stops offering tiles once the path has grown more than npcFollowDistance nodes past
 * that first count. Update watches the tween and fires BeginAttack or TargetLost, events that
 * MobAI's table maps from FollowTarget to Attack or WaitForReturn. Footstep clips are reloaded at
 * each state entry.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Следит за выбранной целью, встает рядом, при достижении цели атакует
/// </summary>
[System.Serializable]
public class FollowTarget : MonoBehaviour, IMovementTween {
    /// <summary>
    /// Дистанция следования, которая позволена монстру
    /// </summary>
   public int npcFollowDistance;

    /// <summary>
    /// Скорость следования
    /// </summary>
    public int followSpeed;
    /// <summary>
    /// The chased object, set through setTarget; it must carry a Player component, which the checks
    /// here read.
    /// </summary>
    private GameObject mTarget;
    private MovementTween mMovementTween;
	/// <summary>
	/// Path length in nodes measured when the chase began or was rerouted; getBestNode compares
	/// each new path length against it.
	/// </summary>
	private int mStartStepCount;
	/// <summary>
	/// Own copy of a path from setTargetPath, taken from the front by getNextTile and cleared when
	/// the chase ends.
	/// </summary>
	private List<Tile> mTargetPath;
	/// <summary>
	/// Once set, getNextTile ignores the queued path and always falls back to getBestNode.
	/// </summary>
	private bool mIsFailPath;
   private AudioClip mGrassStepAudio;
	private AudioClip mRockStepAudio;
	private AudioClip mWoodStepAudio;
	public string grassStepAudioKey;
	public string rockStepAudioKey;
	public string woodStepAudioKey;
	
	public FollowTarget() {
		npcFollowDistance = 2;
		followSpeed = 4;
		grassStepAudioKey = "g_ind_steps_grass_";
		rockStepAudioKey = "g_ind_steps_rock_";
		woodStepAudioKey = "g_ind_steps_wood_";
	}
	
	public virtual void  checkSound() {
		string path = "Core/Sound/";
		// Integer Random.Range excludes its upper bound, so each key ends in a variant number from
		// 1 to 4.
		string grassfootKey = path + grassStepAudioKey + (grassStepAudioKey == "g_ind_steps_grass_" ? UnityEngine.Random.Range (1, 5) : UnityEngine.Random.Range (1, 5));
		mGrassStepAudio = Resources.Load (grassfootKey) as AudioClip;
		string rockfootKey = path + rockStepAudioKey + (rockStepAudioKey == "g_ind_steps_rock_" ? UnityEngine.Random.Range (1, 5) : UnityEngine.Random.Range (1, 5));
		mRockStepAudio = Resources.Load (rockfootKey) as AudioClip;
		string woodfootKey = path + woodStepAudioKey + (woodStepAudioKey == "g_ind_steps_wood_" ? UnityEngine.Random.Range (1, 5) : UnityEngine.Random.Range (1, 5));
		mWoodStepAudio = Resources.Load (woodfootKey) as AudioClip;
		// getDestinationTile plays steps through this AudioSource, so one is added if missing.
		if (gameObject.GetComponent<AudioSource>() == null) gameObject.AddComponent (typeof(AudioSource));
	}
	
	public virtual void  setTarget(GameObject target) {
	    mTarget = target;
	}
	
	public virtual void  setTargetPath(List<Tile> path) {
	    // Copying keeps the removals made in getNextTile out of the caller's list.
	    mTargetPath = new List<Tile>(path);
	}
	
	public virtual void  onEnterStateFollowTarget() {
	    mIsFailPath = false;
	    checkSound ();
	    if (mTarget) {
	        // Считаем стартовое число шагов
	        mStartStepCount = 0;
	        SearchPathComponent searchPath = GetComponent(typeof(SearchPathComponent)) as SearchPathComponent;
	        Tile startTile = TileUtil.tileFromPosition(transform.position);
	        Tile targetTile = mTarget.GetComponent<Player>().currentTile;
	        if (targetTile && startTile) {
	            List<Node> allNode = searchPath.StartSearch(startTile, targetTile);
	            // И смотрим количество шагов
	            if (allNode != null && allNode.Count > 0 && mTarget.activeInHierarchy) {
	                mStartStepCount = allNode.Count;
	                // One node or fewer means the target is already next to the monster, so
	                // BeginAttack fires before any tween is built, unless the player has exited.
	                if (mStartStepCount <= 1 && !mTarget.GetComponent<Player>().isExit) {
	                    // Если же игрок сразу оказался рядом, то атакуем сразу
	                    gameObject.transform.LookAt(targetTile.gameObject.transform.position);
	                    FSMUtil.fireEvent(gameObject, "BeginAttack");
	                    enabled = false;
	                    return;
	                }
	            } else {
	                // Reached when the search finds nothing or the target is inactive in the
	                // hierarchy.
	                mMovementTween = null;
	                FSMUtil.fireEvent(gameObject, "TargetLost");
	                enabled = false;
	                return;
	            }
	        }
	        // Also reached when either tile is missing, in which case mStartStepCount stays 0.
	        mTarget.BroadcastMessage("isShowTargetPrefab", true, SendMessageOptions.DontRequireReceiver);
	        if (mMovementTween == null) {
	            // A surviving tween is reused; a new one asks getDestinationTile for each next
	            // tile and moves at followSpeed.
	            mMovementTween = new MovementTween(transform, getDestinationTile, (float)followSpeed);	
	        }
	        enabled = mTarget != null;
	        return;
	    }
	    // With no target the component still enables, and Update then fires TargetLost if no tween
	    // exists.
	    enabled = true;
	}
	
	public virtual void  onLeaveStateFollowTarget() {
	    enabled = false;
	    mTargetPath.Clear();
	    // Dropping the tween makes the next entry build a fresh one.
	    mMovementTween = null;
	}
	
	private Tile getBestNode() {
	    // Возвращаем лучший тайл для следования
	    SearchPathComponent searchPath = GetComponent(typeof(SearchPathComponent)) as SearchPathComponent;
	    Tile startTile = TileUtil.tileFromPosition(transform.position);
	    if (mTarget) {
	        Tile targetTile = mTarget.GetComponent<Player>().currentTile;
	        if (targetTile && startTile) {
	            List<Node> allNode = searchPath.StartSearch(startTile, targetTile);
	            // With mStartStepCount 5 and npcFollowDistance 2, a 7-node path yields its last
	            // node's tile and an 8-node path yields null; so does a path of one node or none.
	            if (allNode != null && allNode.Count > 1 && allNode.Count - mStartStepCount <= npcFollowDistance) {
	                return allNode[allNode.Count - 1].SelectedTile;
	            }
	        }
	    }
	    return null;
	}
	
	// Update is called once per frame
	public virtual void  Update() {
	    // update() is polled each frame, and a true result triggers the decision between attacking
	    // and losing the target.
	    if (mMovementTween != null && mMovementTween.update()) {
	        CheckPlayer checkPlayer = gameObject.GetComponent(typeof(CheckPlayer)) as CheckPlayer;
	        bool isPlayerDied = mTarget.GetComponent<Player>().isDied;
	        bool isPlayerExit = mTarget.GetComponent<Player>().isExit;
	        // Attacks only when CheckPlayer accepts the current tile for the target and the player
	        // is neither dead nor exited; otherwise the path is dropped.
	        if (checkPlayer.checkTile(TileUtil.tileFromPosition(gameObject.transform.position), true, mTarget) && !isPlayerDied && !isPlayerExit) {
	            checkPlayer.rotateCharacter(mTarget);
	            FSMUtil.fireEvent(gameObject, "BeginAttack");
	            enabled = false;
	        } else {
	            FSMUtil.fireEvent(gameObject, "TargetLost");
	            mTargetPath.Clear();
	            enabled = false;
	        }
	    } else if (mMovementTween == null) {
	        FSMUtil.fireEvent(gameObject, "TargetLost");
	        mTargetPath.Clear();
	        enabled = false;
	    } else if (mTarget.GetComponent<Player>().isExit) {
	        FSMUtil.fireEvent(gameObject, "TargetLost");
	        mTargetPath.Clear();
	        gameObject.BroadcastMessage("SetTarget", false, SendMessageOptions.DontRequireReceiver);
	        enabled = false;
	    }
	}
	
	public virtual object movementTween {
        [Boo.Lang.DuckTyped]
        get {
            return mMovementTween;
        }
    }
	
	/// <summary>
	/// Takes the head of mTargetPath while it is reachable and unlocked and no detour has been
	/// flagged. A popped tile that is impassable starts a new search that resets mStartStepCount
	/// and sets mIsFailPath. Otherwise it falls back to getBestNode, and it returns null after
	/// firing BeginAttack when the target is already in reach.
	/// </summary>
	private Tile getNextTile() {
	    Tile nextTile = null;
	    Tile currentTile = TileUtil.tileFromPosition(transform.position);
	    CheckPlayer checkPlayer = gameObject.GetComponent(typeof(CheckPlayer)) as CheckPlayer;
	    if (mTargetPath.Count > 0 && currentTile.isAccessibleTile(mTargetPath[0]) && !mTargetPath[0].locked && !mIsFailPath) {
	        nextTile = mTargetPath[0];
	        mTargetPath.RemoveAt(0);
	        // Обходной путь, если тайл недоступен
	        if (mTarget && (nextTile == null || nextTile.locked || !currentTile.isAccessibleTile(nextTile) || nextTile.impassable)) {
	            nextTile = null;
	            SearchPathComponent searchPath = GetComponent(typeof(SearchPathComponent)) as SearchPathComponent;
	            Tile targetTile = mTarget.GetComponent<Player>().currentTile;
	            if (targetTile && currentTile) {
	                List<Node> allPath = searchPath.StartSearch(currentTile, targetTile);
	                if (allPath != null) {
	                    mStartStepCount = allPath.Count;
	                    mIsFailPath = true;
	                }
	            }
	        } else if (nextTile.locked || !currentTile.isAccessibleTile(nextTile) || nextTile.impassable) nextTile = getBestNode();
	    }
	    if (nextTile == null) nextTile = getBestNode();
	    if (checkPlayer.checkTile(TileUtil.tileFromPosition(gameObject.transform.position), true, mTarget) && !mTarget.GetComponent<Player>().isExit) {
	        checkPlayer.rotateCharacter(mTarget);
	        FSMUtil.fireEvent(gameObject, "BeginAttack");
	        enabled = false;
	    } else return nextTile;
	    return null;
	}
	
	internal Tile getDestinationTile() {
		// Besides choosing the tile, each call plays the footstep clip for that tile's type when
		// sound is on and sends onMonsterEnter to the tile; with no tile, nothing is played or
		// sent.
		Tile bestTile = getBestNode ();
		
		if (bestTile) {
			int typesTile = bestTile.tileType;
			if (typesTile == Tile.TILE_TYPE_GRASS) {
				if (SettingsManager.sharedInstance.isSoundOn) this.audio.PlayOneShot (mGrassStepAudio, 1.0f);
			} else if (typesTile == Tile.TILE_TYPE_ROCK) {
				if (SettingsManager.sharedInstance.isSoundOn) this.audio.PlayOneShot (mRockStepAudio, 1.0f);
			} else if (typesTile == Tile.TILE_TYPE_WOOD) {
				if (SettingsManager.sharedInstance.isSoundOn) this.audio.PlayOneShot (mWoodStepAudio, 1.0f);
			}
			bestTile.SendMessage ("onMonsterEnter", SendMessageOptions.DontRequireReceiver);
		}

		return bestTile;
	}
}
