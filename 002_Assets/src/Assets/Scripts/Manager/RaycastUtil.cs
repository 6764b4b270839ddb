using UnityEngine;

/// <summary>
/// Луч из точки экрана под пальцем (мышью) в сцену, по всем слоям или по одному слою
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
    /// Точка экрана, из которой идёт луч; null, когда касания нет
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
