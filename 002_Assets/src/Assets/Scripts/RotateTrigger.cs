/*
 * Each entry rotates the parent by 90 degrees around Y, left or right, and tells each linked
 * object to rotateTrap; the trigger's own animation shows its pressed and released states.
 */
using UnityEngine;

[System.Serializable]
public class RotateTrigger : MonoBehaviour{
	
	public GameObject []linkedObjects;
	public ItemColor triggerColor;
	public bool isLeftRotation;
	
	public RotateTrigger (){
		triggerColor = ItemColor.NONE_COLOR;
	}
	
	public void Start (){
	}
	
	public void OnTriggerEnter(Collider other) {
		playAnimation("enabled");
		gameObject.transform.parent.Rotate(new Vector3(0, (isLeftRotation ? 90 : -90), 0));

		foreach (GameObject go in linkedObjects) {
			go.BroadcastMessage("rotateTrap", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void OnTriggerExit(Collider other) {
		playAnimation("disabled");
	}
	
	public void playAnimation (string name){
		if(animation){
			if(name == "disabled"){
				// Plays the disabled clip backwards from its end.
				animation["disabled"].speed = -1.0f;
				animation["disabled"].time = animation["disabled"].length;
			}
			animation.Play(name);
		}
	}
}
