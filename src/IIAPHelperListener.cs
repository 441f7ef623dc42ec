using System.Collections.Generic;

/// <summary>
/// Receives IAPHelper's answers: the product list with the store's prices, and each purchase's end.
/// </summary>
public interface IIAPHelperListener
{
    void RequestComplete(List<IapData> itemList);
    void RequestFailed();
    void PurchaseComplete(string sku);
    void PurchaseFailed(string sku);
}
