/*
 * Contract for a platform store: buying by item or ID, and setup.
 */
using System.Collections.Generic;

public interface IPlatformShopManager
{
    void buyItemWithItem(ShopItem item);
    void buyItemWithID(string id);
    void install(List<string> itemsIDs, int productCount, bool isDebug);
}
