/*
 * Mirrors the monster's states with animation, effects and looping sound. Each onEnterState
 * method, named after a MobAI state, cross-fades a clip and toggles the sleep and abuse effects.
 * The sleep sound loops only when sound is on, and the chase and attack states stop and clear it.
 * The death states schedule MobAI's killMonster by name after the death clip's length.
 */
using UnityEngine;


[System.Serializable]
[RequireComponent(typeof(Animation))]
public class MobAnimationController : MonoBehaviour {
    /// <summary>
    /// Cross-fade time in seconds used for every animation switch.
    /// </summary>
    public float animationFadeLength;
	public GameObject sleepEffect;
	public GameObject abuseEffect;
	public GameObject abuseRotator;
	public AudioClip abuseAudio;
	public AudioClip sleepAudio;
	public MobAnimationController () {
	    animationFadeLength = 0.1f;
	}
	
	/// <summary>
	/// останавливаем все аудио
	/// </summary>
	public virtual void  stopSleepSound() {
		// The same reset the chase and attack states do inline: stop, clear the clip and turn off
		// looping.
		audio.Stop ();
		audio.clip = null;
		audio.loop = false;
	}
	
	public virtual void  Start() {
		string path = "Core/Sound/";
		// Replaces any abuse clip set in the inspector with a random variant, 1 or 2.
		string abuseAudioKey = path + "g_ind_start_chase_vo_" + UnityEngine.Random.Range (1, 3);
		abuseAudio = Resources.Load (abuseAudioKey) as AudioClip;
		
		if (SettingsManager.sharedInstance.isSoundOn) {
			audio.clip = sleepAudio;
			audio.loop = true;
			audio.Play ();
		}
	}
	
	/// <summary>
	/// Ругается перед возвращением
	/// </summary>
	public virtual void  onEnterStateWaitForReturn() {
	    animation.CrossFade("abuse", animationFadeLength);
	    sleepEffect.SetActive(false);
	    abuseEffect.SetActive(true);
	    // Counter-rotates the abuse effect against the monster's yaw. The first Rotate clears the
	    // rotator's local y and the second adds 360 minus the world y, so a monster turned to 90°
	    // leaves the rotator at a local 270°. At a yaw of exactly 0 the rotator is left unchanged.
	    if (transform.eulerAngles.y != 0) {
	        abuseRotator.transform.Rotate(new Vector3(0, -Mathf.Abs(abuseRotator.transform.localEulerAngles.y), 0));
	        abuseRotator.transform.Rotate(new Vector3(0, 360 - transform.eulerAngles.y, 0));
	    }
		if (SettingsManager.sharedInstance.isSoundOn) audio.PlayOneShot (abuseAudio);
	}
	/// <summary>
	/// спит после ругательства
	/// </summary>
	public virtual void  onEnterStateWaitForSleep() {
	    animation.CrossFade("idle", animationFadeLength);
	    sleepEffect.SetActive(false);
	    abuseEffect.SetActive(false);
	}
	/// <summary>
	/// Ищет цель
	/// </summary>
    public virtual void  onEnterStateSeekingTarget() {
        animation.CrossFade("savage_empty_idle_00", animationFadeLength);
        sleepEffect.SetActive(true);
		if (SettingsManager.sharedInstance.isSoundOn) {
			audio.clip = sleepAudio;
			audio.loop = true;
			audio.Play ();
		}
        abuseEffect.SetActive(false);
	}
	/// <summary>
	/// Спит
	/// </summary>
    public virtual void  onEnterStateIdle() {
	    animation.CrossFade("savage_empty_idle_00", animationFadeLength);
	    sleepEffect.SetActive(true);
		if (SettingsManager.sharedInstance.isSoundOn) {
			audio.clip = sleepAudio;
			audio.loop = true;
			audio.Play ();
		}
	    abuseEffect.SetActive(false);
	}
	
	/// <summary>
	/// Следует за целью
	/// </summary>
	public virtual void  onEnterStateFollowTarget() {
	    animation.CrossFade("run", animationFadeLength);
	    // Stops and clears the sleep loop; one-shot clips such as footsteps do not use audio.clip.
	    audio.Stop ();
	    audio.clip = null;
	    audio.loop = false;
	    sleepEffect.SetActive(false);
	    abuseEffect.SetActive(false);
	}
	/// <summary>
	/// возращение обратно
	/// </summary>
	public virtual void  onEnterStateFollowBack() {
	    animation.CrossFade("run", animationFadeLength);
	    audio.Stop ();
	    audio.clip = null;
	    audio.loop = false;
	    sleepEffect.SetActive(false);
	    abuseEffect.SetActive(false);
	}
	/// <summary>
	/// атака
	/// </summary>
	public virtual void  onEnterStateDoAttack() {
	    animation.CrossFade("attack", animationFadeLength);
	    sleepEffect.SetActive(false);
	    abuseEffect.SetActive(false);
	    audio.Stop ();
	    audio.clip = null;
	    audio.loop = false;
	}

	public virtual void  onEnterStateDeathFromHit() {
	    animation.CrossFade("shoot_death", animationFadeLength);
	    // killMonster runs only after the full shoot_death clip, and it then adds its own 0.5 s
	    // before Die.
	    CoroutineUtil.runWithDelay(this, animation["shoot_death"].length, "killMonster");
	    sleepEffect.SetActive(false);
	    abuseEffect.SetActive(false);
	}
	
	public virtual void  onEnterStateLightingAttack() {
	    animation.CrossFade("electro_death", animationFadeLength);
	    // Same scheduling as the hit death, timed by the length of electro_death.
	    CoroutineUtil.runWithDelay(this, animation["electro_death"].length, "killMonster");
	    sleepEffect.SetActive(false);
	    abuseEffect.SetActive(false);
	}
}
