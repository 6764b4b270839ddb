/*
 * Walks this object back to the tile it stood on in Awake. Entering the follow-back state ends at
 * once with ReturnToStart when the object is already home or no path exists. Otherwise it loads
 * step sounds, builds a MovementTween given getBestNode, enables Update and marks the start tile.
 * Each getBestNode call plays a step sound and recomputes the path to choose the next tile. When
 * the tween's update returns true, CheckPlayer decides between BeginAttack and ReturnToStart.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class FollowBack : MonoBehaviour, IMovementTween {
	private Tile mStartTile;
	private MovementTween mMovementTween;
	private GameObject mStartmarker;
	private bool mStartReached;
	private bool mIsStoped;
	private GameObject mTarget;
	public string grassStepAudioKey;
	public string rockStepAudioKey;
	public string woodStepAudioKey;
	private AudioClip mGrassStepAudio;
	private AudioClip mRockStepAudio;
	private AudioClip mWoodStepAudio;
	
	public FollowBack() {
		this.grassStepAudioKey = "g_ind_steps_grass_";
		this.rockStepAudioKey = "g_ind_steps_rock_";
		this.woodStepAudioKey = "g_ind_steps_wood_";
	}
	
	public virtual void checkSound() {
		string basePath = "Core/Sound/";
		// Both branches give a clip number from 1 to 4, because the integer Range excludes 5.
		string soundPath = basePath + this.grassStepAudioKey + (this.grassStepAudioKey == "g_ind_steps_grass_" ? UnityEngine.Random.Range(1, 5) : UnityEngine.Random.Range(1, 5));
		this.mGrassStepAudio = Resources.Load(soundPath) as AudioClip;
		soundPath = basePath + this.rockStepAudioKey + (this.rockStepAudioKey == "g_ind_steps_rock_" ? UnityEngine.Random.Range(1, 5) : UnityEngine.Random.Range(1, 5));
		this.mRockStepAudio = Resources.Load(soundPath) as AudioClip;
		soundPath = basePath + this.woodStepAudioKey + (this.woodStepAudioKey == "g_ind_steps_wood_" ? UnityEngine.Random.Range(1, 5) : UnityEngine.Random.Range(1, 5));
		this.mWoodStepAudio = Resources.Load(soundPath) as AudioClip;
		if(this.gameObject.GetComponent<AudioSource>() == null) this.gameObject.AddComponent(typeof(AudioSource));
	}

	public virtual void Awake() {
		mStartTile = TileUtil.tileFromPosition(transform.position);
	}
	
	public virtual void setTarget(GameObject target) {
		mTarget = target;
	}
	
	public virtual void onEnterStateFollowBack() {
		Tile currentTile = TileUtil.tileFromPosition(transform.position);
		if(currentTile.locationX == mStartTile.locationX && currentTile.locationY == mStartTile.locationY) {
			mIsStoped = true;
			mStartReached = true;
			FSMUtil.fireEvent(gameObject, "ReturnToStart");
			enabled = false;
		} else {
			mStartReached = false;
			if(!mStartReached) {
				SearchPathComponent searchPathComponent = ((SearchPathComponent)GetComponent(typeof(SearchPathComponent)));
				Tile tile = TileUtil.tileFromPosition(transform.position);
				if(mStartTile && tile) {
					List<Node> path = null;
					// From a bridge tile the forced search is used, which ignores totem locks and
					// tile accessibility.
					if(currentTile.isBridge) path = searchPathComponent.StartForceSearch(tile, mStartTile); else path = searchPathComponent.StartSearch(tile, mStartTile);
					// With no path back, the state ends without moving.
					if(path == null || (path != null && path.Count == 0)) {
						FSMUtil.fireEvent(gameObject, "ReturnToStart");
						mIsStoped = true;
						enabled = false;
						return;
					}
				}
			}
			if(mGrassStepAudio == null) checkSound();
			// The tween is created once and reused, with getBestNode as its delegate.
			if(mMovementTween == null) mMovementTween = new MovementTween(transform, delegate() {
				return this.getBestNode();
			});
			enabled = true;
			instantiateMarker();
		}
	}
	
	public virtual void onLeaveStateFollowBack() {
		if(mStartReached) enabled = false;
		if(mStartmarker) UnityEngine.Object.Destroy(mStartmarker);
	}
	
	/// <summary>
	/// Path lists run from the goal back to the first step, so the last element is the tile next to
	/// the current one. Null means there is no step, either at home or when unreachable.
	/// </summary>
	Tile getBestNode() {
		SearchPathComponent searchPathComponent = ((SearchPathComponent)GetComponent(typeof(SearchPathComponent)));
		Tile tile = TileUtil.tileFromPosition(transform.position);
		if(mStartTile && tile) {
			switch (tile.tileType) {
				case Tile.TILE_TYPE_GRASS:
					if(SettingsManager.sharedInstance.isSoundOn) audio.PlayOneShot(mGrassStepAudio);
					break;
				case Tile.TILE_TYPE_ROCK:
					if(SettingsManager.sharedInstance.isSoundOn) audio.PlayOneShot(mRockStepAudio);
					break;
				case Tile.TILE_TYPE_WOOD:
					if(SettingsManager.sharedInstance.isSoundOn) audio.PlayOneShot(mWoodStepAudio);
					break;
				default:
					break;
			}
			List<Node> path = null;
			if(tile.isBridge) path = searchPathComponent.StartForceSearch(tile, mStartTile); else path = searchPathComponent.StartSearch(tile, mStartTile);
			return path != null && path.Count > 0? path[(path.Count - 1)].SelectedTile : null;
		}
		return null;
	}
	
	public virtual void Update() {
		Tile tile = TileUtil.tileFromPosition(transform.position);
		// On the start tile this sets mStartReached to true; elsewhere the flag keeps its value.
		if(tile.locationX == mStartTile.locationX && tile.locationY == mStartTile.locationY) if(tile.locationX != mStartTile.locationX || tile.locationY != mStartTile.locationY) mStartReached = false; else mStartReached = true;
		if(mMovementTween != null && mMovementTween.update()) {
			CheckPlayer checkPlayer = ((CheckPlayer)gameObject.GetComponent(typeof(CheckPlayer)));
			Tile ownerTile = TileUtil.tileFromPosition(gameObject.transform.position);
			// With isAccessor true, a player on the tile or one from whose tile it is accessible
			// counts.
			if(checkPlayer.checkTile(ownerTile, true, mTarget)) {
				// A player marked isExit is not attacked, and the object heads home instead.
				if(!mTarget.GetComponent<Player>().isExit) {
					checkPlayer.rotateCharacter(mTarget);
					FSMUtil.fireEvent(gameObject, "BeginAttack");
					enabled = false;
				} else {
					mIsStoped = true;
					FSMUtil.fireEvent(gameObject, "ReturnToStart");
					enabled = false;
				}
			} else {
				mIsStoped = true;
				FSMUtil.fireEvent(gameObject, "ReturnToStart");
				enabled = false;
			}
		}
	}
	
	void instantiateMarker() {
		mStartmarker = UnityEngine.Object.Instantiate(Resources.Load("Core/prefabs/StartMarer/temporaryStarMarker")) as GameObject;
		// Parented to the start tile so that the local offset and scale apply relative to it. It
		// is destroyed when the state is left.
		mStartmarker.transform.parent = mStartTile.transform;
		mStartmarker.transform.localPosition = new Vector3(0f, 0f, 2.010483f);
		mStartmarker.transform.localScale = new Vector3(0.5f, 1f, 0.5f);
	}

	public virtual object movementTween {
		get {
			return mMovementTween;
		}
	}
}
