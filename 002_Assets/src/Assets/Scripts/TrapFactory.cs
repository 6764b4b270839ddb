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
    
    public override ITileFactory create()
    {
        return new TrapFactory();
    }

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
        PlayerState mState = (!isUpdate)? state.clone() : state;
        
        String trapName = mCurrentTrap.name;
        if(trapName == "FireTrap")
        {
            if(!mState.wet)
            {
                mState.isValid = true;
                mIsValid = false;
                
                processFireTrap();
            }else
            {
                mState.wet = false;
                mIsValid = true;
                
                processWaterAndLightinTrap("FireTrap" , "Core/prefabs/LightingTile/BlockedGreenLightingTileWithArrow");
            }
        }
        else if(trapName == "LightingTrap")
        {
            if(!mState.wet)
            {
                mIsValid = true;
                processWaterAndLightinTrap("LightingTrap" , "Core/prefabs/LightingTile/BlockedGreenLightingTileWithArrow");
            }else
            {
                processWaterAndLightinTrap("LightingTrap" , "Core/prefabs/LightingTile/BlockedRedLightingTileWithArrow");
                processWaterAndLightinTrap("FireTrap" , "Core/prefabs/LightingTile/BlockedGreenLightingTileWithArrow");
            
                mState.isValid = false;
                mIsValid = false;
            }
        }
        else if(trapName == "WaterTrap")
        {
            mState.wet = true;
            
            loadLightingTile(this.gameObject.transform.position , "Core/prefabs/LightingTile/BlockedGreenLightingTileWithArrow");
        }
        
        return mState;
    }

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
                loadLightingTile(trap.gameObject.transform.position , "Core/prefabs/LightingTile/BlockedGreenLightingTileWithArrow");
        }
        loadLightingTile(this.gameObject.transform.position , "Core/prefabs/LightingTile/BlockedRedLightingTileWithArrow");
    }
    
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

    private void deselectTrap(UnityEngine.GameObject trap)
    {
        (TileUtil.tileFromPosition(trap.transform.position).GetComponent(typeof(LoaderLightingTile)) as LoaderLightingTile).deleteObjectLightingTile();
    }
    
    private void loadLightingTile(UnityEngine.Vector3 position , String path)
    {
        (TileUtil.tileFromPosition(position).GetComponent(typeof(LoaderLightingTile)) as LoaderLightingTile).loadLightingTileForObject(path);
    }
}
