/*
 * Turns the object into a trap that registers itself on the tile beneath it in Start: it adds a
 * TrapFactory and a LoaderLightingTile to that tile, marks the tile's factory name and starts with
 * its effect objects hidden. When a collider enters, it plays sounds, fires trapName + "Enter" on
 * that object, shows the effects and hides them again two seconds later through closeEffects. When
 * a collider leaves, it fires trapName + "Exit" and hides the effects after 1.5 seconds. No events
 * are fired while trapName is empty.
 */
using System;
using UnityEngine;
using System.Collections;

/// <summary>
/// Обычная ловушка
/// </summary>
[Serializable]
public class SimpleTrap : BasicTrap {

	public GameObject[] objectList;
	public AudioClip trapIsOnAudio;
	public AudioClip trapIsOffAudio;
	public AudioClip trapIsWorkAudio;
	public String trapWorkKey;
	
	private AudioClip mTrapWorkAudio;
	public String trapName;
	
	public SimpleTrap(){
	    trapWorkKey = "g_trap_work_elec_";
	}
	
	//++++++++++Mono++++++++++//
	public override void Start () {
	    // Random.Range with int arguments excludes its maximum, so Range(1, 2) always returns 1
	    // and the key always ends in "1".
	    mTrapWorkAudio = Resources.Load("Core/Sound/" + trapWorkKey + UnityEngine.Random.Range(1, 2)) as AudioClip;
		Tile tile = TileUtil.tileFromPosition(gameObject.transform.position);
	    tile.gameObject.AddComponent(typeof(TrapFactory));
	    tile.currentFactory = Constants.TRAP_FACTORY_NAME;
		(tile.transform.gameObject.GetComponent(typeof(TrapFactory)) as TrapFactory).initialize(transform.gameObject);
	    tile.gameObject.AddComponent(typeof(LoaderLightingTile));
	    StartCoroutine(setActiveEffects(false, true));
	    // PlayOneShot in the trigger handlers goes through an AudioSource, so one is added when
	    // missing.
	    if(gameObject.GetComponent<AudioSource>() == null){
		    gameObject.AddComponent(typeof(AudioSource));
		}
	}
	
	public override void OnTriggerEnter (Collider other) {
		base.OnTriggerEnter(other);
		if(SettingsManager.sharedInstance.isSoundOn){
		    audio.PlayOneShot(trapIsOnAudio, 1f);
		    audio.PlayOneShot(mTrapWorkAudio, 1f);
		}
		fireTrapEvent(other.gameObject, true);
		// This extra event is sent only when this object is named "LightingTrap" and the collider
		// carries a MobAI.
		if (name == "LightingTrap" && other.GetComponent<MobAI>() != null)
			FSMUtil.fireEvent(other.gameObject, "OnLighting");
		StartCoroutine(setActiveEffects(true, true));
		// The name must match closeEffects, because the call is scheduled by string.
		CoroutineUtil.runWithDelay(this, 2f, "closeEffects");
	}
	
	public override void OnTriggerExit (Collider other) {
		base.OnTriggerExit(other);
		if(SettingsManager.sharedInstance.isSoundOn){
		    audio.PlayOneShot(trapIsOffAudio, 1f);
		}
		fireTrapEvent(other.gameObject, false);
		// With isNowChange false, the coroutine waits 1.5 seconds before it hides the effect
		// objects.
		StartCoroutine(setActiveEffects(false, false));
	}
	
	private bool isTrapNameValid(){
	    return trapName != null && trapName.Length > 0;
	}
	
	public override void OnValidate () {
		this.enabled = isTrapNameValid();
	}
	
	protected override void fireTrapEvent(GameObject other, bool enter) {
		// Maps true to "Enter" and false to "Exit". For example, a trapName of "Spike" with enter
		// true fires "SpikeEnter".
		fireTrapEvent(other, !enter ?
			"Exit" : "Enter");
	}
	
	protected override void fireTrapEvent(GameObject other, String eventName) {
		if (isTrapNameValid()) {
			FSMUtil.fireEvent(other, trapName + eventName);
		}
	}
	
	//++++++++METHODS+++++++++//
	//myObject active state control
	IEnumerator setActiveEffects(bool isActive, bool isNowChange){
		if(!isNowChange){
		    yield return new WaitForSeconds(1.5f);
		}
		foreach(GameObject @object in objectList){
			@object.SetActive(isActive);
		}
	}
	
	public override void closeEffects () {
	    StartCoroutine(setActiveEffects(false, true));
	}
}
