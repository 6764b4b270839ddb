using UnityEngine;


/**
 * The movement tween is a visual tween which drives the object 
 * assigned to it along a given set of tiles each frame.
 * 
 * Instantiated with a target, and a tween handler which allows
 * access to the next tiles at any given time.
 *
 * After the first call to update with the movement tween,
 * the object will start moving (from its current position).
 *
 * Call update each frame to drive the object from its current
 * position to the next tile position.
 */


public delegate Tile TweenNextTileHandler();

[System.Serializable]
public class MovementTween
{

    private readonly Transform mTarget;
    private readonly TweenNextTileHandler mNextTileHandler;
    private readonly float mMovementSpeed;

    private Tile mNextTile;

    public bool isTotem;

    private bool mIsCharacter;
    /// <summary>
    /// This overload leaves mIsCharacter false, so the object never enters a locked tile, even one
    /// locked only by a totem.
    /// </summary>
    public MovementTween(Transform target, TweenNextTileHandler nextTileHandler)
    {
        mIsCharacter = true;
        mTarget = target;
        mNextTileHandler = nextTileHandler;
        mMovementSpeed = Constants.MOVEMENT_SPEED;
        mIsCharacter = false;
    }

    public MovementTween(Transform target, TweenNextTileHandler nextTileHandler, float movementSpeed)
    {
        mIsCharacter = true;
        mTarget = target;
        mNextTileHandler = nextTileHandler;
        mMovementSpeed = movementSpeed;
    }

    /**
     * Call each frame to allow the object to move to the next tile.
     */
    public virtual bool update()
    {
        // Returns true only on the frame when no next tile can be obtained.
        bool isFinished = false;
        if (mNextTile == null)
        {
            mNextTile = getNextTile();
            if (mNextTile != null)
            {
                // Characters lock the tile they move onto. Totems mark it totemLocked instead, and
                // characters may still enter such a tile.
                mNextTile.locked = !isTotem ;
                mNextTile.totemLocked = isTotem;
            }
            else
            {
                isFinished = true;
            }
        }

        // The returned tile replaces mNextTile; when it comes back null, the next update asks the
        // handler again.
        if (!isFinished)
            mNextTile = MovementUtil.moveTowards(mTarget, mNextTile, Time.deltaTime, mMovementSpeed);
        return isFinished;
    }

    private Tile getNextTile()
    {
        Tile tile = mNextTileHandler.Invoke();
        Tile nextTile = null;



        if (tile != null)
        {

            Tile currentTile = TileUtil.tileFromPosition(mTarget.position);

            // A tile equal to the current one is skipped by asking again, until a different tile
            // or null arrives. Totems accept any tile. Others need one that is passable,
            // reachable, and free or only totem-locked; otherwise the result is null and the tween
            // finishes.
            if (!isTotem && currentTile == tile)
                nextTile = getNextTile();
            else if (isTotem == true || !tile.impassable &&
                (!tile.locked || tile.locked && tile.totemLocked && mIsCharacter) &&
                (currentTile != null && currentTile.isAccessibleTile(tile)))
            {
                MovementUtil.lookToTile(mTarget, tile);
                nextTile = tile;
            }
        }

        return nextTile;
    }

    public virtual void cleanup()
    {
        mNextTile = null;
    }


    public virtual bool isFinished
    {
        get { return this.mNextTile == null; }
    }

    public virtual Tile nextTile
    {
        get { return this.mNextTile; }
    }

    /// <summary>
    /// Redirects to the given tile and takes one step right away, so the turn shows this frame.
    /// </summary>
    public virtual void updateNextTile(Tile tile)
    {
        this.mNextTile = tile;
        MovementUtil.lookToTile(mTarget, mNextTile);
        mNextTile = MovementUtil.moveTowards(mTarget, mNextTile, Time.deltaTime, mMovementSpeed);
    }
}
