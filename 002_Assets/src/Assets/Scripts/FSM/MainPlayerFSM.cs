/*
 * Drives the player's life cycle as a state machine. Awake loads one randomly numbered clip per
 * sound key from Resources and builds the transition table, and Start moves Alive to Idle. Path,
 * trap, monster and exit events arrive through fireEvent. Their enter handlers play a clip when
 * sound is on, report achievements, change rigidbody physics and hand a follow-up call to
 * CoroutineUtil.runWithDelay. killPlayer fires Death, whose handler reports the level lost,
 * deactivates the player and notifies the monster stored by attack. A monster attack remembers the
 * interrupted state so restorePreviousState can return to it.
 */
using UnityEngine;
using System;

[Serializable]
public class MainPlayerFSM : FiniteStateMachine
{
	private GameObject mTargetMonster;
	[NonSerialized] private const float AGONY_TIME = 2f; // Время агонии игрока
	[NonSerialized] private const float AGONY_TIME_FROM_MONSTER = 0.6f; // Время агонии до анимации смерти игрока при убийстве индейцем
	[NonSerialized] private const float AGONY_TIME_FROM_FIRE = 1.8f; // Время агонии до анимации смерти игрока при убийстве огнем
	[NonSerialized] private const float FREEZE_TIME = 0.5f; //Время заморозки игрока при выходе из лагерей
	private string mPreviousState;
	public string stopOnBridgeKey = "g_Lars_stop_bridge_";
	public string fallOnBridgeKey = "g_Lars_fall_";
	public string deathFromIndianKey = "g_Lars_ind_dead_";
	public string deathFromElectricKey = "g_Lars_dead_elec_";
	public string deathFromFireKey = "g_Lars_dead_fire_";
	public string exitKey = "g_exit_level_liana_Lars_vo_";

	private AudioClip mExitSound;
	private AudioClip mStopOnBridgeSound;
	private AudioClip mFallOnBridgeSound;
	private AudioClip mDeathFromIndeanSound;
	private AudioClip mDeathFromElectricSound;
	private AudioClip mDeathFromFireSound;

	public GameObject shadow;
	
