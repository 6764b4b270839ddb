/*
 * iOS back end where every method has an empty body, so purchases and install have no effect.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopManagerIOS : IPlatformShopManager {

    public ShopManagerIOS() {

    }

    #region IPlatformShopManager implementation
    public void buyItemWithItem(ShopItem item) {

    }

    public void buyItemWithID(string id) {

    }

    public void install(List<string> itemsIDs, int productCount, bool isDebug)
    {
    }
    #endregion
}
