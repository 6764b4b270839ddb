/*
 * Base trap: entering the trigger sends onTrapEnter, and leaving it sends onTrapExit, to the other
 * object with the trap's GameObject as the argument. Objects without that method are passed over
 * quietly. Every other member is an empty hook and fire ends at once, so a derived trap overrides
 * only what it needs.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// База ловушек: сообщает вошедшему, что он на ловушке (Player.onTrapEnter / onTrapExit)
/// </summary>
[Serializable]
public class BasicTrap : MonoBehaviour {

	public virtual void Start () {}

	public virtual void OnValidate () {}

	public virtual void OnTriggerEnter (Collider other) {
		// SendMessage calls the method on every component of the entering object that has one.
		other.gameObject.SendMessage("onTrapEnter", gameObject, SendMessageOptions.DontRequireReceiver);
	}

	public virtual void OnTriggerStay (Collider other) {}

	public virtual void OnTriggerExit (Collider other) {
		other.gameObject.SendMessage("onTrapExit", gameObject, SendMessageOptions.DontRequireReceiver);
	}

	public virtual IEnumerator fire () {
		yield break;
	}

	protected virtual void fallDown () {}

	protected virtual void removeFromScene () {}

	public virtual void onMonsterEnter () {}

	public virtual void onDynamicCollisionChanged (bool value) {}

	protected virtual void fireTrapEvent (GameObject other, bool enter) {}

	protected virtual void fireTrapEvent (GameObject other, String eventName) {}

	public virtual void closeEffects () {}

	public virtual void onEnterStatePushed () {}

	public virtual void onEnterStateDefault () {}

	public virtual void magicItemActivated () {}

	public virtual void onEnterStateMagicUsed () {}
}
