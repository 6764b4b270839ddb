/*
 * Lets a player push this object along the player's own path. A trigger contact from a child
 * collider of a Player records that player and its PathManager path and fixes a push axis from
 * where the player stands. It then starts a MovementTween, which pulls each following tile through
 * nextTile. nextTile keeps the push on that axis unless canMoveAhead is set, and defers a stop
 * when a locked tile lies ahead. The tracking state is dropped when the tween reports completion,
 * when the player leaves both the Run and MoveTotem states, and on stopMoving or teleportTo.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class TotemController : MonoBehaviour 
{
	public float movementSpeed;
	public bool canMoveAhead;
	public AudioClip moveAudio;
	
	[NonSerialized]
	private const int MOVEMENT_DIRECTION_UNKNOWN = 0;
	[NonSerialized]
	private const int MOVEMENT_DIRECTION_LEFT_RIGHT = 1;
	[NonSerialized]
	private const int MOVEMENT_DIRECTION_TOP_BOTTOM = 2;
	
	private GameObject mCollisedPlayer;
	private List<Tile> mPath;
	private MovementTween mMovementTween;
	
	private int mStartX;
	private int mStartY;
	private int mMovementDirection;
	
	/// <summary>
	/// Set by one nextTile call and acted on by a later one, which then returns null.
	/// </summary>
	private bool mNextTileFail;
	
	/*
	 * Constructor
	 */
	
	public TotemController()
	{
		movementSpeed = Constants.MOVEMENT_SPEED;
		mMovementDirection = MOVEMENT_DIRECTION_UNKNOWN; 
	}
	
	/*
	 * Collision
	 */
	
	public virtual void OnTriggerExit(Collider other)
	{	
		// The player is the parent of the collider that touched this trigger; a collider without a
		// parent is ignored.
		GameObject player = (other.gameObject.transform.parent != null)? other.gameObject.transform.parent.gameObject : null;
		
		if(player && player.GetComponent(typeof(Player)))
            player.BroadcastMessage("flushTotem" , null , SendMessageOptions.DontRequireReceiver);
            
	}
	
	/// <summary>
	/// Checked every frame, but only while the player is in the Run state. A push that can go on
	/// re-enters OnTriggerEnter, which acts only when no player or a different player is recorded;
	/// otherwise the player is told to stop.
	/// </summary>
	public virtual void OnTriggerStay(Collider other)
	{
		GameObject player = (other.gameObject.transform.parent != null)? other.gameObject.transform.parent.gameObject : null;
		
		if(player &&
			player.GetComponent(typeof(Player)) &&
			((player.GetComponent(typeof(MainPlayerFSM)) as MainPlayerFSM)).state == "Run")
		{
			setDirection(other.gameObject);
			
			// nextTile is not a pure query: it can play moveAudio, fire StopMoving and clear the
			// tracking state.
			if(nextTile(true) != null)
				OnTriggerEnter(other);
			else
				FSMUtil.fireEvent(player , "StopMoving");
		}
	}
	
	public virtual void OnTriggerEnter(Collider other)
	{
		GameObject player = (other.gameObject.transform.parent != null)? other.gameObject.transform.parent.gameObject : null;
		
		// The identity check keeps repeated calls from OnTriggerStay from resetting an active
		// push.
		if(player && player.GetComponent(typeof(Player)) && mCollisedPlayer != player)
		{
			mCollisedPlayer = player;
			mPath = (mCollisedPlayer.GetComponent(typeof(PathManager)) as PathManager).path;
		
			player.BroadcastMessage("setupTotem" , this.gameObject , SendMessageOptions.DontRequireReceiver);
			
			setDirection(other.gameObject);
		
			if(nextTile() != null)
			{
				FSMUtil.fireEvent(player , "CollideWithTotem");
                player.BroadcastMessage("setupTotem" , this.gameObject , SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				// With nowhere to push, the player falls back to path searching and the record is
				// dropped, so a later contact can start over.
				FSMUtil.fireEvent(player , "SearchPath");
				
				mCollisedPlayer = null;
				mPath = null;
				
				return;
			}
			
			if(mMovementTween == null)
			{
				// Created once per push; the tween asks nextTile for each step.
				mMovementTween = new MovementTween(this.transform , () => nextTile() , movementSpeed);
				mMovementTween.isTotem = true;
			}
		}
	}
	
	public virtual bool isCanStartPath(List<Tile> path)
	{
		setDirection(mCollisedPlayer);
		
		return(nextTile(true) != null);
	}
	
	/// <summary>
	/// Chooses the axis from the player's tile: the same column means TOP_BOTTOM, otherwise
	/// LEFT_RIGHT. Example: a totem at (3,2) with the player at (3,1) gives TOP_BOTTOM, and with
	/// the player at (2,2) gives LEFT_RIGHT.
	/// </summary>
	public virtual void setDirection(GameObject player)
	{
		Tile currentTile = TileUtil.tileFromPosition(this.gameObject.transform.position);
		Tile targetTile = TileUtil.tileFromPosition(player.transform.position);
		
		mStartX = (int) currentTile.locationX;
		mStartY = (int) currentTile.locationY;
		
		mMovementDirection = (((mStartX == (int)targetTile.locationX))? MOVEMENT_DIRECTION_TOP_BOTTOM : MOVEMENT_DIRECTION_LEFT_RIGHT);
	}

	public virtual Tile nextTile()
	{
		return nextTile(true);
	}
	
	public virtual Tile nextTile(bool fromStart)
	{
		Tile nextTile = getNextTile();
		Tile currentTile = TileUtil.tileFromPosition(this.gameObject.transform.position);
		
		Tile followingTile = nextTile;
		// When the totem already stands on the next path tile and fromStart is set, the tile after
		// it is used for the direction and lock checks.
		if(currentTile == followingTile)
		{
			if(fromStart)
				followingTile = getNextTile(2);
		}
		
		if(mMovementDirection == MOVEMENT_DIRECTION_UNKNOWN)
		{
			mStartX = (int)currentTile.locationX; 
			mStartY = (int)currentTile.locationY;
			
			if(followingTile &&
				mStartX == (int)followingTile.locationX)
				mMovementDirection = MOVEMENT_DIRECTION_TOP_BOTTOM;
			else if(followingTile)
				mMovementDirection = MOVEMENT_DIRECTION_LEFT_RIGHT;
		}
		
		// Without canMoveAhead the push must stay on the start row or column. Example: LEFT_RIGHT
		// with mStartY 2 and a next tile at y 3 ends the push, and null is returned.
		if(!canMoveAhead && nextTile)
		{
			if(nextTile && 
				((mMovementDirection == MOVEMENT_DIRECTION_LEFT_RIGHT && 
					(int)nextTile.locationY == mStartY) ||
				(mMovementDirection == MOVEMENT_DIRECTION_TOP_BOTTOM && 
					(int)nextTile.locationX == mStartX)))
			{
			}else
			{
				FSMUtil.fireEvent(mCollisedPlayer , "StopMoving");
				nextTile = null;
				mMovementTween = null;
				mCollisedPlayer = null;
				mNextTileFail = false;
			}
		}
		
		if(mNextTileFail)
		{
			nextTile = null;
			mMovementDirection = MOVEMENT_DIRECTION_UNKNOWN;
			mStartX = 0;
			mStartY = 0;
		}
		
		// The flag is raised only when the tile ahead is locked and more than two tiles away on
		// both axes, as with offsets (3,3). An offset of 2 or less on either axis never raises it.
		if(followingTile &&
			followingTile.locked &&
			!(Mathf.Abs((int)(followingTile.locationX - currentTile.locationX)) <= 2 || 
			Mathf.Abs((int)(followingTile.locationY - currentTile.locationY)) <= 2))
		{
			mNextTileFail = true;
		}
		
		if(nextTile != null)
			this.audio.PlayOneShot(moveAudio , 1.0f);
			
		return nextTile;
	}
	
	public virtual void stopMoving()
	{
		// Needs a recorded player and path.
		mPath.Clear();
		mCollisedPlayer.BroadcastMessage("flushTotem" , null , SendMessageOptions.DontRequireReceiver);
		mMovementTween = null;
		mCollisedPlayer = null;
		mMovementDirection = MOVEMENT_DIRECTION_UNKNOWN;
		mStartX = 0;
		mStartY = 0;
	}

	public virtual void teleportTo(Transform destination)
	{
		mMovementTween = null;
		mCollisedPlayer = null;
		mMovementDirection = MOVEMENT_DIRECTION_UNKNOWN;
		mStartX = 0;
		mStartY = 0;
	}
	
	private Tile getNextTile()
	{
		return getNextTile(1);
	}
	
	/// <summary>
	/// Reads path[count] when the path is longer than count, the last entry when its length equals
	/// count, and otherwise null. Example: with three entries count 2 gives path[2], with two it
	/// gives path[1], and with one it gives null.
	/// </summary>
	private Tile getNextTile(int count)
	{
		Tile nextTile = null;
	
		if(mPath != null && mPath.Count > count)
			nextTile = mPath[count];
			
		if(mPath != null && mPath.Count == count)
			nextTile = mPath[count - 1];
			
		return nextTile;
	}
	
	public virtual void Update()
	{
		// A true result from the tween's update while a player is attached ends the push. The
		// player gets flushTotem and StopMoving, and the tracking fields reset.
		if(mMovementTween != null &&
			((mMovementTween.update()) && mCollisedPlayer))
		{
		    mCollisedPlayer.BroadcastMessage("flushTotem" , null , SendMessageOptions.DontRequireReceiver);
		    FSMUtil.fireEvent(mCollisedPlayer , "StopMoving");
		    
		    mCollisedPlayer = null;
		    mMovementDirection = MOVEMENT_DIRECTION_UNKNOWN;
			mStartX = 0;
			mStartY = 0;
			mMovementTween = null;
			mNextTileFail = false;
		}
		
        // While no player is attached, the tile under the totem is passed to
        // MovementUtil.moveTowards each frame.
        if(!mCollisedPlayer)
        	MovementUtil.moveTowards(this.gameObject.transform , 
        		TileUtil.tileFromPosition(this.gameObject.transform.position) ,
        		Time.deltaTime ,
        		movementSpeed);
        
        // A player that has left both MoveTotem and Run is released without any message.
        if(mCollisedPlayer &&
        	((mCollisedPlayer.GetComponent(typeof(MainPlayerFSM)) as MainPlayerFSM)).state != "MoveTotem" &&
        	((mCollisedPlayer.GetComponent(typeof(MainPlayerFSM)) as MainPlayerFSM)).state != "Run")
        {
        	mCollisedPlayer = null;
		    mMovementTween = null;
		    mMovementDirection = MOVEMENT_DIRECTION_UNKNOWN;
		    mNextTileFail = false;
		    mMovementDirection = MOVEMENT_DIRECTION_UNKNOWN;
			mStartX = 0;
			mStartY = 0;
        }
	}
}
