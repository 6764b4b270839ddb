/*
 * Links two teleport pads: each pad points through destination at another TeleportTile and reads
 * and writes that pad's peopleCount, accessibleExit and teleportedSuccess. Start registers a
 * TeleportFactory on this pad's tile and re-arms the pad every 0.5 seconds, while Update refreshes
 * the destination tile, the FX object and the texture through checkDestination. A collider
 * entering or staying on this pad is sent to the destination when both pads are ready. On exit,
 * the partner is released and this tile is unlocked once nobody is left on the pad.
 */
using System;
using UnityEngine;
using System.Collections;

/// <summary>
/// Телепорт
/// </summary>
[System.Serializable()]
public class TeleportTile : MonoBehaviour {

	public Transform destination;
	public Texture disabledTeleportTexture;
	public Texture enabledTeleportTexture;
	
	///<summary>FX object</summary>
	[SerializeField()]
	private GameObject mFxObject;
	
	private Tile mDestinationTile;
	private bool mIsAccessibleExit;
	private bool mTeleportedSuccess;
	public AudioClip teleportAudio;
	public AudioClip teleportRestoreAudio;
	
	/// <summary>
	/// Кол-во людей на телепорте
	/// </summary>
	public int peopleCount;
	
	public TeleportTile(){
	    mIsAccessibleExit = true;
	}
	
	//+++++++++MONO+++++++//
	public virtual void Start () {
		checkDestination();
		Tile tile = TileUtil.tileFromPosition(gameObject.transform.position);
	    tile.gameObject.AddComponent(typeof(TeleportFactory));
	    tile.currentFactory = Constants.TELEPORT_FACTORY_NAME;
		(tile.transform.gameObject.GetComponent(typeof(TeleportFactory)) as TeleportFactory)
				.initialize(transform.gameObject);
	    tile.gameObject.AddComponent(typeof(LoaderLightingTile));
		// When destination is null, the && stops before mDestinationTile is read.
		mIsAccessibleExit = destination != null && !mDestinationTile.locked;
		if(gameObject.GetComponent<AudioSource>() == null){
		    gameObject.AddComponent(typeof(AudioSource));
		}
		// Invoked by name, so renaming activateTeleport silently stops the polling.
		InvokeRepeating("activateTeleport", 0.1f, 0.5f);
	}
	
	public virtual void activateTeleport(){
			Tile tile = TileUtil.tileFromPosition(gameObject.transform.position);
		// This only turns the pad on. Turning it off is left to checkDestination.
		if(destination && !mDestinationTile.locked && !tile.locked){
			mFxObject.SetActive(true);
			changeTeleportTexture(enabledTeleportTexture);
		}
	}
	
	public virtual void Update () {
		checkDestination();
	}
	
	//++++++++TELEPORT++++++++//
	public virtual void OnTriggerEnter (Collider other) {
		// Counted before the checks, so a collider that cannot teleport yet still keeps the
		// partner pad from sending anything back here.
		peopleCount++;
		checkDestination();
		// Sends only when this pad's exit is open and the partner neither just sent an object nor
		// holds anyone.
		if(destination && !mDestinationTile.locked && mIsAccessibleExit 
				&& !destination.GetComponent<TeleportTile>().teleportedSuccess && destination.GetComponent<TeleportTile>().peopleCount <= 0){
			// Clearing mIsAccessibleExit stops OnTriggerStay from starting a second coroutine for
			// the same collider.
			mTeleportedSuccess = true;
			mIsAccessibleExit = false;
			StartCoroutine( teleportingCharacter(other.gameObject) );
		}
	}
	
	public virtual void OnTriggerStay (Collider other) {
		if(destination){
		    // While anything stays here, the partner pad is blocked from sending objects back.
		    destination.GetComponent<TeleportTile>().accessibleExit = false;
			// Repeats the entry test, so an object that had to wait is sent as soon as the
			// conditions clear.
			if(!mDestinationTile.locked && mIsAccessibleExit 
					&& !destination.GetComponent<TeleportTile>().teleportedSuccess 
					&& destination.GetComponent<TeleportTile>().peopleCount <= 0){
				mTeleportedSuccess = true;
				mIsAccessibleExit = false;
				StartCoroutine( teleportingCharacter(other.gameObject) );
			}
		}
	}
	
	private IEnumerator teleportingCharacter(GameObject @object){
		if(SettingsManager.sharedInstance.isSoundOn){
			audio.PlayOneShot(teleportAudio, 1f);
		}
		// SendMessage without options requires a receiver, so the object needs allowTeleportation
		// or Unity logs an error.
		@object.SendMessage("allowTeleportation", true);
		// The run message is read before the move, while the object is still on this pad.
		String runMessage = 
			@object.GetComponent(typeof(TileDetecting)) == null
				? String.Empty
				: (@object.GetComponent(typeof(TileDetecting)) as TileDetecting).getRunMessage();
		yield return new WaitForSeconds(0.01f);
		@object.SendMessage("teleportTo", destination);
		if (runMessage.Length > 0) {
			// The event goes to the tile under this source pad, not the destination tile.
			Tile tile = TileUtil.tileFromPosition(this.transform.position);
			FSMUtil.fireEvent(tile.transform.gameObject, runMessage);
		}
		@object.SendMessage("teleporting", SendMessageOptions.DontRequireReceiver);
	}
	
