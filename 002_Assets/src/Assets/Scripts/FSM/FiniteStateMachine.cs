/*
 * Keeps a current state name and a transition table: a Hashtable from state name to a Hashtable
 * from event name to next state. fireEvent looks up the event under the current state. When there
 * is a match, it sends onLeaveState plus the old name with the new name as argument, switches
 * state, then sends onEnterState plus the new name with the old name. Events with no entry are
 * ignored without any message.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class FiniteStateMachine : MonoBehaviour
{
	private Hashtable mTransitions = new Hashtable();
	private string mCurrentState;
	
    public virtual void fireEvent (string @event)
	{
		string prevState;
		string nextState = getTransition(@event);
		if (nextState != null) {
			// The leave message goes out before the switch and the enter message after it. An
			// enter handler that fires another event, as DoorFSM's ConsumeKey does, is therefore
			// matched against the new state.
			gameObject.SendMessage("onLeaveState" + mCurrentState, nextState, SendMessageOptions.DontRequireReceiver);
			prevState = mCurrentState;
			mCurrentState = nextState;
			gameObject.SendMessage("onEnterState" + nextState, prevState, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	private string getTransition (string @event)
	{
		string nextState = null;
		if (mCurrentState != null) {
			Hashtable events = (Hashtable)mTransitions[mCurrentState];
			if (events != null) {
				nextState = (string)events[@event];
			}
		}
		return nextState;
	}
	
	public virtual string state {
		get {
			return mCurrentState;
		}
		set {
			mCurrentState = value;
		}
	}
	
	public virtual void addTransition (string fromState, string byEvent, string toState)
	{
		Hashtable events = (Hashtable)mTransitions[fromState];
		if (events == null) {
			events = new Hashtable();
			mTransitions[fromState] = events;
		}
		// A repeated state and event pair replaces the earlier target.
		events[byEvent] = toState;
	}
	
	// Сообщения Unity и обработчики состояний, которые переопределяют наследники
	public virtual void Awake () {}
	public virtual void Start () {}
	public virtual void Update () {}
	public virtual void OnTriggerEnter (Collider other) {}
	public virtual void playAnimation (string name) {}
	public virtual void onEnterStateIdle () {}
	public virtual void onLeaveStateIdle () {}
	public virtual void onEnterStateSearchPath () {}
	public virtual void onEnterStateOpened () {}
	public virtual void onLeaveStateOpened () {}
	public virtual void onEnterStateDefault () {}
	public virtual void onEnterStatePushed () {}
	public virtual void onEnterStateMagicUsed () {}
	public virtual void onEnterStateDefaultAnimation () {}
	public virtual void onEnterStateSelectRandomAnimation () {}
	public virtual void onEnterStateRandomAnimation () {}
	public virtual void onEnterStateFunAnimation () {}
}
