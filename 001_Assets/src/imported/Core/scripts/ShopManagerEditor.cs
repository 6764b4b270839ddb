/*
 * Placeholder back end: both purchase calls only log a warning, and install does nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopManagerEditor : IPlatformShopManager {

    public ShopManagerEditor() {

    }

    public void buyItemWithItem(ShopItem item) {
        Debug.LogWarning("ShopManagerEditor: shop doesn't support this platform");
    }

    public void buyItemWithID(string id) {
        Debug.LogWarning("ShopManagerEditor: shop doesn't support this platform");
    }

    public void install(List<string> itemsIDs, int productCount, bool isDebug)
    {

    }
}
