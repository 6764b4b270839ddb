/*
 * Sends useItem with the assigned key object to whatever enters the trigger.
 */
using UnityEngine;

[System.Serializable]
public class ItemTrap : MonoBehaviour{
	
	public GameObject key;
	
	public ItemTrap(){
	}
	
	public void OnTriggerEnter(Collider other) {
		other.gameObject.SendMessage("useItem", key);
	}
}
