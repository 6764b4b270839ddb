using UnityEngine;
using System.Collections;

// Simple class for playing an animation clip when a bridge is destroyed or destroying
[System.Serializable]
public class BridgeAnimationController : MonoBehaviour
{

    /// <summary>
    /// Plays the clip, waits its full length, then removes the bridge. BridgeDestroying is used
    /// when present; otherwise destroyBridge goes by message to any component on this object.
    /// </summary>
    public virtual IEnumerator playDestroyingBridgeAnimation()
    {
        if (animation)
        {
            animation.Play();
            // wait when the animation finished
            yield return new WaitForSeconds(animation.clip.length);
            
            // call bridge destroying 
            if (gameObject.GetComponent<BridgeDestroying>() != null)
            {
                gameObject.GetComponent<BridgeDestroying>().destroyBridge();
            }
            else
            {
                // Unity logs an error if no component here has a destroyBridge method.
                gameObject.SendMessage("destroyBridge");
                Debug.Log("Send message Destroy");
            }

        }

    }

    public virtual void playRecoveringBridgeAnimation()
    {
        if (animation)
        {
            animation.Play();
        }
    }

}
