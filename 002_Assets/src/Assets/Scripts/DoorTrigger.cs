using UnityEngine;

[System.Serializable]
public class DoorTrigger : MonoBehaviour{
	
	public DoorTrigger(){
	}
	
	public void OnTriggerEnter() {
		gameObject.BroadcastMessage("playOpenDoorAnimation");
	}
	
	public void OnTriggerExit() {
		gameObject.BroadcastMessage("playCloseDoorAnimation");
	}
	
}
