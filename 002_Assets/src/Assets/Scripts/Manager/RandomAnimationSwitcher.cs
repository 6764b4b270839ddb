/*
 * State machine that plays idle variations. Update fires "Time" every two seconds, which moves
 * DefaultAnimation into SelectRandomAnimation. That state picks skip, random or fun at once, and
 * each animation coroutine returns to DefaultAnimation with "FinishAnimation". The Idle and
 * SearchPath entries play "idle2" unless restartMoving was set. Leaving Idle disables the
 * component and resets the state.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[Serializable]
[RequireComponent (typeof(Animation))]
public class RandomAnimationSwitcher : FiniteStateMachine
{

    private float mTime;
    private float mTimeToNextEvent;

    private readonly float ITERATION_TIME = 2.0f;
    public int initialRandomSeed;

    private readonly float FUN_ANIMATION_TIME = 12.0f;
    private readonly float FUN_ANIMATION_CHANCE = 0.5f;
    private readonly float RANDOM_ANIMATION_CHANCE = 0.5f;
    private readonly float RESET_TIMER_CHANCE = 0.8f;
    
    private bool mIsRestartRun;


    public override void Awake()
    {
        // A Select state resolves immediately within its own entry callback, so it never waits for
        // another event.
        state = "DefaultAnimation";
        addTransition("DefaultAnimation", "Time", "SelectRandomAnimation");
        addTransition("SelectRandomAnimation", "PlayRandomAnimation", "RandomAnimation");
        addTransition("SelectRandomAnimation", "SkipRandomAnimation", "DefaultAnimation");
        addTransition("SelectRandomAnimation", "PlayFunAnimation", "FunAnimation");
        addTransition("RandomAnimation", "FinishAnimation", "DefaultAnimation");
        addTransition("FunAnimation", "FinishAnimation", "DefaultAnimation");
    }


    // Use this for initialization
    public override void Start()
    {
        
        // Seeds Unity's global random generator with the inspector seed plus the elapsed time,
        // truncated to an int.
        UnityEngine.Random.seed = (int)(initialRandomSeed + Time.time);
        resetTimers();
    }

    // Update is called once per frame
    public override void Update()
    {
        // mTime builds toward the fun-animation threshold and mTimeToNextEvent toward the next
        // "Time" event.
        mTimeToNextEvent += Time.deltaTime;
        mTime += Time.deltaTime;
        if (mTimeToNextEvent > ITERATION_TIME)
        {
            mTimeToNextEvent = 0;
            fireEvent("Time");
        }
    }

    public override void onEnterStateIdle()
    {
        if (!mIsRestartRun)
            animation.CrossFade("idle2", PlayerAnimationController.ANIMATION_FADE_TIME);
		// The flag covers a single entry only.
		mIsRestartRun = false;
    }

    public override void onEnterStateSearchPath()
    {
		if (!mIsRestartRun)
            animation.CrossFade("idle2", PlayerAnimationController.ANIMATION_FADE_TIME);
		mIsRestartRun = false;
    }

	/// <summary>
	/// Disabling stops Update, so no "Time" events arrive until the component is enabled again.
	/// </summary>
	public override void onLeaveStateIdle()
	{
		enabled = false;
		state = "DefaultAnimation";
	}

    public override void onEnterStateDefaultAnimation()
    {   
        if (enabled)
            animation.CrossFade("idle2", PlayerAnimationController.ANIMATION_FADE_TIME);
    }

    public override void onEnterStateSelectRandomAnimation()
    {
        string newEvent = null;
        // After at least 12 seconds, there is a 50% chance of a fun animation and otherwise a skip
        // with the timers reset. Before that, there is an even chance of a random animation or a
        // skip.
        if (mTime >= FUN_ANIMATION_TIME)
        {
            if (UnityEngine.Random.value >= FUN_ANIMATION_CHANCE)
                newEvent = "PlayFunAnimation";
            else
            {
                newEvent = "SkipRandomAnimation";
                resetTimers();
            }
        }
        else
        {
            newEvent = UnityEngine.Random.value < RANDOM_ANIMATION_CHANCE ? "SkipRandomAnimation" : "PlayRandomAnimation";
        }
        fireEvent(newEvent);
    }

    public override void onEnterStateRandomAnimation()
    {
        StartCoroutine(playAnimation("random"));
        // Random.value of 0.8 or more, about a 20% chance, resets the timers.
        if (UnityEngine.Random.value >= RESET_TIMER_CHANCE)
            resetTimers();
    }

    public override void onEnterStateFunAnimation()
    {
        StartCoroutine(playAnimation("fun"));
        resetTimers();
    }
    
    /// <summary>
    /// When disabled, no clip plays and "FinishAnimation" fires at once.
    /// </summary>
    IEnumerator playAnimation(string name)
    {
        if (enabled)
        {
            animation.CrossFade(name, PlayerAnimationController.ANIMATION_FADE_TIME);
            yield return new WaitForSeconds(animation[name].length);
        }
        fireEvent("FinishAnimation");
    }

    void resetTimers()
    {
        // Both timers start at the same random value in [0, 2]. For example, 0.25 gives 0.5 s, so
        // the next "Time" event comes about 1.5 s later.
        mTime = mTimeToNextEvent = ITERATION_TIME * UnityEngine.Random.value;
    }

    public virtual object restartMoving
    {
        // The value is converted with Boo's runtime boolean conversion.
        set { mIsRestartRun = Boo.Lang.Runtime.RuntimeServices.ToBool(value); }
    }
}
