/*
 * Holds the character's trap, death and exit state and answers which tile it is on. Start locks
 * the starting tile. isLastTile reads the PathManager's path.
 */
using System;
using UnityEngine;

[Serializable]
public class Player : MonoBehaviour
{
    private GameObject mCurrentTrapObject = null;
    private bool mIsDied = false;
    private bool mIsExit = false;

    // Use this for initialization
    public virtual void Start()
    {
        TileUtil.tileFromPosition(transform.position).locked = true;
    }

    public virtual void onTrapEnter(GameObject trap)
    {
        mCurrentTrapObject = trap;
    }

    /// <summary>
    /// Clears only when the exiting trap is the stored one. For example, enter A, enter B, exit A
    /// keeps B.
    /// </summary>
    public virtual void onTrapExit(GameObject trap)
    {
        if (mCurrentTrapObject == trap)
            mCurrentTrapObject = null;
    }

    /// <summary>
    /// While MainPlayerFSM is in "Run" and a MovementManager exists, its tile is used. Otherwise
    /// the tile comes from the position.
    /// </summary>
    public virtual Tile currentTile
    {
        get
        {
            Tile result = null;
            
            MovementManager moveMgr = GetComponent<MovementManager>();
            if (moveMgr && GetComponent<MainPlayerFSM>().state == "Run")
                result = moveMgr.currentTile;
            else
                result = TileUtil.tileFromPosition(this.gameObject.transform.position);

            return result;
        }
    }

    public virtual bool isLastTile
    {
        get
        {
            return GetComponent<PathManager>().path.Count == 0;
        }
    }

    public virtual bool isDied
    {
        get{return mIsDied;}
        set{mIsDied = value;}
    }

    public virtual bool isExit
    {
        get{return mIsExit;}
        set{mIsExit = value;}
    }

}
