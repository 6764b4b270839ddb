/*
 * Destroys the game object carrying this component when destroyBridge is called.
 */
using UnityEngine;

[System.Serializable]
public class BridgeDestroying : MonoBehaviour
{

    public virtual void destroyBridge()
    {
        Destroy(gameObject);
    }
}
