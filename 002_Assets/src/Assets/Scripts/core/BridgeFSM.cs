/*
 * Remembers the bridge the player is on and, when the player stays idle there for trapTimeOut
 * seconds with no monster on it, springs the bridge trap. Other state-entry callbacks set the
 * running flag or forward falling and exit events to that bridge.
 */
using UnityEngine;

[System.Serializable]
public class BridgeFSM : MonoBehaviour
{

    public float trapTimeOut = 1.5f;

    protected GameObject mBridgeTrap;

    private BridgeTrap mBridgeTrapComponent;

    private bool mIsPlayerRun;

    public virtual void onBridgeEnter(GameObject bridge)
    {
        mBridgeTrap = bridge;
        mBridgeTrapComponent = mBridgeTrap.GetComponent<BridgeTrap>();
    }

    public virtual void onBridgeLeave(GameObject bridge)
    {
        mBridgeTrap = null;
    }

    public virtual void onEnterStateIdle()
    {
        mIsPlayerRun = false;
        // Restarts the trap timer, so the wait counts from the latest entry into Idle.
        StopAllCoroutines();
        CoroutineUtil.runWithDelay(this, trapTimeOut, trapAction);
    }

    public virtual void onEnterStateRun()
    {
        mIsPlayerRun = true;
    }

    private void trapAction()
    {
        // Springs only if the player is still on a bridge, no monster is on it and the player has
        // not entered Run since going idle.
        if( mBridgeTrap && !mBridgeTrapComponent.getIsMonsterOnTheBridge() && !mIsPlayerRun)
        {
            collider.isTrigger = true;

            GetComponent<Player>().isDied = true;
            FSMUtil.fireEvent(gameObject, "BridgeTrap");
            mBridgeTrapComponent.blockTilesUnderBridge();
        }
    }

    public virtual void onEnterStateFallingOnTheBridge()
    {
        if (mBridgeTrap)
            mBridgeTrap.SendMessage("instantiateBridge", BridgeTrap.DESTROYED_BRIDGE);
    }

    public virtual void onEnterStateEnterExit()
    {
        if (mBridgeTrap)
            mBridgeTrap.BroadcastMessage("playerExit", SendMessageOptions.DontRequireReceiver);
    }
}