	//enable teleport on exit from teleport
	public virtual void OnTriggerExit (Collider other) {
		peopleCount--;
		// A locked destination turns the partner's FX and texture off.
		if(destination && mDestinationTile.locked){
		    changeDestinationTeleportStateAndTexture(false, disabledTeleportTexture);
		}else if(destination && !mDestinationTile.locked){
		    Tile tile = TileUtil.tileFromPosition(transform.position);
			mDestinationTile.gameObject.BroadcastMessage("deleteObjectLightingTile", 
				SendMessageOptions.DontRequireReceiver);
			tile.gameObject.BroadcastMessage("deleteObjectLightingTile", 
				SendMessageOptions.DontRequireReceiver);
			tile.locked = false;
			tile.totemLocked = false;	
		}
		if(destination){
			// Reopens the partner's exit and clears its sent flag so it can teleport again.
			destination.GetComponent<TeleportTile>().accessibleExit = true;
			if(destination.GetComponent<TeleportTile>().teleportedSuccess){
				destination.GetComponent<TeleportTile>().teleportedSuccess = false;
			}
		}
		// The tile is unlocked only after the last collider has left.
		if(peopleCount <= 0){
			TileUtil.tileFromPosition(transform.position).locked = false;
			TileUtil.tileFromPosition(transform.position).totemLocked = false;
		}
	}
	
	//++++++++++METHODS++++++++++++//
	
	///<summary>
	///enable or disable teleport zone
	///</summary>
	private void changeDestinationTeleportStateAndTexture(bool state, Texture texture){
		if(state && SettingsManager.sharedInstance.isSoundOn){
			audio.PlayOneShot(teleportRestoreAudio, 1f);
		}
		if(texture){
		    TeleportTile destinationTeleport = destination.gameObject.GetComponent(typeof(TeleportTile)) as TeleportTile;
		    if(destinationTeleport){
			    destinationTeleport.enabled = true;
			    // C# allows access to the private field of another instance of the same class.
			    destinationTeleport.mFxObject.SetActive(state);
			}
			destination.gameObject.BroadcastMessage("changeTeleportTexture", texture);
			//changes own teleports
			changeTeleportTexture(texture);
		}
	}
	
	///<summary>
	///check availability of need fx zone
	///</summary>
	private void checkDestination(){
	    if(destination){
			mDestinationTile = TileUtil.tileFromPosition(destination.position);
		}
		// The pad is switched off only while someone stands on either pad, or when there is no
		// destination at all.
		if(!destination || mDestinationTile.locked){
			if(peopleCount > 0 || !destination || 
					destination.GetComponent<TeleportTile>().peopleCount > 0){
				mFxObject.SetActive(false);
				changeTeleportTexture(disabledTeleportTexture);
			}
		}
		// A partner without a destination never clears these flags in its own OnTriggerExit, so
		// this pad resets them itself.
		if(destination && !destination.GetComponent<TeleportTile>().destination && mTeleportedSuccess){
			mTeleportedSuccess = false;
			mIsAccessibleExit = true;
		}
		// Runs every Update, so two empty pads re-arm on each frame.
		if(peopleCount <= 0 && destination && destination.GetComponent<TeleportTile>().peopleCount <= 0){
			mTeleportedSuccess = false;
			mIsAccessibleExit = true;
			changeTeleportTexture(enabledTeleportTexture);
			activateTeleport();
		}
	}
	
	///<summary>
	///update teleport texture
	///</summary>
	public virtual void changeTeleportTexture(Texture texture){
		// A null texture leaves the material unchanged.
		if(texture)	{
		    renderer.material.mainTexture = texture;
		}
	}
	
	/*************GETTERS/SETTERS_________________*/
	
	/// <summary>
	/// исходный портал проверяет конечную точку на условие её доступности:
	/// с выбросом персонажа из разных сторон, оставьте это поле истиным, если проход разрешен
	/// в случае неистинного значения — проход не сработает
	/// </summary>
	/// <value>
	/// The accessible exit.
	/// </value>
	public virtual bool accessibleExit {
		// The partner pad writes this value to block or allow this pad's sending.
		get {
			return mIsAccessibleExit;
		}
		set {
			mIsAccessibleExit = value;
		}
	}
	/// <summary>
	/// The partner pad reads this value and will not send to this pad while it is true.
	/// </summary>
	public virtual bool teleportedSuccess {
		get {
			return mTeleportedSuccess;
		}
		set {
			mTeleportedSuccess = value;
		}
	}
}
