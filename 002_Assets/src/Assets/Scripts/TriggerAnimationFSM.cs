/*
 * Drives a trigger's animation through four states. OnPush leads from Default to Pushed, OnMagic
 * leads from Default to MagicUsed and from Pushed to Stick, and OnRelease returns Pushed to
 * Default. Entering Pushed or MagicUsed plays "enabled" and entering Default plays "disabled";
 * MagicUsed also broadcasts deleteObject down the hierarchy.
 */
using System;
using UnityEngine;

[Serializable]
public class TriggerAnimationFSM : FiniteStateMachine
{
    public TriggerAnimationFSM()
    {
    }
    
    public override void Awake()
    {
        state = "Default";
        addTransition("Default","OnPush","Pushed");
        addTransition("Default","OnMagic","MagicUsed");
        addTransition("Pushed","OnMagic","Stick");
        addTransition("Pushed","OnRelease","Default");
    }

    public override void onEnterStatePushed()
    {
        playAnimation("enabled");
    }

    public override void onEnterStateMagicUsed()
    {
        gameObject.BroadcastMessage("deleteObject");
        
        playAnimation("enabled");
    }

    public override void onEnterStateDefault()
    {
        playAnimation("disabled");
    }

    public override void playAnimation(String name)
    {
        if(this.animation)
        {
            if(name == "disabled")
            {
                // The disabled clip runs backwards from its end.
                this.animation["disabled"].speed = -1F;
                this.animation["disabled"].time = this.animation["disabled"].length;
            }
            this.animation.Play(name);
        }
    }
}
