/*
 * Soomla-backed store back end; purchases prefix item ids with the package name, and install
 * registers four fixed gold-pack products.
 */
using UnityEngine;
using Soomla.Store;
using System.Collections.Generic;

public class ShopManagerAndroid : IPlatformShopManager {

    public ShopManagerAndroid() {

    }

    #region IPlatformShopManager implementation

    public void buyItemWithItem(ShopItem item) {       
        // Adds the package prefix, e.g. "goldpack3" becomes "com.templetreasure.goldpack3".
        StoreInventory.BuyItem("com.templetreasure." + item.id);
        Debug.Log("---------- ShopManagerAndroid : buyItemWithItem: item = " + item.id);
    }

    public void buyItemWithID(string id) {
        // Passes the id through unchanged, so callers must give the full product id.
        StoreInventory.BuyItem(id);
        Debug.Log("---------- ShopManagerAndroid : buyItemWithID: id = " + id);
    }

    /// <summary>
    /// Ignores its arguments and registers the same four ids each time.
    /// </summary>
    public void install(List<string> itemsIDs, int productCount, bool isDebug)
    {
        StoreInventory.AddNonConsumableItem("com.templetreasure.goldpack4");
        StoreInventory.AddNonConsumableItem("com.templetreasure.goldpack3");
        StoreInventory.AddNonConsumableItem("com.templetreasure.goldpack2");
        StoreInventory.AddNonConsumableItem("com.templetreasure.goldpack1");
    }

    #endregion
}
