/*
 * Builds the player's path while the mouse button is held over a touch zone. Each frame it
 * raycasts the touch layer and turns the hit into a tile. It then extends the path with that tile,
 * pops the last tile when the finger moves back onto the previous one, or refreshes the highlight.
 * Each added tile goes to both the path manager and PlayerPathFSM.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class DrawPath : PathProtocol
{
    List<Tile> mDoorTiles;
    bool mCanContinue;

    public TouchZoneListener touchListener;

    public AudioClip addAudioClip;
    public DrawPath()
    {
        mDoorTiles = new List<Tile>();
        mCanContinue = true;
    }

    public override void Update()
    {
        RaycastUtil raycast = mPathManager.raycast;

        bool raycastResult = raycast.screenRaycast("PlayerTouchZone");
        if (raycastResult)
        {
            if (Input.GetMouseButton(0))
            {
                // A touch on the start quad maps to the tile under the player; any other hit is
                // passed through the touch listener's validation.
                Tile tile = (raycast.hit.collider.gameObject != mPathManager.startQuad) ? touchListener.validateTileForObject(raycast.hit.collider.gameObject) : TileUtil.tileFromPosition(transform.position);

                List<Tile> path = mPathManager.path;

                // Moving back onto the second-to-last tile undoes one step. For example, with the
                // path A, B, C, touching B pops C.
                if (path.Count > 1 && path[path.Count - 2] == tile)
                {
                    mPathManager.popBack();
                    touchListener.activateTile(tile);
                }

                // A path of at most one tile turns per-tile validation off again, so the next tile
                // is accepted without asking PlayerPathFSM.
                if( path != null && path.Count <= 1 )
                    mCanContinue = true;

                bool isTileCanContinue = !mCanContinue ? gameObject.GetComponent<PlayerPathFSM>().validateNextTile(tile) : mCanContinue ;

                if (tile && !tile.impassable
                    && isTileCanContinue != false)
                {
                    Tile lastTile = path.Count <= 0 ? tile : path[path.Count - 1];
                    // The first two tiles are added without an adjacency check; after that, a tile
                    // is added only if it is a successor of the last one.
                    if ((lastTile != tile && lastTile.isSuccessor(tile)) || path.Count == 0 || path.Count == 1)
                    {
                        touchListener.activateTile(tile);
                        
                        // No sound is played for the first two tiles.
                        if(path.Count > 1 && SettingsManager.sharedInstance.isSoundOn ) 
                            audio.PlayOneShot(addAudioClip, 1.0f);
                        
                        mPathManager.pushBack(tile);
                        gameObject.GetComponent<PlayerPathFSM>().addTile(tile);
                    }
                }
                else if ( !isTileCanContinue && path.Count > 0 && path.Count <= 2 && path[path.Count - 1] != tile ) // last and before last tiles can add to path
                    touchListener.deactivateListenZones(path.Count <= 0 ? null : path[path.Count - 1]);
                else if (path != null && path.Count > 0 && path[path.Count - 1] == tile)
                    touchListener.activateTile(tile);

            }
        }
    }

    public override bool canContinue
    {
        get { return mCanContinue; }
        set { mCanContinue = value; }
    }
}
