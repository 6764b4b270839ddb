using UnityEngine;

/// <summary>
/// A ray into the scene from the screen point under the finger (the mouse), over all layers or one
/// </summary>
public class RaycastUtil
{
    private RaycastHit mHit;

    public virtual bool screenRaycast()
    {
        return raycast(Physics.DefaultRaycastLayers);
    }

    public virtual bool screenRaycast(string layerName)
    {
        return raycast(1 << LayerMask.NameToLayer(layerName));
    }

    public virtual RaycastHit hit
    {
        get { return mHit; }
    }

    /// <summary>
    /// The screen point the ray starts from; null when nothing touches the screen
    /// </summary>
    protected virtual Vector3? screenPoint
    {
        get { return Input.mousePosition; }
    }

    private bool raycast(int layerMask)
    {
        Vector3? point = screenPoint;
        return point.HasValue && Physics.Raycast(Camera.main.ScreenPointToRay(point.Value), out mHit, Mathf.Infinity, layerMask);
    }
}
