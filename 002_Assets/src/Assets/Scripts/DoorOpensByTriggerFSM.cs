/*
 * Runs a two-state door machine, Closed and Opened, driven by DoorTriggerEnter and
 * DoorTriggerExit. mDoorClosed mirrors the state through the enter and leave hooks, and while the
 * door is closed any object entering the trigger gets an ItemOrTriggerTrapEnter event.
 */
using UnityEngine;

[System.Serializable]
public class DoorOpensByTriggerFSM : FiniteStateMachine{
	
	protected bool mDoorClosed;
	
	public DoorOpensByTriggerFSM(){
		mDoorClosed = true;
	}
	
	public override void Awake (){
		state = "Closed";
		addTransition("Closed", "DoorTriggerEnter", "Opened");
		addTransition("Opened", "DoorTriggerExit", "Closed");
	}
	
	public override void OnTriggerEnter(Collider other)
	{
		if (mDoorClosed){
			FSMUtil.fireEvent(other.gameObject, "ItemOrTriggerTrapEnter");
		}
	}
	
	public override void onEnterStateOpened()
	{
		mDoorClosed = false;
	}

	public override void onLeaveStateOpened()
	{
		mDoorClosed = true;
	}

}