	public virtual void Awake ()
	{
		string path = "Core/Sound/";
		
		// Random.Range with int bounds excludes the upper bound. With the default key this appends
		// 1, 2 or 3; with any other key it appends 1 or 2.
		string stopOnBridgeSoundPath = path + stopOnBridgeKey
			+ ((stopOnBridgeKey == "g_Lars_stop_bridge_") ? UnityEngine.Random.Range(1, 4) : UnityEngine.Random.Range(1, 3));
		mStopOnBridgeSound = Resources.Load (stopOnBridgeSoundPath) as AudioClip;
		
		string fallOnBridgeSoundPath = path + fallOnBridgeKey
			+ ((fallOnBridgeKey == "g_Lars_fall_") ? UnityEngine.Random.Range(1, 3) : UnityEngine.Random.Range(1, 3));
		mFallOnBridgeSound = Resources.Load (fallOnBridgeSoundPath) as AudioClip;
		
		string deathFromIndianSoundPath = path + deathFromIndianKey
			+ ((deathFromIndianKey == "g_Lars_ind_dead_") ? UnityEngine.Random.Range(1, 3) : UnityEngine.Random.Range(1, 3));
		mDeathFromIndeanSound = Resources.Load (deathFromIndianSoundPath) as AudioClip;
		
		string deathFromElectricSoundPath = path + deathFromElectricKey
			+ ((deathFromElectricKey == "g_Lars_dead_elec_") ? UnityEngine.Random.Range(1, 4) : UnityEngine.Random.Range(1, 4));
		mDeathFromElectricSound = Resources.Load (deathFromElectricSoundPath) as AudioClip;
		
		string deathFromFireSoundPath = path + deathFromFireKey
			+ ((deathFromFireKey == "g_Lars_dead_fire_") ? UnityEngine.Random.Range(1, 3) : UnityEngine.Random.Range(1, 3));
		mDeathFromFireSound = Resources.Load (deathFromFireSoundPath) as AudioClip;
		
		// The default exit key picks from clips 1 to 6, any other key from 1 to 3.
		string exitSoundPath = path + exitKey
			+ ((exitKey == "g_exit_level_liana_Lars_vo_") ? UnityEngine.Random.Range(1, 7) : UnityEngine.Random.Range(1, 4));
		mExitSound = Resources.Load (exitSoundPath) as AudioClip;

		state = "Alive";
		addTransition("Alive", "Idle", "Idle");
		
		addTransition("Idle", "SearchPath", "SearchPath");
		addTransition("Idle", "PitTrap", "PitTrap");
		addTransition("Idle", "MonsterAttack", "WaiteForShoot");
		addTransition("Idle", "DeathFromRay", "DeathFromElectric");
		addTransition("Run", "GoToExit", "EnterExit");
		addTransition("EnterExit", "AwayFromLevel", "Exit");
		addTransition("Idle", "BridgeTrap", "BridgeTrap");
		addTransition("BridgeTrap", "FallingOnTheBridge", "FallingOnTheBridge");
		addTransition("FallingOnTheBridge", "Death", "Death");
		
		addTransition("Run", "Idle", "Idle");
		addTransition("Run", "SearchPath", "SearchPath");
		addTransition("Run", "ItemOrTriggerTrapEnter", "Stop");
		addTransition("Run", "DeathFromElectric", "DeathFromElectric");
		addTransition("Run", "MonsterAttack", "WaiteForShoot");
		addTransition("Run", "FireTrap", "FireTrap");
		// This call has the same Run state and FireTrap event as the line above, so it replaces
		// that target and Run plus FireTrap leads to DeathFromFire.
		addTransition("Run", "FireTrap", "DeathFromFire");
		addTransition("Run", "DeathFromRay", "DeathFromElectric");
		addTransition("Run", "CollideWithTotem", "MoveTotem");
		
		addTransition("MoveTotem", "StopMoving", "Idle");
		addTransition("MoveTotem", "SearchPath", "SearchPath");
		addTransition("MoveTotem", "Idle", "Idle");
		addTransition("MoveTotem", "DeathFromRay", "DeathFromElectric");
		
		addTransition("Idle", "FireTrap", "DeathFromFire");

		addTransition("SearchPath", "Run", "Run");
		addTransition("SearchPath", "MonsterAttack", "WaiteForShoot");
		addTransition("SearchPath", "CanceledSearch", "Idle");
		addTransition("SearchPath", "DeathFromRay", "DeathFromElectric");
		
		addTransition("DeathFromFire", "Death", "Death");

		addTransition("PitTrap", "Death", "Death");
		
		addTransition("Stop", "Idle", "IdleFreeze");
		addTransition("Stop", "PitTrap", "PitTrap");
		
		addTransition("IdleFreeze", "PitTrap", "PitTrap");
		addTransition("IdleFreeze", "OnTimer", "Idle");
		addTransition("IdleFreeze", "MonsterAttack", "WaiteForShoot");
		
		addTransition("DeathFromElectric", "Death", "Death");

		addTransition("DeathFromMonster", "Death", "Death");
		addTransition("WaiteForShoot", "ItemUsed", "HitMonster");
		addTransition("WaiteForShoot", "ItemOrTriggerTrapEnter", "DeathFromMonster");
		
		addTransition("HitMonster", "Idle", "Idle");
		addTransition("HitMonster", "Run", "Run");
		addTransition("HitMonster", "SearchPath", "SearchPath");
		// Every state that accepts MonsterAttack (Idle, Run, SearchPath, IdleFreeze) has a
		// HitMonster event of the same name, so restorePreviousState can fire the stored state
		// name as an event. For example, attacked in SearchPath, the player goes through
		// WaiteForShoot and HitMonster, then back to SearchPath.
		addTransition("HitMonster", "IdleFreeze", "IdleFreeze");
	}

	public virtual void Start ()
	{		
		fireEvent("Idle");
	}
	
	public virtual void killPlayer() 
	{
		// Only PitTrap, FallingOnTheBridge and the three DeathFrom states map Death; in any other
		// state this call does nothing.
		fireEvent("Death");
	}

	
	public virtual void onEnterStatePitTrap ()
	{
        if (SettingsManager.sharedInstance.isSoundOn)
		    audio.PlayOneShot(mStopOnBridgeSound, 1);
		modifyPlayerPhysics();
	}
	
	public virtual void onEnterStateBridgeTrap ()
	{
        if (SettingsManager.sharedInstance.isSoundOn)
        audio.PlayOneShot(mStopOnBridgeSound, 1);
	}
	
	
	/// <summary>
	/// Turning on gravity, leaving kinematic mode and clearing only the FreezePositionY bit lets
	/// the body fall while its other constraints stay. After AGONY_TIME (2 s), killPlayer fires
	/// Death.
	/// </summary>
	private void modifyPlayerPhysics() {
		gameObject.rigidbody.useGravity = true;
		gameObject.rigidbody.isKinematic = false;
		gameObject.rigidbody.constraints = gameObject.rigidbody.constraints & ~RigidbodyConstraints.FreezePositionY;
		CoroutineUtil.runWithDelay(this, AGONY_TIME, "killPlayer");
	}
	
