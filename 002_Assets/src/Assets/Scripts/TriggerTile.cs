using UnityEngine;

/// <summary>
/// Триггер замка
/// </summary>
[RequireComponent(typeof(TriggerAnimationFSM))]
[System.Serializable()]
public class TriggerTile : SimpleTrap {

	[System.NonSerialized()]
	private const string TRIGGER_TILE_TAG = "Trigger";
	
	/// <summary>
	/// Наборе связанных объектов, которые уплавляются триггером
	/// </summary>
	public GameObject[] linkedObjects;
	public ItemColor triggerColor;
	public AudioClip triggerPopAudio;
	public AudioClip triggerPushAudio;
	
	private bool mIsPushed;
	private int mInputCount;
	
	public TriggerTile(){
	    triggerColor = ItemColor.NONE_COLOR;
	}
	
	/// <summary>
	/// base.Start is not called, so no factory or lighting loader is added and objectList effects
	/// are not hidden.
	/// </summary>
	public override void Start() {
		transform.tag = TRIGGER_TILE_TAG;
		if(gameObject.GetComponent<AudioSource>() == null){
		    gameObject.AddComponent(typeof(AudioSource));
		}
	}
	
	#region Collisions
	/// <summary>
	/// Посылает сообщение о том что нажат триггер
	/// </summary>
	public override void OnTriggerEnter (Collider other) {
		// base.OnTriggerEnter is not called. Presses arrive through FSM states, and mInputCount
		// counts occupants.
		if(SettingsManager.sharedInstance.isSoundOn){
		    audio.PlayOneShot(triggerPushAudio, 1f);
		}
		FSMUtil.fireEvent(gameObject, "OnPush");
		mInputCount++;
	}
	
	/// <summary>
	/// Посылает сообщение о том что отжат триггер
	/// </summary>
	public override void OnTriggerExit (Collider other) {
		if(SettingsManager.sharedInstance.isSoundOn){
		    audio.PlayOneShot(triggerPopAudio, 1f);
		}
		mInputCount--;
		// OnRelease fires only when the last collider leaves, so several occupants keep the
		// trigger pushed.
		if (mInputCount == 0) {
			FSMUtil.fireEvent(gameObject, "OnRelease");
		}
	}
	
	/// <summary>
	/// Passing the events generator.
	/// </summary>
	public override void OnTriggerStay (Collider other) {
		// The Enter events are sent to the linked objects again on every physics step while
		// someone stays inside.
		fireTriggerEvent(true);
		mIsPushed = true;
	}
	
	/// <summary>
	/// Меняет состояние qui.
	/// </summary>
	public override void onEnterStatePushed() {
		mIsPushed = true;
		fireTriggerEvent(true);
	}

	/// <summary>
	/// Меняет состояние qui.
	/// </summary>
	public override void onEnterStateDefault() {
		mIsPushed = false;
		fireTriggerEvent(false);
	}
	#endregion
	
	#region Trigger event methods
	/// <summary>
	/// Отпускает события с сообщением 'Enter' или 'Exit'.
	/// </summary>
	private void fireTriggerEvent(bool enter) {
		// A null array or destroyed entries are skipped.
		if (linkedObjects != null) {
			foreach (GameObject @object in linkedObjects) {
				if (@object) {
					// This goes through SimpleTrap.fireTrapEvent, so events are trapName plus
					// "Enter" or "Exit". Nothing fires when trapName is empty.
					fireTrapEvent(@object, enter);
				}
			}
		}
	}
	
	/// <summary>
	/// Fires the trigger event.
	/// </summary>
	private void fireTriggerEvent(string @event) {
		if (linkedObjects != null) {
			foreach (GameObject @object in linkedObjects) {
				if (@object) {
					fireTrapEvent(@object, @event);
				}
			}
		}
	}
	#endregion

	#region Magic
	/// <summary>
	/// Обрабатывает элемент о использовании магии.
	/// </summary>
	public override void magicItemActivated() {
		GameController.sharedInstance().magicUsed();
		FSMUtil.fireEvent(gameObject, "OnMagic");
		// The broadcast reaches this object and all of its children.
		gameObject.BroadcastMessage("deleteObject", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Опускает колья по сообщению.
	/// </summary>
	public override void onEnterStateMagicUsed() {
		// Linked objects receive trapName plus "Magic".
		fireTriggerEvent("Magic");
	}
	#endregion
}
