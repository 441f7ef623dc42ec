using UnityEngine;

/// <summary>
/// Opened by the first tap after a mine: pay stars or watch an ad to undo the fatal tap, or give up.
/// With too few stars it opens the shop and waits hidden, like BuyEventPopup, to be shown again
/// after a purchase.
/// </summary>
public class UndoCoinPopup : MonoBehaviour
{
    [SerializeField]
    private UILabel descLabel;
    [SerializeField]
    private UILabel priceLabel;
    [SerializeField]
    private UILabel coinLabel;
    [SerializeField]
    private int undoPrice = 1;

    void OnEnable()
    {
        descLabel.text = Localization.Get("undo_coin_desc");
        priceLabel.text = string.Format("{0:N0} {1}", undoPrice, Localization.Get("coin"));
        coinLabel.text = string.Format("{0}", SceneSingleton<UserDataManager>.Instance.Star);
    }

    public void OnCoinButtonClicked()
    {
        GameSceneSound.Instance.PlaySound(EGameSceneSound.ButtonClick);

        int star = SceneSingleton<UserDataManager>.Instance.Star;
        if (star < undoPrice)
        {
            SceneSingleton<GameManager>.Instance.hidePopupList.Insert(0, gameObject);
            gameObject.SetActive(false);
            SceneSingleton<WorldMapManager>.Instance.OnShopButtonClicked();
            return;
        }

        SceneSingleton<UserDataManager>.Instance.Star = star - undoPrice;
        SceneSingleton<WorldMapManager>.Instance.pixelMineUI.SetActive(false);
        Close();
        SceneSingleton<TileManager>.Instance.OnExcuteIapUndo();
    }

    public void OnShowAdButtonClicked()
    {
        GameSceneSound.Instance.PlaySound(EGameSceneSound.ButtonClick);

        Close();
        SceneSingleton<TileManager>.Instance.OnShowAdButtonClicked();
    }

    public void OnCancelButtonClicked()
    {
        GameSceneSound.Instance.PlaySound(EGameSceneSound.ButtonClick);

        Close();
        SceneSingleton<TileManager>.Instance.OnCancelUndoChance();
    }

    void Close()
    {
        SceneSingleton<GameManager>.Instance.hidePopupList.Remove(gameObject);
        Object.DestroyObject(this.gameObject);
    }
}
