/*
 * Shop button for one in-app purchase item, identified by sku. InitControl fills the coin-count
 * and price labels from IAPHelper's data for that sku. The click handler logs a tracking event and
 * asks IAPHelper to buy the sku, reporting to iApHelperListener. SetEnable turns clicks on or off
 * through the BoxCollider cached in Awake.
 */
using UnityEngine;

public class IapPurchaseButton : MonoBehaviour
{

    public string sku;
    public string sku_mac;
    public UILabel countLabel;
    public UILabel priceLabel;

    Collider collider;

    public IIAPHelperListener iApHelperListener;

    // Use this for initialization
    void Awake()
    {

        // Cached in Awake so SetEnable works even before Start. It is null when the object has no
        // BoxCollider, which SetEnable checks.
        collider = this.gameObject.GetComponent<BoxCollider>();

    }

    void Start()
    {
        InitControl();

    }

    // Update is called once per frame
    void Update()
    {
    }

    public void InitControl()
    {
        IapData iapData = IAPHelper.Instance.GetIapData(sku);
        if (iapData != null)
        {
            if (countLabel != null)
            {
                countLabel.text = string.Format("{0} {1}", Localization.Get("coin"), iapData.Value);
            }

            if (priceLabel != null)
            {
                // An empty price shows the localized loading text; calling InitControl again once
                // prices arrive replaces it.
                if (string.IsNullOrEmpty(iapData.Price))
                {
                    priceLabel.text = Localization.Get("loading");
                }
                else
                {
                    priceLabel.text = iapData.Price;
                }
            }
        }
        else
        {
            // With no data for the sku, the labels show SOLD OUT and ERROR instead.
            Debug.Log("IapPurchaseButton::InitControl() -> iapData is null " + sku);
            if (countLabel != null)
            {
                countLabel.text = string.Format("SOLD OUT");
            }
            if (priceLabel != null)
            {
                priceLabel.text = "ERROR";
            }
        }
    }

    public void OnPurchaseButtonClicked()
    {
        GameSceneSound.Instance.PlaySound(EGameSceneSound.ButtonClick);

        IapData iapData = IAPHelper.Instance.GetIapData(sku);
        SceneSingleton<EventTrackingManager>.Instance.Event_UI_Click_Coin(string.Format("{0}", iapData.Value));

        Debug.Log("Purchase Iap Item : " + sku);

        // Only sku is sent here; sku_mac is not read by this class.
        IAPHelper.Instance.Purchase(sku, iApHelperListener);
    }

    public void SetEnable(bool enable)
    {
        if (enable)
        {
            if (collider)
            {
                collider.enabled = true;
            }

        }
        else
        {
            if (collider)
            {
                collider.enabled = false;
            }
        }
    }

}
