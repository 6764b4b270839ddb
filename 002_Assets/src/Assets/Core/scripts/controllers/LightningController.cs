/*
 * Shows or hides the lightning by switching this object's renderer on and off.
 */
using UnityEngine;

[System.Serializable]
public class LightningController : MonoBehaviour {
	
	public LightningController():base(){
		
	}
	
	public virtual void showLightning(){
		renderer.enabled = true;
	}
	
	public virtual void hideLightning(){
		renderer.enabled = false;
	}

	public virtual void Main(){
		
	}
}
