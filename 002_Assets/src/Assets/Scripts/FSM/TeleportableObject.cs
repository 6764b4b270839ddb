using UnityEngine;

[System.Serializable]
public class TeleportableObject : MonoBehaviour 
{
	/// <summary>
	/// Whether or not teleportation is allowed
	/// </summary>
	private bool mAllowTeleportation;
	
	/// <summary>
	/// Initializes a new instance of the <see cref="TeleportableObject"/> class.
	/// </summary>
	public TeleportableObject()
	{
		mAllowTeleportation = true;
	}
	
	public virtual void onEnterStateRun()
	{
		// Re-enables only when the path has more than two points; otherwise the flag keeps
		// whatever it was.
		if( gameObject.GetComponent<PathManager>().path.Count > 2 )
		{
			mAllowTeleportation = true;
		}
	}
	
	public virtual void onLeaveStateRun()
	{
		mAllowTeleportation = false;
	}
	
	public virtual void teleportTo( Transform destination )
	{
		if( mAllowTeleportation )
		{
			//reset object to idle state
			FSMUtil.fireEvent (gameObject, "Idle");
			// Moved after Idle is fired; the tile at the new position is then activated and the
			// totem reference cleared.
			transform.position = destination.position;
			if( gameObject.GetComponent<DrawPath>() )
				gameObject.GetComponent<DrawPath>().touchListener.activateTile( TileUtil.tileFromPosition( transform.position ));
			if( GetComponent<TotemMoving>() )
				GetComponent<TotemMoving>().totem = null;
		}
	}	
	
	public virtual void allowTeleportation( bool canTeleport )
	{
		mAllowTeleportation = canTeleport;
	}
}
