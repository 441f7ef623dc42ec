// Stand-in for the app store's purchase SDK: prices from its own small listing; a purchase answers unpaid unless a test's own call pays the next one.
using System;
using System.Collections.Generic;

public static class AppStore
{
    static readonly Dictionary<string, string> listing = new Dictionary<string, string>
    {
        { "coin_pack_10", "$0.99" },
        { "coin_pack_30", "$2.99" },
        { "coin_pack_100", "$7.99" },
    };

    static bool payNext;

    public static List<string> PurchaseRequests = new List<string>();

    public static void FetchProducts(IEnumerable<string> skus, Action<Dictionary<string, string>> onFetched, Action<string> onFailed)
    {
        Dictionary<string, string> prices = new Dictionary<string, string>();
        foreach (string sku in skus)
        {
            string price;
            if (sku != null && listing.TryGetValue(sku, out price)) prices[sku] = price;
        }
        if (onFetched != null) onFetched(prices);
    }

    public static void Purchase(string sku, Action<string> onPurchased, Action<string, string> onFailed)
    {
        PurchaseRequests.Add(sku);
        if (sku == null || !listing.ContainsKey(sku))
        {
            if (onFailed != null) onFailed(sku, "unknown product");
            return;
        }
        if (!payNext)
        {
            if (onFailed != null) onFailed(sku, "unpaid");
            return;
        }
        payNext = false;
        if (onPurchased != null) onPurchased(sku);
    }

    // Only a test's own call: the next purchase of a listed sku completes.
    public static void PayNextPurchaseForTest()
    {
        payNext = true;
    }

    public static void Reset()
    {
        payNext = false;
        PurchaseRequests.Clear();
    }
}
