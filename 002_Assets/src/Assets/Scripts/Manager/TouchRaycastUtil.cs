using UnityEngine;

/// <summary>
/// A ray from the touch point of one finger
/// </summary>
public class TouchRaycastUtil : RaycastUtil
{
    private int mFingerId;

    public TouchRaycastUtil(int fingerId)
    {
        mFingerId = fingerId;
    }

    public virtual int fingerId
    {
        get { return mFingerId; }
    }

    protected override Vector3? screenPoint
    {
        get
        {
            foreach (Touch touch in Input.touches)
                if (touch.fingerId == mFingerId)
                    return touch.position;
            return null;
        }
    }
}
