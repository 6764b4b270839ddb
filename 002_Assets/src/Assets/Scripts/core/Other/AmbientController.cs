/*
 * Keeps the sound and music objects switched on or off to match the shared settings flags,
 * reapplying them in Awake, Start and every frame, so a settings change shows on the next frame.
 */
using UnityEngine;

[System.Serializable]
public class AmbientController : MonoBehaviour
{
	public GameObject soundGO;
	public GameObject musicGO;

	public virtual void Awake()
	{
		soundGO.SetActive(SettingsManager.sharedInstance.isSoundOn);
		musicGO.SetActive(SettingsManager.sharedInstance.isMusicOn);
	}

	public virtual void Start()
	{
		soundGO.SetActive(SettingsManager.sharedInstance.isSoundOn);
		musicGO.SetActive(SettingsManager.sharedInstance.isMusicOn);
	}

	public virtual void Update()
	{
		soundGO.SetActive(SettingsManager.sharedInstance.isSoundOn);
		musicGO.SetActive(SettingsManager.sharedInstance.isMusicOn);
	}
}
