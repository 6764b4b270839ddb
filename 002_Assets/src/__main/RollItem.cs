/*
 * Any entering collider enables the ScrollItemWindow, skipping Rating's Backpack check and score.
 */
using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(ScrollItemWindow))]
public class RollItem : Rating {
	
	public override void OnTriggerEnter (Collider other) {
		(this.GetComponent(typeof(ScrollItemWindow)) as ScrollItemWindow).enabled = true;
	}
}
