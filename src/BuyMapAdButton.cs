/*
 * Ad-based purchase path: the ad button passes the nation to TileManager, and either button
 * destroys this object.
 */
using UnityEngine;

public class BuyMapAdButton : MonoBehaviour {

    public NationInfoData nationInfo;

    public void OnCancelButtonClicked()
    {
        GameObject.DestroyObject(this.gameObject);
    }

    public void OnShowAdButtonClicked()
    {
        SceneSingleton<TileManager>.Instance.OnShowMapBuyAdButtonClicked(nationInfo);
        GameObject.DestroyObject(this.gameObject);
    }

}
