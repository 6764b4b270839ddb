/*
 * Broadcasts the open and close door messages to this object and its children when anything enters
 * or leaves the trigger.
 */
using UnityEngine;

[System.Serializable]
public class DoorTrigger : MonoBehaviour{
	
	public DoorTrigger(){
	}
	
	public void OnTriggerEnter() {
		gameObject.BroadcastMessage(DoorFSM.OPEN_DOOR);
	}
	
	public void OnTriggerExit() {
		gameObject.BroadcastMessage(DoorFSM.CLOSE_DOOR);
	}
	
}
