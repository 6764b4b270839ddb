/*
 * Turns a press-and-drag on the character into a list of tiles to walk, and starts or cancels the
 * run when the press ends. Update reads mouse or touch input. A press that hits the character's
 * tile or startQuad calls beginPath, which empties the path, seeds it with the current tile and
 * fires "SearchPath". pushBack, popBack and popFront then edit mPath and the marker objects in
 * mMarkerList together. On release, canRun and validateTotemOnStart decide between firing "Run"
 * and clearing the path with "CanceledSearch". The onEnterState/onLeaveState callbacks turn this
 * component and the DrawPath component on and off and clear the path when the character stops or
 * dies.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
public class PathManager : PausableBehavior
{
    private readonly Vector3 MARKER_OFFSET = new Vector3(0,0.164062f,0);
    public GameObject pathMarker;
    /// <summary>
    /// Event name fired on each tile when pushBack adds it to the path without isSilence.
    /// </summary>
    public string appendTileMessage = "AddPathFrom*CharacterName*";
    /// <summary>
    /// Event name fired on each tile as it leaves the path in clearPath, popBack and
    /// onEnterStateRun.
    /// </summary>
    public string removeTileMessage = "RemovePathFrom*CharacterName*";
    /// <summary>
    /// Passed to TileStepsController.appendTileForObject for every non-silent pushBack.
    /// </summary>
    public string characterFolderName = "Lara";
    public GameObject startQuad;
    /// <summary>
    /// When true, entering Idle fires "SearchPath" again and keeps the path instead of clearing it.
    /// Every run or cancel sets it back to false.
    /// </summary>
    public bool isNeedStartSearch = false;
    /// <summary>
    /// Prefix of the tap sound resource name. playRandomSound picks a different number range when
    /// it equals this default.
    /// </summary>
    public string tapHeroKey = "g_Lara_tap_hero_";
    private List<Tile> mPath = null;
    private List<GameObject> mMarkerList = null;
    /// <summary>
    /// Replaced on every new press. processMultitouches stores a TouchRaycastUtil here and later
    /// casts it back to read its fingerId.
    /// </summary>
    private RaycastUtil mRaycastUtil;
    public AudioClip runAudioClip;
    
    /// <summary>
    /// The tile most recently taken off the head by popFront. pushFront puts this tile back, not
    /// its argument.
    /// </summary>
    private Tile mTempTile;
    
    private bool mNeedDestroyLast = false;

    public PathManager()
    {
        mPath = new List<Tile>();
        mMarkerList = new List<GameObject>();
    }
    
    /// <summary>
    /// Runs each frame unless paused. Mouse handling covers three cases: a press starts a path, a
    /// release either runs or cancels it, and the frames with no button held start a run if the
    /// path already qualifies. In every case canRun needs at least three tiles, so the looser Count
    /// checks below still need three. For example, a path of [start, a] never runs.
    /// </summary>
    public override void Update()
    {
        if (isPaused == true)
            return;
        // With multitouch enabled, touches replace all of the mouse handling below.
        if(Input.multiTouchEnabled)
        {
            processMultitouches();
        }
        else if(Input.GetMouseButtonDown(0))
        {   
            mRaycastUtil = new RaycastUtil();
            beginPath();
        }
        else if(Input.GetMouseButtonUp(0))
        {
            drawLineMgr.canContinue = true;
            gameObject.GetComponent<DrawPath>().touchListener.gameObject.SetActive(false);
            // A run needs at least three tiles, canRun to pass, and either no totem or a start
            // that validateTotemOnStart accepts.
            if(mPath.Count > 2 && canRun() &&
               (gameObject.GetComponent<TotemMoving>().totem == null ||
                validateTotemOnStart()))
            {
                validatePath();
                FSMUtil.fireEvent(gameObject,"Run");
                startQuad.SetActive(true);
                isNeedStartSearch = false;
                if(SettingsManager.sharedInstance.isSoundOn)
                    audio.PlayOneShot(runAudioClip);
            }else{
                // A failed release always clears the path. Both branches show startQuad again and
                // reset isNeedStartSearch.
                clearPath();
                startQuad.SetActive(true);
                isNeedStartSearch = false;
                FSMUtil.fireEvent(gameObject,"CanceledSearch");
            }
        }
        else if(!Input.GetMouseButton(0))
        {
            gameObject.GetComponent<DrawPath>().touchListener.gameObject.SetActive(false);
            if(mPath.Count > 1 && canRun())
            {
                if(gameObject.GetComponent<TotemMoving>().totem == null ||
                   validateTotemOnStart() )
                {
                    validatePath();
                    FSMUtil.fireEvent(gameObject,"Run");
                    startQuad.SetActive(true);
                    isNeedStartSearch = false;
                    if(SettingsManager.sharedInstance.isSoundOn)
                        audio.PlayOneShot(runAudioClip);
                }
            }
        }
    }
    
    /// <summary>
    /// Outside path search (drawLineMgr disabled), the first touch that begins this frame and whose
    /// raycast starts a path is tracked, and the scan stops there. During search, only the tracked
    /// finger is read. Ended runs or cancels the path, Canceled always cancels, and other phases do
    /// nothing.
    /// </summary>
    private void processMultitouches()
    {
        if(!drawLineMgr.enabled)
        {
            foreach(Touch currentTouch in Input.touches)
            {
                if(currentTouch.phase == TouchPhase.Began)
                {
                    mRaycastUtil = new TouchRaycastUtil(currentTouch.fingerId);
                    if(beginPath())
                    {    
                        isNeedStartSearch = false;
                        break;
                    }
                }
            }
        }
        else
        {
            foreach(Touch currentTouch in Input.touches)
            {
                // The cast relies on the Began branch having stored a TouchRaycastUtil.
                if( currentTouch.fingerId == (mRaycastUtil as TouchRaycastUtil).fingerId) 
                {
                    if(currentTouch.phase == TouchPhase.Ended)
                    {
                        drawLineMgr.canContinue = true;
                        gameObject.GetComponent<DrawPath>().touchListener.gameObject.SetActive(false);
                        if(mPath.Count > 1 && canRun() &&
                           (gameObject.GetComponent<TotemMoving>().totem == null ||
                            validateTotemOnStart()))
                        {
                            startQuad.SetActive(true);
                            validatePath();
                            FSMUtil.fireEvent(gameObject,"Run");
                            isNeedStartSearch = false;
                            if(SettingsManager.sharedInstance.isSoundOn)
                                audio.PlayOneShot(runAudioClip);
                            break;
                        }
                        else{
                            startQuad.SetActive(true);
                            clearPath();
                            isNeedStartSearch = false;
                            FSMUtil.fireEvent(gameObject,"CanceledSearch");
                                
                            gameObject.GetComponent<DrawPath>().touchListener.gameObject.SetActive(false);
                        }
                    }
                    else if(currentTouch.phase == TouchPhase.Canceled)
                    {
                        drawLineMgr.canContinue = true;
                        startQuad.SetActive(true);
                        clearPath();
                        isNeedStartSearch = false;
                        FSMUtil.fireEvent(gameObject,"CanceledSearch");
                        gameObject.GetComponent<DrawPath>().touchListener.gameObject.SetActive(false);
                    }
                    // The loop stops at the tracked finger whatever its phase, so other touches
                    // are ignored.
                    break;
                }
            }
        }
    }
    
    /// <summary>
    /// Returns true when there is no totem. It also returns true when the path has more than two
    /// tiles and neither of the first two is the totem's tile. Otherwise it defers to the totem's
    /// TotemController.isCanStartPath, and stays true if that component is absent. For example, a
    /// totem standing on mPath[1] hands the decision to the controller.
    /// </summary>
    private bool validateTotemOnStart()
    {
        bool result = true;
        if(gameObject.GetComponent<TotemMoving>().totem != null)
        {
            Tile totemTile = TileUtil.tileFromPosition(gameObject.GetComponent<TotemMoving>().totem.transform.position);
            if(mPath.Count > 2 &&
               mPath[0] != totemTile &&
               mPath[1] != totemTile)
            {
                result = true;
            }
            else if(gameObject.GetComponent<TotemMoving>().totem.GetComponent<TotemController>() != null)
            {
                TotemController totemScript = gameObject.GetComponent<TotemMoving>().totem.GetComponent<TotemController>();
                result = totemScript.isCanStartPath(mPath);
            }
        }
        
        return result;
    }
    
    
    override public bool beginPath()
    {
        return beginPath(null);
    }
    
    /// <summary>
    /// Returns true only when a path was started, which lets processMultitouches stop scanning
    /// touches.
    /// </summary>
    private bool beginPath(Tile selectedTile)
    {
        drawLineMgr.canContinue = true;
        // The "PlayerTouchZone" raycast is tried first. The plain raycast below runs only if it
        // misses, so hit holds the result of whichever raycast hit.
        var isClickOnStartQuad = mRaycastUtil.screenRaycast("PlayerTouchZone");
        if((isClickOnStartQuad || mRaycastUtil.screenRaycast()))
        {
            Tile newTile = selectedTile != null ? selectedTile : TileUtil.tileFromPosition(transform.position);
            
            // Because && binds tighter than ||, two cases are accepted. One is a plain hit on the
            // collider of the tile under the character. The other is a "PlayerTouchZone" hit on
            // startQuad. Both need a tile under the character.
            if( newTile &&
                newTile.gameObject == mRaycastUtil.hit.collider.gameObject && 
                isClickOnStartQuad == false
                || isClickOnStartQuad == true &&
                newTile &&
                mRaycastUtil.hit.collider.gameObject == startQuad)
            {
                var drawLineScript = gameObject.GetComponent<DrawPath>();
                drawLineScript.touchListener.gameObject.SetActive(true);
                drawLineScript.touchListener.gameObject.transform.position = gameObject.transform.position;
                
                // Any earlier path is dropped before the current tile becomes the first entry.
                clearPath();
                pushBack(newTile);
            
                
                gameObject.GetComponent<PlayerPathFSM>().startPath(newTile);
                FSMUtil.fireEvent(gameObject,"SearchPath");
                TutorialManager.sharedInstance.messageFinished(-1,-1,30001);
                return true;
            }
        }
        return false;
    }
    
    
    override public RaycastUtil raycast
    {
        get{return mRaycastUtil;}
    }
    
    /// <summary>
    /// Turns on both this component and path drawing, empties the path, and snaps the character's x
    /// and z to the centre of its tile while keeping its height.
    /// </summary>
    override public void onEnterStateSearchPath()
    {		
        enabled = true;
        mNeedDestroyLast = false;
        drawLineMgr.enabled = true;
        drawLineMgr.canContinue = true;

        clearPath();
        Tile tile = TileUtil.tileFromPosition(transform.position);
        if (tile)
            transform.position = new Vector3(tile.transform.position.x, transform.position.y, tile.transform.position.z);
    }

    override public void onLeaveStateSearchPath()
    {
        enabled = false;
        drawLineMgr.enabled = false;
    }
    
    /// <summary>
    /// Looked up on every access rather than cached.
    /// </summary>
    DrawPath drawLineMgr
    {
        get{return (gameObject.GetComponent(typeof(DrawPath))) as DrawPath;}
    }

    /// <summary>
    /// After the same x/z snap as search, a pending isNeedStartSearch plays "idle2" and goes
    /// straight back to search with the path kept. Otherwise the path is cleared.
    /// </summary>
    override public void onEnterStateIdle()
    {	
        Tile tile = TileUtil.tileFromPosition(transform.position);
        if (tile)
            transform.position = new Vector3(tile.transform.position.x, transform.position.y, tile.transform.position.z);
        enabled = true;
        if(!isNeedStartSearch)
            clearPath();
        else{
            animation.CrossFade("idle2", PlayerAnimationController.ANIMATION_FADE_TIME);
            FSMUtil.fireEvent(gameObject, "SearchPath");
        }
    }

    override public void onLeaveStateIdle()
    {		
        enabled = false;
    }

    public override List<Tile> path
    {
        get { return mPath; }
    }

    override public void clearPath()
    {
        clearPath(null);
    }
    /// <summary>
    /// For each tile this fires the remove message, deselects it through its current factory
    /// component, drops its lighting and removes it from PlayerPathFSM with isSilence false. A
    /// non-null newTile is then added silently, so it gets no TileStepsController call and no
    /// append event.
    /// </summary>
    override public void clearPath(Tile newTile)
    {   
        mNeedDestroyLast = false; 
        foreach(GameObject marker in mMarkerList)
        {   if(marker)
            {
                Destroy(marker);
            }
        }
        mMarkerList.Clear();
        
        foreach(Tile t in mPath) 
        {
            FSMUtil.fireEvent(t.gameObject, removeTileMessage);
            var script = t.transform.gameObject.GetComponent(t.currentFactory) as ITileFactory;
            if (script != null)
                script.deselectTile();
            t.transform.BroadcastMessage("deleteObjectLightingTile", SendMessageOptions.DontRequireReceiver);
            gameObject.GetComponent<PlayerPathFSM>().removeTile(t, false);
            t.gameObject.BroadcastMessage("forceDropLighting", SendMessageOptions.DontRequireReceiver);
        }
        mPath.Clear();
        drawLineMgr.canContinue = true;
        
        if(newTile)
            pushBack(newTile, true);
    }

    override public void pushBack(Tile tile)
    {
        pushBack(tile, false);
    }
     
     /// <summary>
     /// The random tap sound is tried only when the count becomes exactly 3. A non-silent add
     /// assumes the tile has a TileStepsController and passes it the marker list and the path.
     /// </summary>
     override public void pushBack(Tile tile, bool isSilence)
    {
        mPath.Add(tile);
        if(mPath.Count == 3)
            playRandomSound();
        if(!isSilence)
        {
            var script = (TileStepsController)(tile.gameObject.GetComponent(typeof(TileStepsController)));
            script.appendTileForObject(tile.gameObject, gameObject, mMarkerList, mPath, characterFolderName, gameObject.GetComponent<PlayerPathFSM>().isTotem);
            FSMUtil.fireEvent(tile.gameObject, appendTileMessage);
        }
    }

    override public void pushFront(Tile tile)
    {
        if (mTempTile) 
            mPath.Insert(0, mTempTile);
    }

    /// <summary>
    /// With a totem, one tile always stays in the path (minCount 1). The removed head is kept in
    /// mTempTile and returned, except when it was the last tile and a bridge, where null is
    /// returned. The first marker fades out and is dropped. For example, with no totem, [a, b]
    /// returns a and leaves [b].
    /// </summary>
    override public Tile popFront()
    {
        Tile removedTile = null;
        int minCount = (gameObject.GetComponent<TotemMoving>().totem == null)? 0 : 1;
        if (mPath.Count > minCount)
        {
            mTempTile = mPath[0];
            if(mPath.Count == 1 && mPath[0].isBridge)
            {
                removedTile = null;
            }else{
                removedTile = mPath[0];
            }
            mPath.RemoveAt(0);
            if (mMarkerList.Count > 0)
            {
                (mMarkerList[0].GetComponent(typeof(TileAnimationController)) as TileAnimationController).enabled = true;
                (mMarkerList[0].GetComponent(typeof(TileAnimationController)) as TileAnimationController).fadeOut();
                mMarkerList.RemoveAt(0);
            }
        }else if(gameObject.GetComponent<TotemMoving>().totem == null &&
                 mPath.Count == 1 && mPath[0].isBridge)
        {
            removedTile = null;
            mPath.RemoveAt(0);
            if (mMarkerList.Count > 0)
            {
                (mMarkerList[0].GetComponent(typeof(TileAnimationController)) as TileAnimationController).enabled = true;
                (mMarkerList[0].GetComponent(typeof(TileAnimationController)) as TileAnimationController).fadeOut();
                mMarkerList.RemoveAt(0);
            }
        }
        return removedTile;
    }

    override public void popBack()
    {
        popBack(false);
    }
    
    /// <summary>
    /// Removes the last tile, tells PlayerPathFSM and fades the marker at the same index, so
    /// markers are expected to line up with path tiles. If that leaves the path empty, the removed
    /// tile is pushed back with a new marker, so popBack never empties a path on its own.
    /// </summary>
    override public void popBack(bool isSilence)
    {
        Tile newTile = null;
        if (mPath.Count > 0)
        {
            int lastIndex = mPath.Count - 1;
            newTile = mPath[lastIndex];
            (gameObject.GetComponent(typeof(PlayerPathFSM)) as PlayerPathFSM).removeTile(mPath[lastIndex], isSilence);
            FSMUtil.fireEvent(mPath[lastIndex].gameObject, removeTileMessage);
            
            mPath.RemoveAt(lastIndex);
            
            (mMarkerList[lastIndex].GetComponent(typeof(TileAnimationController)) as TileAnimationController).enabled = true;
            (mMarkerList[lastIndex].GetComponent(typeof(TileAnimationController)) as TileAnimationController).fadeOut();
            mMarkerList.RemoveAt(lastIndex);
        }
        
        if(mPath.Count == 0)
        {
            pushBack(newTile);
        }
            
    }

    /// <summary>
    /// Clears the selection visuals and lighting of every tile but leaves the tiles in mPath.
    /// </summary>
    override public void onEnterStateRun()
    {
        foreach(var tile in mPath)
        {
            FSMUtil.fireEvent(tile.gameObject, removeTileMessage);
            var script = (tile.gameObject.GetComponent(tile.currentFactory) as ITileFactory);
            if (script != null)
                script.deselectTile();
            tile.transform.BroadcastMessage("deleteObjectLightingTile", SendMessageOptions.DontRequireReceiver);
        }
    }
    
    private void validatePath()
    {
    }
    
    /// <summary>
    /// Needs three or more tiles and the first two not totemLocked. The third must be free too,
    /// unless a fourth tile exists that is neither totemLocked nor locked. For example, [s, a, b]
    /// with b totemLocked fails, while [s, a, b, c] with only b totemLocked passes.
    /// </summary>
    private bool canRun()
    {
        return (mPath.Count > 2 &&
            !mPath[0].totemLocked &&
            !mPath[1].totemLocked
            && (!mPath[2].totemLocked || (mPath.Count > 3 && !mPath[3].totemLocked && !mPath[3].locked)));
    }
    
    override public void onEnterStateDeath()
    {
        clearPath();
    }
    
    override public void onEnterStateStop()
    {      
        clearPath();
    }
    
    override public void playRandomSound()
    {
        // The integer Range excludes its max, so value is 1 or 2, a 50% chance of playing. The
        // default key picks clip 1 to 3 and any other key picks 1 to 4. The clip is loaded from
        // Resources under "Core/Sound/".
        var value = UnityEngine.Random.Range(1, 3);
        if(value == 2)
        {
            string soudName = "Core/Sound/";
            var resulteSoundName = soudName + tapHeroKey + ( (tapHeroKey == "g_Lara_tap_hero_") ? UnityEngine.Random.Range(1, 4) : UnityEngine.Random.Range(1, 5) );
            AudioClip resultSound = Resources.Load(resulteSoundName) as AudioClip;
            if(SettingsManager.sharedInstance.isSoundOn)
                audio.PlayOneShot(resultSound);
        }
        
    }
}
