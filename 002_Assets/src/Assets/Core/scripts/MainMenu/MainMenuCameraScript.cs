/*
 * Sets the attached camera's field of view from the screen aspect ratio at start, narrowing it as
 * screens widen: 4:3 (1.33) gets 21, 16:9 (1.78) gets 17, and anything below 1.3 keeps 21.
 */
using UnityEngine;

using System;
using Object = UnityEngine.Object;

[Serializable]
public class MainMenuCameraScript : MonoBehaviour
{
	public void Start()
	{
		int _viewField = 21;
		float currentAspect = ((float)Screen.width) / ((float)Screen.height);
		if(currentAspect >= 1.3f && currentAspect < 1.45f)
		{
			_viewField = 21;
		}
		else if (currentAspect >= 1.45f && currentAspect < 1.55f)
		{
			_viewField = 20;
		}
		else if (currentAspect >= 1.55f && currentAspect < 1.61f)
		{
			_viewField = 19;
		}
		else if (currentAspect >= 1.61f && currentAspect < 1.7f)
		{
			_viewField = 18;
		}
		else if (currentAspect >= 1.7f)
		{
			_viewField = 17;
		}
		Camera _camera = (Camera)GetComponent(typeof(Camera));
		_camera.fieldOfView = _viewField;
	}
}
