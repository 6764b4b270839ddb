/*
 * Waits for the length of this object's animation clip, then asks the parent object to instantiate
 * the normal bridge.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class RecoveryBridgeController : MonoBehaviour
{

    public RecoveryBridgeController()
    {
    }

    public virtual IEnumerator Start()
    {
        if (animation)
        {
            yield return new WaitForSeconds(animation.clip.length);
            (gameObject.transform.parent).SendMessage("instantiateBridge", BridgeTrap.NORMAL_BRIDGE);
        }
    }
    public virtual void Main()
    {
    }

}