	public virtual void onLeaveStatePitTrap ()
	{
		// Runs as PitTrap hands over to Death and restores the gravity and Y freeze that
		// modifyPlayerPhysics removed; isKinematic stays off.
		gameObject.rigidbody.useGravity = false;
		gameObject.rigidbody.constraints = gameObject.rigidbody.constraints | RigidbodyConstraints.FreezePositionY;
	}
	
	public virtual void onEnterStateEnterExit ()
	{
        if (SettingsManager.sharedInstance.isSoundOn)
            audio.PlayOneShot(mExitSound, 1);
		
		gameObject.GetComponent<Player>().isExit = true;
		if(shadow != null) shadow.SetActive(false);
		
        // The tile under the player is unlocked now. After 3 s, exitLevel unlocks the tile at the
        // player's position at that time and passes AwayFromLevel to FSMUtil.fireEvent; the table
        // maps EnterExit plus that event to Exit.
        Tile currentTitle = TileUtil.tileFromPosition(gameObject.transform.position);
        currentTitle.locked = false;
		
		gameObject.animation.CrossFade("exit_from_level");
		CoroutineUtil.runWithDelay(this, 3f, "exitLevel");
    }
	
	public virtual void exitLevel() {
		FSMUtil.fireEvent(gameObject, "AwayFromLevel");
		
		Tile currentTitle = TileUtil.tileFromPosition(gameObject.transform.position);
		currentTitle.locked = false;
	}
	
	public virtual void onEnterStateDeath ()
	{
		GameController gameController = null;
		gameController  = (GameController)GameObject.FindWithTag("GameController").GetComponent(typeof(GameController));
		if(gameController) {
			gameController.loseLevel();
		}

		gameObject.SetActive(false);
		
		// mTargetMonster is set only by attack, so a death without a monster attack skips this
		// message.
		if(mTargetMonster) {
			FSMUtil.fireEvent(mTargetMonster, "PlayerHasDie");
		}
	}
	
	public virtual void onEnterStateDeathFromFire () {
        if (SettingsManager.sharedInstance.isSoundOn)
            audio.PlayOneShot(mDeathFromFireSound, 1);
		AchivementHelper.sharedInstance().reportFire();
		CoroutineUtil.runWithDelay(this, AGONY_TIME_FROM_FIRE, "killPlayer");
	}
	
	public virtual void onEnterStateIdleFreeze () {
		// If another event moves the player out of IdleFreeze within FREEZE_TIME (0.5 s), the
		// later OnTimer finds no transition and is dropped.
		CoroutineUtil.runWithDelay(this, FREEZE_TIME, "onTimer");
	}
	
	public virtual void onTimer () {
		fireEvent("OnTimer");
	}
		
	public virtual void onEnterStateDeathFromElectric () {
        if (SettingsManager.sharedInstance.isSoundOn)
            audio.PlayOneShot(mDeathFromElectricSound, 1);
		AchivementHelper.sharedInstance().reportShock();
		CoroutineUtil.runWithDelay(this, AGONY_TIME, "killPlayer");
	}
	
	public virtual void attack (GameObject monster) {
		// The monster is stored before the event so the WaiteForShoot, HitMonster and
		// DeathFromMonster handlers can message it. It is stored even when the current state has
		// no MonsterAttack transition.
		mTargetMonster = monster;
		fireEvent("MonsterAttack");
	}
	
	public virtual void onEnterStateDeathFromMonster () {
        if (SettingsManager.sharedInstance.isSoundOn)
        audio.PlayOneShot(mDeathFromIndeanSound, 1);
		// The monster hears of the hit at once; Death follows AGONY_TIME_FROM_MONSTER (0.6 s)
		// later through killPlayer.
		FSMUtil.fireEvent(mTargetMonster, "HitThePlayer");
		AchivementHelper.sharedInstance().reportIndians();
		CoroutineUtil.runWithDelay(this, AGONY_TIME_FROM_MONSTER, "killPlayer");
	}
	
	public virtual void onEnterStateWaiteForShoot (string prevState) {
		// prevState is the old state name that fireEvent sends with the enter message.
		mPreviousState = prevState;
	}
	
	public virtual void onEnterStateHitMonster () {
		FSMUtil.fireEvent(mTargetMonster, "Hit");
	}
	
	public virtual void restorePreviousState () {
		fireEvent(mPreviousState);
	}
	
	public virtual void fallPlayerOnTheBridge () {
        if (SettingsManager.sharedInstance.isSoundOn)
            audio.PlayOneShot(mFallOnBridgeSound, 1);
		// Only BridgeTrap maps FallingOnTheBridge. Its enter handler starts the same fall and
		// delayed death as PitTrap.
		FSMUtil.fireEvent(gameObject, "FallingOnTheBridge");
	}
	
	public virtual void onEnterStateFallingOnTheBridge () {
		modifyPlayerPhysics();
		
		AchivementHelper.sharedInstance().reportDrifter();
	}
}
