/*
 * Holds one store product: its name, id, price text, currency symbol, purchase state and the
 * amount of currency it grants, which `ShopManager.activateItem` credits.
 */
using UnityEngine;

public class ShopItem
{
    /// <summary>
    /// Moved back to the active state after a purchase finishes or fails.
    /// </summary>
    public enum ShopItemState {
        STATE_ACTIVE = 0,
        STATE_LOCKED,
        STATE_IN_PROCESS,
        STATE_ERROR
    }

    private string mName;
    private string mId;
    private string mPrice = "0.00";
    private string mLocalizablePriceSymbol = string.Empty;
    private int mMoneyCount;

    private ShopItemState mCurrentState;

    public ShopItem()
    {
    }

    public void initWithNameId(string name, string ID) {
        mName = name;
        mId = ID;
        // Resets the price on each init, so set `price` after calling this.
        mPrice = "0.00";
    }

    public string name
    {
        get
        {
            return mName;
        }
    }

    public string id
    {
        get
        {
            return mId;
        }
    }

    public string price
    {
        get
        {
            return mPrice;
        }
        set
        {
            mPrice = value;
        }
    }

    /// <summary>
    /// Backed by `mMoneyCount`; this is the amount of money added on a successful purchase.
    /// </summary>
    public int itemCount
    {
        get { return mMoneyCount; }
        set { mMoneyCount = value; }
    }

    public ShopItemState state
    {
        get
        {
            return mCurrentState;
        }
        set
        {
            mCurrentState = value;
        }
    }

    public string priceSymbol
    {
        get
        {
            return mLocalizablePriceSymbol;
        }
        set
        {
            mLocalizablePriceSymbol = value;
        }
    }
}
