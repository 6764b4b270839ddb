using UnityEngine;

/// <summary>
/// Пока персонаж идёт, нажатие на него (его зону касания) обрывает путь: он встаёт на следующей клетке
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
