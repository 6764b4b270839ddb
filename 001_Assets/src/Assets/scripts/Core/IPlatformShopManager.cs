using System.Collections.Generic;

// The store of one platform, as ShopManager uses it.
public interface IPlatformShopManager
{
    void buyItemWithItem(ShopItem item);
    void buyItemWithID(string id);
    void install(List<string> itemsIDs, int productCount, bool isDebug);
}
