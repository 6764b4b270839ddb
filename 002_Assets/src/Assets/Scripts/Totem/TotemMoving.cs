/*
 * Moves this object together with a totem, tile by tile along the PathManager path, through a
 * MovementTween, and plays a step sound for the surface of each tile. onEnterStateMoveTotem
 * enables the component, puts two tiles at the front of the path, builds the per-tile callback and
 * creates the tween. Update then advances the tween until it reports completion, fires StopMoving
 * and disables the component. The callback ends the move early when the path runs down to one
 * tile, or one step after it finds that the next tile is locked. onLeaveStateMoveTotem clears the
 * tween and the flag and snaps the object to its tile.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class TotemMoving : PathProtocol {
    private MovementTween mMovementTween = null;
    public float movementSpeed = 0.8f;

    public String grassStepAudioKey = "g_Lars_steps_grass_";
    public String rockStepAudioKey = "g_Lars_steps_rock_";
    public String woodStepAudioKey = "g_Lars_steps_wood_";

    public AudioClip mGrassStepAudio;
    public AudioClip mRockStepAudio;
    public AudioClip mWoodStepAudio;

    private GameObject mTotem;
    private bool mNextTileFail = false;

    public override void Start() {
        base.Start();
        checkSound();
    }

    public override void checkSound() {
        String path = "Core/Sound/";
        // Both branches choose the same way: Random.Range with int arguments gives a suffix from 1
        // to 4. The clip is chosen once, so this object keeps one step clip per surface until
        // checkSound runs again.
        String stepAudioPath = grassStepAudioKey + ( grassStepAudioKey == "g_Lars_steps_grass_" ? UnityEngine.Random.Range(1, 5) : UnityEngine.Random.Range(1,5) );
        mGrassStepAudio = Resources.Load(path + stepAudioPath) as AudioClip;

        stepAudioPath = rockStepAudioKey + ( rockStepAudioKey == "g_Lars_steps_rock_" ? UnityEngine.Random.Range(1, 5) : UnityEngine.Random.Range(1,5) );
        mRockStepAudio = Resources.Load(path + stepAudioPath) as AudioClip;

        stepAudioPath = woodStepAudioKey + ( woodStepAudioKey == "g_Lars_steps_wood_" ? UnityEngine.Random.Range(1, 5) : UnityEngine.Random.Range(1,5) );
        mWoodStepAudio = Resources.Load(path + stepAudioPath) as AudioClip;

        // PlayOneShot in the step callback plays through the audio property, so an AudioSource is
        // added if none is present.
        if (gameObject.GetComponent<AudioSource>() == null) {
            gameObject.AddComponent(typeof(AudioSource));
        }

    }

    public override void Update() {
        // A true result from update() means the tween has finished. The component then disables
        // itself until the next onEnterStateMoveTotem.
        if (mMovementTween != null && mMovementTween.update()) {
            FSMUtil.fireEvent(gameObject, "StopMoving");
            enabled = false;
        }
    }

    public override void setupTotem(GameObject target) {
        mTotem = target;
    }

    public override void flushTotem() {
        mTotem = null;
    }

    public override GameObject totem {
        get { return mTotem; }
        set { mTotem = value; }
    }

    public override void onEnterStateMoveTotem() {
        enabled = true;
        mPathManager = (PathManager) gameObject.GetComponent(typeof(PathManager));

        Tile targetTile = TileUtil.tileFromPosition(gameObject.transform.position);
        // Two tiles go in through pushFront: first the tile under this object, then the Player
        // component's current tile.
        mPathManager.pushFront(targetTile);
        mPathManager.pushFront(GetComponent<Player>().currentTile);

        // Called by the tween for each step; its return value is the tile to move to, and null
        // means stop.
        TweenNextTileHandler block =
        delegate {
            Tile tileUnderTotem = TileUtil.tileFromPosition(gameObject.transform.position);
            // Releases the lock on the tile being left before choosing the next one.
            tileUnderTotem.locked = false;

            Tile currentTile = null;
            List<Tile> path = mPathManager.path;

            // Set on the previous step when path[1] was locked. The move stops here: the totem is
            // told to stop, StopMoving fires and the totem reference is dropped.
            if (mNextTileFail) {
                currentTile = null;
                if (mTotem) {
                    mTotem.BroadcastMessage("stopMoving", SendMessageOptions.DontRequireReceiver);
                }
                FSMUtil.fireEvent(gameObject, "StopMoving");
                mTotem = null;
                return currentTile;
            }

            // Advances only when there are at least two entries and the front tile is not
            // impassable; the popped tile also picks the step sound.
            if (path != null && mPathManager.path.Count >= 2 && !path[0].impassable) {
                currentTile = mPathManager.popFront();

                if (currentTile) {
                    switch (currentTile.tileType) {
                    case ( int )Tile.TileType.Grass1:
                        if (SettingsManager.sharedInstance.isSoundOn) {
                            audio.PlayOneShot(mGrassStepAudio, 1.0f);
                        }
                        break;
                    case ( int )Tile.TileType.RockTile:
                        if (SettingsManager.sharedInstance.isSoundOn) {
                            audio.PlayOneShot(mRockStepAudio, 1.0f);
                        }
                        break;
                    case ( int )Tile.TileType.Platform:
                        if (SettingsManager.sharedInstance.isSoundOn) {
                            audio.PlayOneShot(mWoodStepAudio, 1.0f);
                        }
                        break;
                    }
                }
            } else if (mPathManager.path.Count == 1) {
                mPathManager.clearPath();
                FSMUtil.fireEvent(gameObject, "StopMoving");
                mTotem = null;
            }

            // Looks one tile ahead, so a locked tile there stops the move on the next callback
            // instead of being entered.
            if (mPathManager.path.Count > 1 && mPathManager.path[1].locked) {
                mNextTileFail = true;
            }
            return currentTile;

        };


        mMovementTween = new MovementTween(transform, block, movementSpeed);
        
        // The object must carry a TapStopController, which is switched on for the length of the
        // move.
        gameObject.GetComponent<TapStopController>().enabled = true;
    }

    public override void onLeaveStateMoveTotem() {
        // Clearing the tween stops Update from advancing it. Resetting the flag keeps the next
        // move from stopping at once.
        mMovementTween = null;
        mNextTileFail = false;
		
		Tile tileUnderTotem = TileUtil.tileFromPosition(transform.position);
		if (tileUnderTotem) {
    		// Snaps to the tile centre on x and z while keeping the current height.
    		transform.position = new Vector3(tileUnderTotem.transform.position.x, transform.position.y, tileUnderTotem.transform.position.z);			
		}
    }
}
