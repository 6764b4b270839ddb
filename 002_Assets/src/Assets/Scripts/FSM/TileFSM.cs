/*
 * Builds a tile state machine that starts in Default; door-blocked, player-key and trigger-pressed
 * events each move it to a matching state.
 */
using UnityEngine;

[System.Serializable]
public class TileFSM : FiniteStateMachine 
{ 
	public TileFSM(){}
	
	public override void Awake()
	{
		state = "Default";
	    addTransition("Default", "OnDoorBlocked", "DoorBlocked");
	    addTransition("Default", "OnPlayerHasKey", "PlayerHasKey");
		addTransition("Default", "OnTriggerPressed", "TriggerPressed");
	}
}
