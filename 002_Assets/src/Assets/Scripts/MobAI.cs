/*
 * Runs a monster's behaviour as a finite-state machine: Awake picks random sound variants and
 * declares the states and events, and the onEnterState and onLeaveState methods carry each state's
 * actions. The main loop goes from SeekingTarget to FollowTarget, and after a lost target through
 * WaitForReturn, FollowBack and WaitForSleep back to SeekingTarget; Attack branches off both chase
 * states. Timed states are coroutines that fire their own exit event after a delay. setTarget must
 * run before Attack or Death use the player.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// фсм для монстра
/// </summary>
[System.Serializable]
public class MobAI : FiniteStateMachine {
	/// <summary>
	/// снаряд монстра
	/// </summary>
	public GameObject bullet;
	private GameObject mTargetPlayer;
	private AudioClip mSleepAudio;
	private AudioClip mDeadAudio;
	private AudioClip mHitAudio;
	
	/// <summary>
	/// смотрим есть ли аудиосурс, загружаем звуки на авейке
	/// </summary>
	public virtual void  Awake() {
		// The AudioSource is ensured first, because every clip loaded below is played through it.
		if (gameObject.GetComponent<AudioSource>() == null) gameObject.AddComponent (typeof(AudioSource));
		string path = "Core/Sound/";
		mSleepAudio = Resources.Load (path + "g_ind_wake_" + UnityEngine.Random.Range (1, 4)) as AudioClip;
		mDeadAudio = Resources.Load (path + "g_ind_dead_" + UnityEngine.Random.Range (1, 4)) as AudioClip;
		// Random.value rounds to 0 or 1, so either hit key is chosen at about even odds.
		string hitAudioKey = Mathf.RoundToInt (UnityEngine.Random.value) != 0 ? "g_ind_hit_lance_act_" : "g_ind_hit_lance_vo_";
		// The vo key takes variant 1 to 3; for the act key, Range(1, 2) always gives 1 because the
		// integer upper bound is exclusive.
		string hitAudioPath = (path + hitAudioKey + (hitAudioKey == "g_ind_hit_lance_vo_" ? UnityEngine.Random.Range (1, 4) : UnityEngine.Random.Range (1, 2)));
		mHitAudio = Resources.Load (hitAudioPath) as AudioClip;
		
		//создаем все состояния, что обозначены в фсм
		state = "SeekingTarget";
		addTransition ("SeekingTarget", "FoundTarget", "FollowTarget");
		addTransition ("FollowTarget", "TargetLost", "WaitForReturn");
		addTransition ("WaitForReturn", "ReadyForReturn", "FollowBack");
		addTransition ("FollowTarget", "BeginAttack", "Attack");
		addTransition ("SeekingTarget", "RestoreFollowBack", "FollowBack");
		addTransition ("FollowBack", "ReturnToStart", "WaitForSleep");
		addTransition ("WaitForSleep", "ReadyForSleep", "SeekingTarget");
		addTransition ("FollowBack", "BeginAttack", "Attack");
		addTransition ("Attack", "HitThePlayer", "DoAttack");
		addTransition ("Attack", "PlayerHasDie", "SeekingTarget");
		addTransition ("Attack", "Hit", "DeathFromHit");
		addTransition ("DoAttack", "PlayerHasDie", "Idle");
		addTransition ("DeathFromHit", "Die", "Death");
		addTransition ("DeathFromMagicItem", "Die", "Death");
		addTransition ("SeekingTarget", "OnLighting", "Lighting");
		addTransition ("FollowTarget", "OnLighting", "Lighting");
		addTransition ("Lighting", "OnLightingAttack", "LightingAttack");
		addTransition ("LightingAttack", "Die", "Death");
	}
	
	/// <summary>
	/// Задержка перед возвращением
	/// </summary>
	public virtual IEnumerator  onEnterStateWaitForReturn() {
		yield return new WaitForSeconds (1.5f);
		// ReadyForReturn moves WaitForReturn to FollowBack once the 1.5 s pause has passed.
		fireEvent ("ReadyForReturn");
	}
	
	/// <summary>
	/// Когда выходим из состояния поиска убираем звук
	/// </summary>
	public virtual void  onLeaveStateSeekingTarget() {
		audio.clip = null;
	}
	
	/// <summary>
	/// удаляем звук
	/// </summary>
	public virtual void  onLeaveStateIdle() {
		audio.clip = null;
	}
	/// <summary>
	///  задержка перед сном
	/// </summary>
	public virtual IEnumerator  onEnterStateWaitForSleep() {
		yield return new WaitForSeconds (2.0f);
		// ReadyForSleep returns the monster to SeekingTarget two seconds after it reaches its
		// start.
		fireEvent ("ReadyForSleep");
	}
	/// <summary>
	/// при срабатывании молнии
	/// </summary>
	public virtual IEnumerator  onEnterStateLighting() {
		if (SettingsManager.sharedInstance.isSoundOn) audio.PlayOneShot (mDeadAudio, 1.0f);
		gameObject.BroadcastMessage("showLightning");
		// The event fires before the pause, so the state is already LightingAttack while the
		// lightning shows; it is hidden 0.5 s later.
		fireEvent ("OnLightingAttack");
		yield return new WaitForSeconds (0.5f);
		gameObject.BroadcastMessage("hideLightning");
	}
	
	/// <summary>
	/// Запоминаем кого агрили
	/// </summary>
	public virtual void  setTarget(GameObject target) {
	    mTargetPlayer = target;
	}
	
	public virtual GameObject getTarget() {
	    return mTargetPlayer;
	}
	/// <summary>
	/// Атака монстра
	/// </summary>
	public virtual void  onEnterStateAttack() {
		if (SettingsManager.sharedInstance.isSoundOn) audio.PlayOneShot (mHitAudio, 1.0f);
		
	    // Uses mTargetPlayer from setTarget. A monster with a bullet sends it to the player's
	    // useItem handler, while a melee one fires ItemOrTriggerTrapEnter on the player.
	    mTargetPlayer.SendMessage("attack", gameObject);
	    // Если монстр дальнего боя
	    if (bullet) mTargetPlayer.SendMessage("useItem", bullet); else FSMUtil.fireEvent(mTargetPlayer, "ItemOrTriggerTrapEnter");
	}
	
	/// <summary>
	/// Убить монстра
	/// </summary>
	public virtual IEnumerator  killMonster() {
		// MobAnimationController schedules this by name after a death clip. Die then moves
		// DeathFromHit or LightingAttack to Death, 0.5 s after the death sound.
		if (SettingsManager.sharedInstance.isSoundOn) audio.PlayOneShot (mDeadAudio, 1.0f);
		yield return new WaitForSeconds (0.5f);
	    fireEvent ("Die");
	}
	/// <summary>
	/// Перед удалением монстра расчищаем тайл
	/// </summary>
	public virtual void  onEnterStateDeath() {
	    Tile tile = TileUtil.tileFromPosition(gameObject.transform.position);
	    // The tile is unlocked before Destroy so that it can be entered once the monster is gone.
	    tile.locked = false;
	    if (mTargetPlayer) mTargetPlayer.BroadcastMessage("isShowTargetPrefab", false);

	    Destroy(gameObject);
	}
}
