/*
 * Base component for the path-related scripts: it finds the PathManager on the same object in
 * Start and declares empty virtual hooks and properties for subclasses to override.
 * RequireComponent makes sure a PathManager is present. By default currentTile is the tile under
 * the transform.
 */
using System;
using UnityEngine;

[Serializable]
[RequireComponent (typeof(PathManager))]
public class PathProtocol : MonoBehaviour 
{
	/// <summary>
	/// Null until Start runs, so subclasses that override Start need to call the base version.
	/// </summary>
	protected PathManager mPathManager;

    // Use this for initialization
    public virtual void Start () 
	{
		mPathManager = GetComponent(typeof(PathManager)) as PathManager;
	}

    // Члены, которые переопределяют DrawPath, TotemMoving и MovementManager
    public virtual void Update() {}
    public virtual void checkSound() {}
    public virtual void setupTotem(GameObject target) {}
    public virtual void flushTotem() {}
    public virtual GameObject totem { get; set; }
    public virtual bool canContinue { get; set; }
    public virtual void onLeaveStateSearchPath() {}
    public virtual void onEnterStateRun() {}
    public virtual void onLeaveStateRun() {}
    public virtual void onEnterStateStop() {}
    public virtual void onLeaveStateStop() {}
    public virtual void onEnterStateMoveTotem() {}
    public virtual void onLeaveStateMoveTotem() {}
    public virtual void updateNextTile(Tile tile) {}
    public virtual Tile currentTile
    {
        get { return TileUtil.tileFromPosition(transform.position); }
    }
}
