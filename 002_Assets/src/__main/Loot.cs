/*
 * Pickup object that can attach an ItemFactory to the tile beneath it on start and makes sure an
 * AudioSource exists. When a collider without MobAI enters, it plays the pickup sound if sound is
 * on. It then hands the item to that collider if the item is personal, otherwise to the
 * GameController.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Loot : MonoBehaviour {
	public GameObject item;
	
	[SerializeField]
	bool isAddFactory;
	
	private Item mItem;
	
	public virtual void Start(){		
		if(isAddFactory){
			Tile tile = TileUtil.tileFromPosition(gameObject.transform.position);
						
			tile.transform.gameObject.AddComponent(typeof(ItemFactory));
			tile.currentFactory = typeof(ItemFactory).ToString();
			tile.transform.gameObject.GetComponent<ItemFactory>().initialize(transform.gameObject);
		}
		
		if(gameObject.GetComponent<AudioSource>() == null){
			gameObject.AddComponent(typeof(AudioSource));
		}
	}
	
	
	public AudioClip pickUpItemAudio;
	
	/// <summary>
	/// For a Backpack holder, an item without ItemFX is sent with pickUpItem and this object is
	/// hidden 0.3 seconds later. The tile's factory and lighting tile are then removed. Items with
	/// ItemFX start their effects for any non-mob collider.
	/// </summary>
	public virtual IEnumerator OnTriggerEnter (Collider other) {
		if(other.gameObject.GetComponent<MobAI>() == null){
			if(SettingsManager.sharedInstance.isSoundOn)audio.PlayOneShot(pickUpItemAudio, 1F);
	
			GameObject backPackItem = realItem;
			
			GameObject target = backPackItem.GetComponent<Item>().isPersonal ? other.gameObject : GameController.sharedInstance().gameObject;

			if(other.gameObject.GetComponent<Backpack>()){
				if(!realItem.GetComponent<ItemFX>()) {
					mItem = item.GetComponent<Item>();
			
					if(item.GetComponent<Item>())item.GetComponent<Item>().isActive = false;
				
					target.SendMessage("pickUpItem", backPackItem);
					
					yield return new WaitForSeconds(0.3f);
					
					gameObject.SetActive(false);
				}
							
				removeItemFactory(backPackItem);
			}
			
			if(realItem.GetComponent<ItemFX>()) {
				realItem.GetComponent<ItemFX>().startEffects(item.GetComponent<Item>() ,target, backPackItem, other.gameObject);
			}
		}
	}
	
	
	void removeItemFactory(GameObject item){
		if(item){
			Tile tile = TileUtil.tileFromPosition(item.transform.position);
			
			if(tile){
				
				Destroy(tile.transform.gameObject.GetComponent(typeof(ItemFactory)));
				Destroy(tile.transform.gameObject.GetComponent(typeof(LoaderLightingTile)));
			}
		}
	}
	
	/// <summary>
	/// Falls back to this object when no separate item is assigned.
	/// </summary>
	public virtual GameObject realItem {
		get {
			return item ? item : gameObject;
		}
	}
}
