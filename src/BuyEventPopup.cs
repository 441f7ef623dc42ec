/*
 * Popup that offers a locked map for a price in Star currency. SetData stores the chosen
 * NationInfoData and shows its price. The OK handler then either charges the price and starts the
 * game, or sends the player to a shop. SetData must run before OK is pressed, because
 * OnOkButtonClicked reads the stored nation's Price, MapType, DateStr and Index.
 */
using UnityEngine;

public class BuyEventPopup : MonoBehaviour {

    [SerializeField]
    private UILabel titleDesc;

    [SerializeField]
    private UILabel priceLabel;

    [SerializeField]
    private UILabel mineLabel;

    [SerializeField]
    private UILabel coinLabel;

    /// <summary>
    /// Set only by SetData and null until then.
    /// </summary>
    private NationInfoData c_ClickNationInfoData = null;

    [SerializeField]
    private GameObject notEnoughMoneyPopupPrefabSample = null;

    // Use this for initialization
    void Start () {
        SetDescription("buy_eventmap_desc");

        // Shows the player's current Star balance, the same value OnOkButtonClicked compares
        // against the price.
        coinLabel.text = string.Format("{0}", SceneSingleton<UserDataManager>.Instance.Star);
    }

    public void SetData(NationInfoData click_nation)
    {
        c_ClickNationInfoData = click_nation;

        {
            // When a BuyMapAdButton sits on the same object, it gets the nation too, so its ad
            // path unlocks the same map.
            if (this.GetComponent<BuyMapAdButton>() != null)
                this.GetComponent<BuyMapAdButton>().nationInfo = click_nation;
        }

        priceLabel.text = string.Format("{0:N0} {1}", click_nation.Price, Localization.Get("coin"));
    }

    public void SetDescription(string desc)
    {
        titleDesc.text = Localization.Get(desc);
    }

    public void OnOkButtonClicked()
    {
        int mineValue = 0;
        mineValue = SceneSingleton<UserDataManager>.Instance.Star;

        int price = c_ClickNationInfoData.Price;

        // Example: a balance of 30 against a price of 50 takes this branch, and the popup is
        // hidden rather than destroyed so it can come back after the shop.
        if (mineValue < price)
        {
            ShowNotEnoughMoneyPopup(EMoneyType.Star);

            if (SceneSingleton<GameManager>.Instance.isGameMode == true)
            {
                // In game mode the hidden popup goes to the front of GameManager's hidePopupList,
                // and OnCancelButtonClicked removes it from that list again.
                SceneSingleton<GameManager>.Instance.hidePopupList.Insert(0, gameObject);
            }
            gameObject.SetActive(false);
        }
        else
        {            
            int resultMine = mineValue - price;
            SceneSingleton<UserDataManager>.Instance.Star = resultMine;
            SceneSingleton<WorldMapManager>.Instance.pixelMineUI.SetActive(false);
            
            // MapType 2 records its date string through SaveLoginDate instead of adding the map
            // index to the bought list.
            if (c_ClickNationInfoData.MapType == 2)
            {
                SceneSingleton<UserDataManager>.Instance.SaveLoginDate(c_ClickNationInfoData.DateStr);
            }
            else
            {
                SceneSingleton<UserDataManager>.Instance.AddBuyMapList(c_ClickNationInfoData.Index);
            }

            // The popup is destroyed before StartGame runs with the stored nation data.
            GameObject.DestroyObject(this.gameObject);

            SceneSingleton<GameManager>.Instance.StartGame(c_ClickNationInfoData);
        }
    }

    public void OnCancelButtonClicked()
    {
        if (SceneSingleton<GameManager>.Instance.hidePopupList.Contains(gameObject))
        {            
            SceneSingleton<GameManager>.Instance.hidePopupList.Remove(gameObject);
        }

        Object.DestroyObject(this.gameObject);
    }

    /// <summary>
    /// The coinType argument is not read; which shop opens depends only on isGameMode.
    /// </summary>
    public void ShowNotEnoughMoneyPopup(EMoneyType coinType)
    {
        if(SceneSingleton<GameManager>.Instance.isGameMode == true)
        {
            SceneSingleton<WorldMapManager>.Instance.OnShopButtonClicked();
        }
        else
        {
            SceneSingleton<ThumbnailManager>.Instance.OnShopButtonClicked();
        }
    }

}
