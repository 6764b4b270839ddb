// Stands in for the Soomla store plugin (in-app billing). Nobody is ever charged: every purchase comes back
// unpaid (cancelled) unless a test's own call to StoreStandIn.PayNextPurchase() lets the next purchase of a
// registered product succeed. Answers arrive through StoreEvents at once.
using System;
using System.Collections.Generic;

namespace Soomla.Store
{
    public static class StoreInventory
    {
        public static void BuyItem(string itemId)
        {
            StoreStandIn.Requests.Add(itemId);
            bool paid = StoreStandIn.mPayNext && StoreStandIn.Products.Contains(itemId);
            if (paid)
            {
                StoreStandIn.mPayNext = false;
                StoreEvents.OnMarketPurchase?.Invoke(itemId);
            }
            else
                StoreEvents.OnMarketPurchaseCancelled?.Invoke(itemId);
        }

        // registers a product the store sells (grants nothing)
        public static void AddNonConsumableItem(string itemId)
        {
            if (!StoreStandIn.Products.Contains(itemId)) StoreStandIn.Products.Add(itemId);
        }
    }

    public static class StoreEvents
    {
        public static Action<string> OnMarketPurchase;            // paid: the product id
        public static Action<string> OnMarketPurchaseCancelled;   // unpaid: the product id
    }

    // What the store was asked, and the test's switch for one paid purchase.
    public static class StoreStandIn
    {
        public static readonly List<string> Products = new List<string>();
        public static readonly List<string> Requests = new List<string>();
        internal static bool mPayNext;

        public static void PayNextPurchase()
        {
            mPayNext = true;
        }

        public static void Reset()
        {
            Products.Clear();
            Requests.Clear();
            mPayNext = false;
            StoreEvents.OnMarketPurchase = null;
            StoreEvents.OnMarketPurchaseCancelled = null;
        }
    }
}
