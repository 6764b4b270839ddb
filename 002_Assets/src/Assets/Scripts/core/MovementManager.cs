/*
 * Walks the character along the path manager's path, one tile at a time, through a MovementTween.
 * The tween's next-tile callback pops tiles from the front of the path, unlocks the tile being
 * left and plays a step sound for the tile type. The state callbacks switch per-frame updating on
 * and off. When the tween runs out of tiles, Update fires Idle and stops.
 */
using UnityEngine;

[System.Serializable]
public class MovementManager : PathProtocol
{

    MovementTween mMovementTween;

    public float movementSpeed;

    public string grassStepAudioKey;
    public string rockStepAudioKey;
    public string woodStepAudioKey;
    public AudioClip mGrassStepAudio;
    public AudioClip mRockStepAudio;
    public AudioClip mWoodStepAudio;
    public MovementManager()
    {
        movementSpeed = Constants.MOVEMENT_SPEED;

        grassStepAudioKey = "g_Lars_steps_grass_";
        rockStepAudioKey = "g_Lars_steps_rock_";
        woodStepAudioKey = "g_Lars_steps_wood_";
    }

    public override void Start()
    {
        base.Start();
        checkSound();
    }

    public override void checkSound()
    {

        string path = "Core/Sound/";
        string clipName = string.Empty;
        if (mGrassStepAudio == null)
        {
           // Integer Random.Range leaves out its upper bound, so each loaded clip has a suffix
           // from 1 to 4.
           clipName = (grassStepAudioKey + (grassStepAudioKey == "g_Lars_steps_grass_" ? Random.Range(1, 5) : Random.Range(1, 5)));
            mGrassStepAudio = Resources.Load(path + clipName) as AudioClip;
        }

        if (mRockStepAudio == null)
        {
            clipName = rockStepAudioKey + (rockStepAudioKey == "g_Lars_steps_rock_" ? Random.Range(1, 5) : Random.Range(1, 5));
            mRockStepAudio = Resources.Load(path + clipName) as AudioClip;
        }

        if (mWoodStepAudio == null)
        {
            clipName = (woodStepAudioKey + (woodStepAudioKey == "g_Lars_steps_wood_" ? Random.Range(1, 5) : Random.Range(1, 5)));
            mWoodStepAudio = Resources.Load(path + clipName) as AudioClip;
        }

        // Step sounds are played through the audio property, so an AudioSource is added when the
        // object has none.
        if (gameObject.GetComponent<AudioSource>() == null)
            gameObject.AddComponent(typeof(AudioSource));



    }

    public override void Update()
    {
        // update returns true once the callback yields no usable tile. The state machine then
        // moves to Idle and per-frame driving stops.
        if (mMovementTween.update())
        {
            FSMUtil.fireEvent(gameObject, "Idle");
            enabled = false;
        }
    }

    public override void onLeaveStateSearchPath()
    {
        if (mMovementTween != null) mMovementTween.cleanup();
    }

    public override void onEnterStateMoveTotem()
    {
        enabled = false;
    }

    public override void onEnterStateRun()
    {

        // If the path's first tile is locked while a totem is attached, the move is dropped: the
        // state goes back to SearchPath and the path is cleared.
        if (mPathManager && mPathManager.path.Count > 0
            && mPathManager.path[0].locked
            && GetComponent<TotemMoving>().totem != null)
        {
            FSMUtil.fireEvent(gameObject, "SearchPath");
            mPathManager.clearPath();
        }
        else
        {

            // The tween is built once and then reused across runs; its callback always reads the
            // current path.
            if (mMovementTween == null)
            {
                TweenNextTileHandler nextHandler = delegate
                {
                    // The tween locks each tile it heads for, so the tile the character is leaving
                    // is unlocked before the next one is taken.
                    TileUtil.tileFromPosition(gameObject.transform.position).locked = false;
                    Tile tile = mPathManager.popFront();

                    if (tile)
                    {
                        switch (tile.tileType)
                        {
                            case Tile.TILE_TYPE_GRASS:
                                {
                                    if (SettingsManager.sharedInstance.isSoundOn)
                                        audio.PlayOneShot(mGrassStepAudio, 1.0f);
                                    break;
                                }
                            case Tile.TILE_TYPE_ROCK:
                                {
                                    if (SettingsManager.sharedInstance.isSoundOn)
                                        audio.PlayOneShot(mRockStepAudio, 1.0f);
                                    break;
                                }
                            case Tile.TILE_TYPE_WOOD:
                                {
                                    if (SettingsManager.sharedInstance.isSoundOn)
                                        audio.PlayOneShot(mWoodStepAudio, 1.0f);
                                    break;
                                }
                            default:
                                {
                                    break;
                                }
                        }
                    }

                    return tile;
                };

                mMovementTween = new MovementTween(transform, nextHandler, movementSpeed);
            }
            // Updating starts only when there are tiles to walk, or when there is no path manager
            // at all.
            enabled = (mPathManager == null) ? true : mPathManager.path.Count > 0;
            gameObject.GetComponent<TapStopController>().enabled = true;
        }
    }

    public override void onLeaveStateRun()
    {
        enabled = false;
        gameObject.GetComponent<TapStopController>().enabled = enabled;
    }

    public override void onEnterStateStop()
    {
        // In Stop, the component keeps updating only while the tween still has a target tile.
        enabled = (mMovementTween != null && !mMovementTween.isFinished);
    }

    public override void onLeaveStateStop()
    {
        enabled = false;
    }

    public override Tile currentTile
    {
        get
        {
            Tile tile = null;
            // While the character is moving, the current tile is the tile being approached rather
            // than the one underneath.
            if (mMovementTween != null && mMovementTween.nextTile)
                tile = mMovementTween.nextTile;
            else
                tile = (TileUtil.tileFromPosition(gameObject.transform.position));
            return tile;
        }
    }

    public override void updateNextTile(Tile tile)
    {
        if (mMovementTween != null)
            mMovementTween.updateNextTile(tile);
    }
}
