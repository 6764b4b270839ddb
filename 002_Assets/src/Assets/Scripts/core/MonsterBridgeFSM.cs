/*
 * Monster version of the bridge handler: it tells the bridge when a monster steps on or off, and
 * whether this monster may destroy it.
 */
using UnityEngine;

[System.Serializable]
public class MonsterBridgeFSM : BridgeFSM
{

    public bool canDestroyBridge;
    public virtual void monsterEnterToTheBridge(GameObject bridge)
    {
        mBridgeTrap = bridge;
        mBridgeTrap.SendMessage("monsterOnTheBridge", true);
        if( canDestroyBridge) mBridgeTrap.SendMessage("canIndianDestroy", true);
    }

    public override void onBridgeLeave(GameObject bridge)
    {
        mBridgeTrap.SendMessage("monsterOnTheBridge", false);
        mBridgeTrap = null;
    }
}
