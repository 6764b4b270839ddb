/*
 * Passes store purchase results to ShopManager by shop item ID, and reports a cancelled purchase
 * as a store error. The object survives scene loads, subscribes in Awake and unsubscribes in
 * OnDestroy, so a destroyed listener is not left attached to the events.
 */
using System;
using UnityEngine;
using Soomla.Store;

[Serializable]
public class ShopListener : MonoBehaviour
{
    public virtual void Awake()
    {
        DontDestroyOnLoad(gameObject);
        StoreEvents.OnMarketPurchase += marketPurchase;
        StoreEvents.OnMarketPurchaseCancelled += marketPurchaseCancelled;
    }

    public virtual void OnDestroy()
    {
        StoreEvents.OnMarketPurchase -= marketPurchase;
        StoreEvents.OnMarketPurchaseCancelled -= marketPurchaseCancelled;
    }

    void marketPurchase(string productID)
    {
        ShopManager.sharedInstance.itemPurchased(itemID(productID));
    }

    void marketPurchaseCancelled(string productID)
    {
        ShopManager.sharedInstance.storeError(itemID(productID));
    }

    // the store knows a pack as "com.templetreasure.goldpack1", the shop as "goldpack1"
    static string itemID(string productID)
    {
        // With no dot, LastIndexOf gives -1 and the whole ID comes back.
        return productID.Substring(productID.LastIndexOf('.') + 1);
    }
}
