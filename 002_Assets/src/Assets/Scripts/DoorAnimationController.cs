/*
 * Plays a door's open and close animations with optional one-shot sounds, which stay silent until
 * startSoundEffects has been called and sound is on in SettingsManager.
 */
using UnityEngine;

[System.Serializable]
public class DoorAnimationController : MonoBehaviour {
	
	public float openDoorAnimationSpeed;
	public AudioClip openAudio;
	public AudioClip closeAudio;
	
	private bool mCanPlaySound;
	
	public DoorAnimationController(){
		openDoorAnimationSpeed = 7;
	}
	
	public void playOpenDoorAnimation (){
		if(animation){
			if(SettingsManager.sharedInstance.isSoundOn && mCanPlaySound && openAudio)
				audio.PlayOneShot(openAudio, 1.0f);
			
			// The speed is set on every call, so changes to openDoorAnimationSpeed take effect the
			// next time the door opens.
			animation["playOpenDoorAnimation"].speed = openDoorAnimationSpeed;
			animation.Play("playOpenDoorAnimation");
		}
	}
	
	public void playCloseDoorAnimation (){
		if(animation){
			if(SettingsManager.sharedInstance.isSoundOn && mCanPlaySound && closeAudio)
				audio.PlayOneShot(closeAudio, 1.0f);
			
			// WrapMode.Once makes the closing clip play a single time rather than loop.
			animation["playCloseDoorAnimation"].wrapMode = WrapMode.Once;
			animation.Play("playCloseDoorAnimation");
		}
	}
	
	public void startSoundEffects (){
		mCanPlaySound = true;
	}
}
