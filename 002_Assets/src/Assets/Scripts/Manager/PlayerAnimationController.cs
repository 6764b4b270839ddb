/*
 * Cross-fades a clip on entry to each FSM state, all with the same fade time. The hit-monster and
 * bridge-trap states also schedule a follow-up method by name, to run once their clip's length has
 * passed.
 */
using System;
using UnityEngine;

[Serializable]
[RequireComponent (typeof(Animation))]
public class PlayerAnimationController : MonoBehaviour
{
    /// <summary>
    /// Also used by PathManager and RandomAnimationSwitcher for their cross-fades.
    /// </summary>
    public const float ANIMATION_FADE_TIME = 0.2f;

    public virtual void onEnterStateRun()
    {
        animation.CrossFade("run", ANIMATION_FADE_TIME);
    }

    public virtual void onEnterStateExit()
    {
        animation.CrossFade("run", ANIMATION_FADE_TIME);
    }

    public virtual void onEnterStateDeathFromFire()
    {
        animation.CrossFade("fire_death", ANIMATION_FADE_TIME);
    }

    public virtual void onEnterStatePitTrap()
    {
        animation.CrossFade("fall", ANIMATION_FADE_TIME);
    }

    public virtual void onEnterStateIdleFreeze()
    {
        animation.CrossFade("idle", ANIMATION_FADE_TIME);
    }

    public virtual void onEnterStateDeathFromElectric()
    {
        animation.CrossFade("electro_death", ANIMATION_FADE_TIME);
    }

    public virtual void onEnterStateDeathFromMonster()
    {
        animation.CrossFade("hit_death", ANIMATION_FADE_TIME);
    }

    public virtual void onEnterStateHitMonster()
    {
        animation.CrossFade("shoot", ANIMATION_FADE_TIME);
        // "restorePreviousState" runs once the "shoot" clip's length has passed.
        CoroutineUtil.runWithDelay(this, animation["shoot"].length, "restorePreviousState");

    }

    public virtual void onEnterStateBridgeTrap()
    {
        animation.CrossFade("fright", ANIMATION_FADE_TIME);
        // "fallPlayerOnTheBridge" runs after the "fright" clip, which leads on to the falling
        // animation.
        CoroutineUtil.runWithDelay(this, animation["fright"].length, "fallPlayerOnTheBridge");
    }

    public virtual void onEnterStateFallingOnTheBridge()
    {
        animation.CrossFade("fall", ANIMATION_FADE_TIME);
    }

}
