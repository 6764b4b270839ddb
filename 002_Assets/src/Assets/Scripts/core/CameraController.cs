/*
 * Slides the camera vertically to a height chosen from the screen aspect ratio, then activates the
 * game's start bubble. Start waits 0.6 seconds before measuring the screen and working out the
 * speed. Until then the speed is zero, so Update leaves the camera where it is.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class CameraController : MonoBehaviour
{
    private float mCurrentAspectRatio;

    [System.NonSerialized()]const float CAMERA_POSITION_ON_IPAD = 12.0f;
    [System.NonSerialized()]const float CAMERA_POSITION_ON_16x10 = 9.5f;
    [System.NonSerialized()]const float CAMERA_POSITION_ON_11x36 = 11.0f;
    [System.NonSerialized()]const float CAMERA_POSITION_ON_169 = 11.5f;

    private float mEndYCameraPosition;
    private float mDistance;
    private float mCameraSpeed;
    public float time;

    public CameraController()
    {
        time = 15;
    }

    public virtual IEnumerator Start()
    {
        yield return new WaitForSeconds(0.6f);

        mCurrentAspectRatio = ((Screen.width * 1f) / (Screen.height * 1f));

        // Example: 1024x768 gives 1.333, below 1.4, so the end height is 12. 1920x1080 gives
        // 1.7778, which falls in the band below 1.778, so the end height is 11.5.
        if (mCurrentAspectRatio < 1.4f) mEndYCameraPosition = CAMERA_POSITION_ON_IPAD; else
        if (mCurrentAspectRatio < 1.51f) mEndYCameraPosition = CAMERA_POSITION_ON_169; else
        if (mCurrentAspectRatio < 1.6f) mEndYCameraPosition = CAMERA_POSITION_ON_16x10; else
        if (mCurrentAspectRatio < 1.667f) mEndYCameraPosition = CAMERA_POSITION_ON_169; else
        if (mCurrentAspectRatio < 1.775701f) mEndYCameraPosition = CAMERA_POSITION_ON_11x36; else
        if (mCurrentAspectRatio < 1.778f) mEndYCameraPosition = CAMERA_POSITION_ON_169; else mEndYCameraPosition = CAMERA_POSITION_ON_IPAD;

        mDistance = Vector3.Distance(new Vector3(transform.position.x,mEndYCameraPosition,transform.position.z), transform.position);
        // The speed is a step per Update call, because MoveTowards is not scaled by deltaTime.
        // With time 15, the whole move takes about 15 frames.
        mCameraSpeed = mDistance / time;

        if (gameObject.GetComponent<AudioListener>() == null)
            gameObject.AddComponent(typeof(AudioListener));

    }

    public virtual void Update()
    {
        // On the frame after the camera reaches the target, the component disables itself, so
        // activateStartBubble runs just once.
        enabled = transform.position.y != mEndYCameraPosition;
        transform.position = Vector3.MoveTowards(transform.position, 
               new Vector3(transform.position.x,mEndYCameraPosition,transform.position.z), mCameraSpeed);
        if( ! enabled ) GameController.sharedInstance().activateStartBubble();
    }
}
