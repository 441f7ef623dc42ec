using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The store's products: read from CSV/IapData, with the prices the app store gives. A purchase the
/// store completes tells the listener, then adds the pack's stars; anything else is a failure.
/// </summary>
public class IAPHelper : Singleton<IAPHelper>
{
    private List<IapData> itemList;

    public IAPHelper()
    {
        itemList = CSVReader.Read<IapData>("CSV/IapData");
    }

    public IapData GetIapData(string sku)
    {
        return itemList.Find(item => item.Sku == sku);
    }

    /// <summary>
    /// Asks the store for the products' prices; a product the store does not have keeps no price.
    /// </summary>
    public void InitializeItemList(IIAPHelperListener listener)
    {
        List<string> skuList = itemList.ConvertAll(item => item.Sku);

        AppStore.FetchProducts(skuList,
            delegate(Dictionary<string, string> priceDict)
            {
                foreach (IapData item in itemList)
                {
                    string price;
                    priceDict.TryGetValue(item.Sku, out price);
                    item.price = price;
                }
                listener.RequestComplete(itemList);
            },
            delegate(string error)
            {
                Debug.Log("IAPHelper::InitializeItemList() -> " + error);
                listener.RequestFailed();
            });
    }

    /// <summary>
    /// The loading panel shows until the store answers; the listener hides it.
    /// </summary>
    public void Purchase(string sku, IIAPHelperListener listener)
    {
        SceneSingleton<LoadingUIPannel>.Instance.Show();

        AppStore.Purchase(sku,
            delegate(string purchasedSku)
            {
                listener.PurchaseComplete(purchasedSku);

                IapData iapData = GetIapData(purchasedSku);
                if (iapData != null && iapData.ProductType == 1 && iapData.Reward == 1)
                {
                    SceneSingleton<UserDataManager>.Instance.Star += iapData.Value;
                }
            },
            delegate(string failedSku, string reason)
            {
                Debug.Log("IAPHelper::Purchase() -> " + failedSku + " " + reason);
                listener.PurchaseFailed(failedSku);
            });
    }
}
