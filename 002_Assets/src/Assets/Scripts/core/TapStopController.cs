using UnityEngine;

/// <summary>
/// While the character walks, a tap on it (its touch zone) cuts the path short: it stops on the next tile
/// </summary>
[System.Serializable]
public class TapStopController : MonoBehaviour
{
    public virtual void Update()
    {
        PathManager pathManager = GetComponent<PathManager>();
        RaycastUtil raycast = new RaycastUtil();
        if (Input.GetMouseButtonDown(0) && raycast.screenRaycast("PlayerTouchZone")
            && raycast.hit.collider.gameObject == pathManager.startQuad)
            pathManager.clearPath();
    }
}
