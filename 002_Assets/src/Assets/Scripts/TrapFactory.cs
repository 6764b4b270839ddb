/*
 * Tile factory for three traps told apart by GameObject name: FireTrap, LightingTrap and
 * WaterTrap. proccessState carries a wet flag through PlayerState and marks related traps by
 * loading green or red lighting tiles on the tiles under them. Those traps are found through
 * SimpleTrap components, and each tile's LoaderLightingTile does the loading. deselectTile removes
 * the marks again. initialize must run first, since the other calls read the stored trap's name.
 */
using System;
using UnityEngine;

[Serializable]
public class TrapFactory : BasicFactory 
{
    private UnityEngine.GameObject mCurrentTrap;
    private readonly String WET;
    private bool mIsValid;
    
    public TrapFactory()
    {
        WET = "wet";
    }
    
    /// <summary>
    /// Each call yields a fresh, uninitialized instance.
    /// </summary>
    public override ITileFactory create()
    {
        return new TrapFactory();
    }

    /// <summary>
    /// Fire and lightning traps declare "wet" as their output state and the water trap as its inner
    /// state; other names set neither.
    /// </summary>
    public override void initialize(UnityEngine.GameObject trap)
    {
        mIsValid = false;
        mCurrentTrap = trap;
        
        String trapName = mCurrentTrap.name;
        if(trapName == "FireTrap")
            outPutState = WET;
        else if(trapName == "LightingTrap")
            outPutState = WET;
        else if(trapName == "WaterTrap")
            innerState = WET;
    }

    public override void deselectTile()
    {
        String trapName = mCurrentTrap.name;
        if(trapName == "FireTrap")
            processDeselectTrap();
        else if(trapName == "LightingTrap")
            processDeselectTrap();
        else if(trapName == "WaterTrap")
            processDeselectTrap();
    }

    public override PlayerState proccessState( PlayerState state , 
        UnityEngine.GameObject sender , 
        bool isUpdate)
    {
        // Without isUpdate the state is cloned, so the caller's state stays unchanged; with
        // isUpdate it is changed in place.
        PlayerState resultState = (!isUpdate)? state.clone() : state;
        
        String trapName = mCurrentTrap.name;
        // A dry player on fire is marked valid, water traps turn green and this trap turns red. A
        // wet player is dried, and fire traps turn green.
        if(trapName == "FireTrap")
        {
            if(!resultState.wet)
            {
                resultState.isValid = true;
                mIsValid = false;
                
                processFireTrap();
            }else
            {
                resultState.wet = false;
                mIsValid = true;
                
                processWaterAndLightinTrap("FireTrap" , LightingTileConstants.GREEN_ANIMATED_LIGHTING_TILE_WITH_ARROW);
            }
        }
        else if(trapName == "LightingTrap")
        {
            // Dry: lightning traps turn green. Wet: lightning traps turn red, fire traps turn
            // green, and the state becomes invalid.
            if(!resultState.wet)
            {
                mIsValid = true;
                processWaterAndLightinTrap("LightingTrap" , LightingTileConstants.GREEN_ANIMATED_LIGHTING_TILE_WITH_ARROW);
            }else
            {
                processWaterAndLightinTrap("LightingTrap" , LightingTileConstants.RED_ANIMATED_LIGHTING_TILE_WITH_ARROW);
                processWaterAndLightinTrap("FireTrap" , LightingTileConstants.GREEN_ANIMATED_LIGHTING_TILE_WITH_ARROW);
            
                resultState.isValid = false;
                mIsValid = false;
            }
        }
        else if(trapName == "WaterTrap")
        {
            // The water trap wets the player and marks its own tile green.
            resultState.wet = true;
            
            loadLightingTile(this.gameObject.transform.position , LightingTileConstants.GREEN_ANIMATED_LIGHTING_TILE_WITH_ARROW);
        }
        
        return resultState;
    }

    /// <summary>
    /// Marks every SimpleTrap whose name equals trapName; a component's name is its GameObject's
    /// name.
    /// </summary>
    private void processWaterAndLightinTrap(string trapName , String path)
    {
        SimpleTrap[] traps = (SimpleTrap[])(UnityEngine.Object.FindObjectsOfType(typeof(SimpleTrap)));
        foreach(SimpleTrap trap in traps)
        {
            if(trap.name == trapName)
                loadLightingTile(trap.gameObject.transform.position , path);
        }
    }

    private void processFireTrap()
    {
        SimpleTrap[] traps = (SimpleTrap[])(UnityEngine.Object.FindObjectsOfType(typeof(SimpleTrap)));
        foreach(SimpleTrap trap in traps)
        {
            if(trap.name == "WaterTrap")
                loadLightingTile(trap.gameObject.transform.position , LightingTileConstants.GREEN_ANIMATED_LIGHTING_TILE_WITH_ARROW);
        }
        loadLightingTile(this.gameObject.transform.position , LightingTileConstants.RED_ANIMATED_LIGHTING_TILE_WITH_ARROW);
    }
    
    /// <summary>
    /// FireTrap clears marks under water traps, LightingTrap under fire traps, and WaterTrap under
    /// every SimpleTrap.
    /// </summary>
    private void processDeselectTrap()
    {
        SimpleTrap[] traps = (SimpleTrap[])(UnityEngine.Object.FindObjectsOfType(typeof(SimpleTrap)));
        foreach(SimpleTrap trap in traps)
        {
            String currentTrapName = mCurrentTrap.name;
            if(currentTrapName == "FireTrap")
            {
                if(trap.gameObject.name == "WaterTrap")
                    deselectTrap(trap.gameObject);
            }
            else if(currentTrapName == "LightingTrap")
            {
                if(trap.gameObject.name == "FireTrap")
                {
                    mIsValid = false;
                    deselectTrap(trap.gameObject);
                }
            }
            else if(currentTrapName == "WaterTrap")
            {
                deselectTrap(trap.gameObject);
            }
            else
            {
                deselectTrap(trap.gameObject);
            }
        }
    }

    /// <summary>
    /// Both helpers need a tile under the position that carries a LoaderLightingTile.
    /// </summary>
    private void deselectTrap(UnityEngine.GameObject trap)
    {
        (TileUtil.tileFromPosition(trap.transform.position).GetComponent(typeof(LoaderLightingTile)) as LoaderLightingTile).deleteObjectLightingTile();
    }
    
    private void loadLightingTile(UnityEngine.Vector3 position , String path)
    {
        (TileUtil.tileFromPosition(position).GetComponent(typeof(LoaderLightingTile)) as LoaderLightingTile).loadLightingTileForObject(path);
    }
}
