using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The menu side of the scene: the menu's root (pixelMineUI), the world-map objects shown only
/// outside a game, the main camera's menu view, and the popups opened from the menu.
/// </summary>
public class WorldMapManager : SceneSingleton<WorldMapManager>
{
    #region Variable

    public GameObject pixelMineUI;

    [SerializeField]
    private List<GameObject> worldMapObjectList = new List<GameObject>();

    [SerializeField]
    private GameObject popupParent;
    [SerializeField]
    private GameObject buyEventPopupPrefabSample;
    [SerializeField]
    private GameObject alertMessagePopupPrefabSample;

    // 게임 전 메뉴 화면의 카메라 상태
    private float worldMapCameraSize;
    private Vector3 worldMapCameraPosition;

    #endregion

    #region MonoBehaviour

    void Awake()
    {
        worldMapCameraSize = Camera.main.orthographicSize;
        worldMapCameraPosition = Camera.main.transform.localPosition;
    }

    #endregion

    #region Public

    public void UpdateGameMode()
    {
        bool isGameMode = SceneSingleton<GameManager>.Instance.isGameMode;

        foreach (GameObject obj in worldMapObjectList)
        {
            obj.SetActive(!isGameMode);
        }
    }

    /// <summary>
    /// Puts the main camera back to the size and place the menu had before a game zoomed it.
    /// </summary>
    public void RestoreWorldMap()
    {
        Camera.main.orthographicSize = worldMapCameraSize;
        Camera.main.transform.localPosition = worldMapCameraPosition;
    }

    public void OnShopButtonClicked()
    {
        pixelMineUI.SetActive(true);
        SceneSingleton<ThumbnailManager>.Instance.OnShopButtonClicked();
    }

    public void OnBuyMessage(NationInfoData nation)
    {
        GameObject popupObject = NGUITools.AddChild(popupParent, buyEventPopupPrefabSample);
        popupObject.GetComponent<BuyEventPopup>().SetData(nation);
    }

    /// <summary>
    /// Shows the localised message, then the popups that were hidden to open the shop.
    /// </summary>
    public void OnPopupPurchaseComplete(string key)
    {
        GameObject popupObject = NGUITools.AddChild(popupParent, alertMessagePopupPrefabSample);
        popupObject.GetComponent<AlertMessagePopup>().SetDescription(Localization.Get(key));

        foreach (GameObject hidePopup in SceneSingleton<GameManager>.Instance.hidePopupList)
        {
            if (hidePopup != null)
                hidePopup.SetActive(true);
        }
    }

    #endregion
}
