/*
 * Keeps the store catalogue and routes purchases to a platform back end. On first access, the
 * singleton spawns its listener and plugin prefabs, builds a default list of four gold packs and
 * installs the back end using those ids. A JSON store response replaces the list with localized
 * entries. Their grant amounts come from the default list, and the list is then sorted by amount.
 * Purchase callbacks set an ad-off flag, report an event, credit money and reset the item state.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

public class ShopManager
{
    public const string GOALS100_ITEM = "goldpack1";
    public const string AD_REMOVER_ITEM = "goldpack2";
    public const string GOLD_PACK_3 = "goldpack3";
    public const string GOLD_PACK_4 = "goldpack4";
    /// <summary>
    /// Its value is an empty string, so it matches no catalogue entry.
    /// </summary>
    public const string TEST_ITEM = "";
    private IPlatformShopManager mShopManager_impl;

    private List<ShopItem> mItemList = new List<ShopItem>();

    /// <summary>
    /// Keeps the default entries and their grant amounts after `mItemList` is replaced by store
    /// data.
    /// </summary>
    private List<ShopItem> mBackItemList = new List<ShopItem>();

    /// <summary>
    /// Ids handed to the back end at install time; they are filled by `loadItems`.
    /// </summary>
    private List<string> mIDList = new List<string>();

    public ShopManager()
    {
    }

    static ShopManager gsSharedInstance = null;

    public static ShopManager sharedInstance
    {
        get {
            if (null == gsSharedInstance) {
                GameObject l = UnityEngine.Object.Instantiate(Resources.Load("Core/prefabs/ShopListener")) as GameObject;
                l.name = "ShopListener";
                if (GameObject.Find("CoreEvents") == null)
                {
                    UnityEngine.Object.Instantiate(Resources.Load("Core/prefabs/Plugins/CoreEvents"));
                }

                if (GameObject.Find("Soomla") == null)
                {
                    GameObject lse = UnityEngine.Object.Instantiate(Resources.Load("Core/prefabs/Plugins/Soomla")) as GameObject; lse.name = "Soomla";
                }
                
                gsSharedInstance = new ShopManager();
                // `loadItems` must run before `init` so that `mIDList` is filled when `install`
                // receives it.
                gsSharedInstance.loadItems();
                gsSharedInstance.init();
            }
            return gsSharedInstance;
        }
    }

    public List<ShopItem> itemList
    {
        get
        {
            return mItemList;
        }
    }

    public void start() {

    }

    void init() {
        // The Android back end is used on every platform.
        mShopManager_impl = new ShopManagerAndroid();
        mShopManager_impl.install(mIDList, mIDList.Count, true);
    }

	public void loadItems() {
        // Only builds the defaults once; the same `ShopItem` objects go into both lists.
        if (mItemList.Count <= 0) {
            ShopItem l1 = new ShopItem();
            l1.initWithNameId("Gold Pack 4", GOLD_PACK_4);
            l1.price = "19.99";
            l1.itemCount = 10000;
            mItemList.Add(l1);
            mBackItemList.Add(l1);

            ShopItem l2 = new ShopItem();
            l2.initWithNameId("Gold Pack 3", GOLD_PACK_3);
            l2.price = "9.99";
            l2.itemCount = 4500;
            mItemList.Add(l2);
            mBackItemList.Add(l2);

            ShopItem l3 = new ShopItem();
            l3.initWithNameId("Gold Pack 2", AD_REMOVER_ITEM);
            l3.price = "4.99";
            l3.itemCount = 2000;
            mItemList.Add(l3);
            mBackItemList.Add(l3);

            ShopItem l4 = new ShopItem();
            l4.initWithNameId("Gold Pack 1", GOALS100_ITEM);
            l4.itemCount = 500;
            l4.price = "1.99";
            mItemList.Add(l4);
            mBackItemList.Add(l4);

            foreach (ShopItem item in mItemList) {
                mIDList.Add(item.id);
            }
        }
    }

    public void buyItemWithId(string itemID) {
        // Buys the first item with a matching id; an unknown id does nothing.
        foreach (ShopItem item in mItemList) {
            if (item.id == itemID) 
            {
                mShopManager_impl.buyItemWithItem(item);
                break;
            }
        } 
    }

    public void buyItemWithItem(ShopItem item) {
        mShopManager_impl.buyItemWithItem(item);
    }

    public void receiveValidationResponse(string response) {
        // The response is expected to be a JSON array of objects with localizedPrice,
        // localizedTitle, productID and itemCount.
        mItemList.Clear();

        List<object> responseItems = Json.Deserialize(response) as List<object>;

        foreach (object item in responseItems) {
            Dictionary<string, object> itemDict = item as Dictionary<string, object>;

            object price = new object();
            itemDict.TryGetValue("localizedPrice", out price);
            object name = new object();
            itemDict.TryGetValue("localizedTitle", out name);
            object ID = new object();
            itemDict.TryGetValue("productID", out ID);
            ShopItem shopitem = new ShopItem();
            shopitem.initWithNameId(name as string, ID as string);
            shopitem.price = price as string;

            object IC = new object();
            itemDict.TryGetValue("itemCount", out IC);
            int result = shopitem.itemCount;
            // `int.TryParse` writes 0 on failure, so a missing or non-numeric count becomes 0
            // unless `refreshCountList` supplies one.
            int.TryParse(IC as string, out result);
            shopitem.itemCount = result;
            Debug.Log("Parse result " + shopitem.itemCount);
            mItemList.Add(shopitem);
        }
        // Runs before sorting so that the order uses the default grant amounts.
        refreshCountList();

        // Sorts by grant amount from largest to smallest, e.g. 10000 before 4500 before 2000.
        mItemList.Sort(delegate(ShopItem o1, ShopItem o2)
        {
            if (o1.itemCount > o2.itemCount) {
                return -1;
            } else
            if (o1.itemCount < o2.itemCount) {
                return 1;
            }
            return 0;
        }
        );
    }

    public void refreshCountList() {
        foreach (ShopItem newItem in mItemList) {
            foreach (ShopItem oldItem in mBackItemList) {
                if (newItem.id == oldItem.id) {
                    // Only items whose id matches a default entry get its amount; other items keep
                    // the parsed count.
                    newItem.itemCount = oldItem.itemCount;
                }
            }
        }
    }

    public void storeError(string itemID) {
        // No money is credited; the item only returns to the active state.
        Debug.LogError("ShopManager storeError");
        activateItem(itemID, false);
    }

    public void itemPurchased(string itemID) {
        // Every purchase turns adverts off, whichever pack was bought.
        PlayerPrefs.SetInt("ADVERT_OFF", 1);
        PlayerPrefs.Save();

        string evt = "item_purchased";
        // The first purchase ever is reported with the "_first" suffix; later ones use the plain
        // event name.
        if (PlayerPrefs.GetInt("Report_FIRST_PURCHASE", 0) != 1) {
            PlayerPrefs.SetInt("Report_FIRST_PURCHASE", 1);
            PlayerPrefs.Save();

            // Level tag written as episode_level, e.g. 2_15.
            string lvl = "" + MapManager.sharedInstance.getActiveEpizode() + "_" + MapManager.sharedInstance.getActiveLevel();
            evt += "_first";
            ReportManager.reportEvent(evt, "level", lvl, "id", itemID);
        } else {
            string lvl = "" + MapManager.sharedInstance.getActiveEpizode() + "_" + MapManager.sharedInstance.getActiveLevel();
            ReportManager.reportEvent(evt, "level", lvl, "id", itemID);
        }
        activateItem(itemID, true);
    }

    private void activateItem(string itemID, bool isSuccessful) {
        foreach (ShopItem item in mItemList)
        {
            if (item.id == itemID)
            {
                if (isSuccessful)
                {
                    // Credits the item's grant amount taken from the current list.
                    StatisticManager.sharedInstance.increaseMoney(item.itemCount);
                }
                item.state = ShopItem.ShopItemState.STATE_ACTIVE;
                break;
            }
        }
    }

    /// <summary>
    /// Returns the first match, or null if no item has this id.
    /// </summary>
    public ShopItem getItemForID(string itemID) {
        foreach (ShopItem item in mItemList) {
            if (item.id == itemID) {
                return item;
            }
        }
        return null;
    }
}
