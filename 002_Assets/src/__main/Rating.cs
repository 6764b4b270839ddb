/*
 * Adds this rating to the level score when a collider carrying a Backpack enters the trigger.
 */
using UnityEngine;

[System.Serializable]
public class Rating : MonoBehaviour {
	
	public int rating;
		
	public virtual void OnTriggerEnter (Collider other) {
		if(other.gameObject.GetComponent<Backpack>()) pickup();
	}
	
	public virtual void pickup(){	
		ScoresManager.instance.levelScore += rating;
	}
}
