using UnityEngine;

/// <summary>
/// Посылает событие автоматам (FiniteStateMachine) объекта
/// </summary>
public static class FSMUtil
{
	public static void fireEvent (GameObject target, string @event)
	{
		// Every FiniteStateMachine on the object gets the event. Those without a matching
		// transition ignore it.
		foreach (FiniteStateMachine machine in target.GetComponents<FiniteStateMachine>())
			machine.fireEvent(@event);
	}
}
