/*
 * Hides or shows an effect by switching its particle emitter and renderer together.
 */
using UnityEngine;



[System.Serializable]
public class EffectActions : MonoBehaviour {
	
	
	public virtual void stopAllActions () {
		particleEmitter.enabled = false;
		renderer.enabled = false;
	}
	
	
	public virtual void startAllActions () {
		
		particleEmitter.enabled = true;
		renderer.enabled = true;
		
	}


}
