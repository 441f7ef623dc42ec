/*
 * Drives the shop screen: in-app purchase buttons, the player's coin label and a rewarded-ad
 * button that grants coins up to three times a day. Start runs ButtonInit, which registers every
 * purchase button and this object as IAPHelper listeners. The helper's RequestComplete and
 * RequestFailed callbacks then decide which buttons are enabled, and PurchaseComplete and
 * PurchaseFailed close the loading panel. The ad flow starts at OnGetStarButtonClicked, may pass
 * through a one-shot load request, and ends in AddStar via the WatchFinished notification
 * registered in Awake. Coin totals and the daily ad counter live in UserDataManager, and this
 * class reads them to refresh its labels.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 상점에서 사용하는 스크립트. 인앱 구매 및 광고 보기 기능 포함.
/// </summary>
public class ShopPage : MonoBehaviour, IIAPHelperListener {
    public List<IapPurchaseButton> iapPurchaseButtonList;

    [SerializeField]
    UILabel userStarCountLabel; //상점에 표시되는 유저가 보유한 coin 표시 Label

    [SerializeField]
    int freeCoinCnt; //광고보기 Coin

    [SerializeField]
    UILabel freecoinButtonCountLabel; //광고보기 버튼에 표시되는 보상 Coin Count Label

    [SerializeField]
    UILabel freecoinRemainCountLabel; //광고 남은 횟수 표시 Label

    /// <summary>
    /// Active when no ad grants remain today, covering the ad button; ButtonInit and AddStar set it
    /// from FreeCoinCnt.
    /// </summary>
    [SerializeField]
    GameObject adsButtonDimd; //광고 보기 전용 딤드

    private void Awake() {
        NotificationCenter notiCenter = SceneSingleton<NotificationCenter>.Instance;
        if (notiCenter != null) {
            // Registered in Awake, before Start, so a finished ad is handled for as long as this
            // page exists.
            notiCenter.AddObserver(On_AdsManager_Ads_WatchFinished, Message.AdsManager_Ads_WatchFinished);
        }
    }
  
    // Use this for initialization
    void Start() {
        ButtonInit();

        int coin = SceneSingleton<UserDataManager>.Instance.Star;
        this.userStarCountLabel.text = string.Format("{0:N0}", coin);

        if (freecoinButtonCountLabel != null) {
            // Format index 1 is the localized word and index 0 the amount, so the word comes
            // first; N0 adds group separators, e.g. 1000 shows as 1,000 in cultures that group
            // with commas.
            freecoinButtonCountLabel.text = string.Format("{1} {0:N0}", this.freeCoinCnt, Localization.Get("coin"));
        }
    }

    /// <summary>
    /// 인앱 구매 단위가 17개가 되어야 함. 이걸 모두 준비하지 않았기 때문에, 상품을 조회 하고 정상적인 Iap 내역이 있으면 노출하고 없으면 노출을 하지 않도록 구성
    /// </summary>
    void UpdateIapButtonStatus() {
        // A button is enabled only when IAPHelper has data for its SKU and a non-empty price.
        // InitControl runs for every button either way, after its enable state is set.
        foreach (IapPurchaseButton btn in iapPurchaseButtonList) {
            IapData iapTarget = IAPHelper.Instance.GetIapData(btn.sku);
            if (iapTarget == null) {
                btn.SetEnable(false);
            } else {
                if (string.IsNullOrEmpty(iapTarget.price)) {
                    btn.SetEnable(false);
                } else {
                    Debug.Log("UpdateIapButtonStatus :: SKU: " + iapTarget.Sku + " Price: " + iapTarget.price);
                    btn.SetEnable(true);
                }
            }

            btn.InitControl();
        }
    }

    public void RequestComplete(List<IapData> _itemList) {
        // The returned list is not used; each button looks up its own SKU instead.
        UpdateIapButtonStatus();
    }

    public void RequestFailed() {
        SceneSingleton<LoadingUIPannel>.Instance.Hide();
        // The buttons are still refreshed after a failed query, so any SKU without data ends up
        // disabled.
        UpdateIapButtonStatus();
    }

    //상점에서 Coin가 추가된 경우 추가된 Coin 만큼 Coin 갯수 업데이트
    public void PurchaseComplete(string _sku) {
        // The loading panel is hidden first, so it closes even when the SKU is unknown or the
        // product type is not handled.
        SceneSingleton<LoadingUIPannel>.Instance.Hide();
        IapData iapTarget = IAPHelper.Instance.GetIapData(_sku);
        if (iapTarget == null) return;

        // Only product type 1 with reward 1 is acted on. The label shows the current Star plus the
        // product's Value, e.g. Star 40 and Value 100 show 140.
        if (iapTarget.ProductType == 1) {
            if (iapTarget.Reward == 1) //성능 문제상 switch문 사용하지 않계 하드코딩으로 처리
            {
                int addCoin = iapTarget.Value;
                int userCoin = SceneSingleton<UserDataManager>.Instance.Star;
                userCoin += addCoin;

                userStarCountLabel.text = string.Format("{0:N0}", userCoin);
                SceneSingleton<EventTrackingManager>.Instance.Event_UI_Purchage_Coin(string.Format("{0}", iapTarget.Value));
                SceneSingleton<WorldMapManager>.Instance.OnPopupPurchaseComplete("p_purchase_complete_desc");
            }
        }
    }

    public void PurchaseFailed(string _sku) {
        SceneSingleton<LoadingUIPannel>.Instance.Hide();

        Debug.Log("Fail to buy iap item");
    }

    void On_AdsManager_Ads_WatchFinished(Notification notification) {
        // userInfo must carry result, zoneId and watchCountDict with these types, or the casts
        // throw.
        EAdsResult result = (EAdsResult)notification.userInfo["result"];
        string zoneId = (string)notification.userInfo["zoneId"];
        Dictionary<string, int> adsWatchCountForZoneIdDict = (Dictionary<string, int>)notification.userInfo["watchCountDict"];

        // Only a fully finished ad in the GetStar zone grants coins; any other result does
        // nothing.
        if (result == EAdsResult.Finished) {
            if (zoneId.Equals("GetStar")) {
                Debug.Log("별한개 추가 해 야 함");
                AddStar();
            }
        }
    }

    /// <summary>
    /// One-shot handler added by OnGetStarButtonClicked while an ad loads. It hides the loading
    /// panel, shows the ad when the state is Ready and IsReady agrees, and otherwise shows the
    /// no-ads popup.
    /// </summary>
    void On_AdsManager_Ads_RequestFinished(Notification notification) {
        EAdsReadyState state = (EAdsReadyState)notification.userInfo["state"];
        string zoneId = (string)notification.userInfo["zoneId"];

        SceneSingleton<LoadingUIPannel>.Instance.Hide();

        if (zoneId.Equals("GetStar")) {
            if (state == EAdsReadyState.NotReady) {
                SceneSingleton<TileManager>.Instance.ShowNoAdsAlertPopup("GetStar");
            }
            else if (state == EAdsReadyState.Ready) {
                if (AdsManager.Instance.IsReady("GetStar")) {
                    AdsManager.Instance.ShowAds("GetStar");
                }
                else {
                    SceneSingleton<TileManager>.Instance.ShowNoAdsAlertPopup("GetStar");
                }
            }
        }

        // Removed whatever the zone or state, so the next button press registers it afresh and one
        // load cannot trigger a second show.
        SceneSingleton<NotificationCenter>.Instance.RemoveObserver(On_AdsManager_Ads_RequestFinished);
    }

    /// <summary>
    /// Adds freeCoinCnt to the saved Star total and uses up one of today's ad grants.
    /// </summary>
    void AddStar() {
        SceneSingleton<WorldMapManager>.Instance.OnPopupPurchaseComplete("p_freecoin_complete_desc");

        SceneSingleton<EventTrackingManager>.Instance.Event_UI_Free_Coin(); //광고 코인 추가 Event

        int userCoin = SceneSingleton<UserDataManager>.Instance.Star;
        userCoin += this.freeCoinCnt;

        SceneSingleton<UserDataManager>.Instance.Star = userCoin;

        // The compound assignment reads FreeCoinCnt, subtracts one and writes it back through the
        // saving setter. The new value sets the dim, e.g. 1 left becomes 0 and the button is
        // dimmed.
        if ((SceneSingleton<UserDataManager>.Instance.FreeCoinCnt -= 1) <= 0) {
            adsButtonDimd.SetActive(true);
        }
        else {
            adsButtonDimd.SetActive(false);
        }

        // Shows grants used as 3 minus the number remaining, e.g. 0 remaining gives (3/3).
        freecoinRemainCountLabel.text = string.Format("{0} ({1}/3)", Localization.Get("free_coin"), 3 - SceneSingleton<UserDataManager>.Instance.FreeCoinCnt);
        this.userStarCountLabel.text = string.Format("{0:N0}", userCoin);
    }

    public void OnGetStarButtonClicked() {
        // A ready ad shows at once. Otherwise a load is started, and its result arrives at
        // On_AdsManager_Ads_RequestFinished.
        if (AdsManager.Instance.IsReady("GetStar")) {
            AdsManager.Instance.ShowAds("GetStar");
        }
        else {
            NotificationCenter notiCenter = SceneSingleton<NotificationCenter>.Instance;
            if (notiCenter != null) {
                // The observer is added before LoadAd so that a quick load result is not missed.
                notiCenter.AddObserver(On_AdsManager_Ads_RequestFinished, Message.AdsManager_Ads_RequestFinished);

                SceneSingleton<LoadingUIPannel>.Instance.Show();
                AdsManager.Instance.LoadAd("GetStar");
            }
            else {
                SceneSingleton<TileManager>.Instance.ShowNoAdsAlertPopup("GetStar");
            }
        }
    }

    public void RefreshStarCount() {
        int coin = SceneSingleton<UserDataManager>.Instance.Star;
        this.userStarCountLabel.text = string.Format("{0:N0}", coin);
    }

    public void ButtonInit() {
        foreach (IapPurchaseButton btn in iapPurchaseButtonList) {
            btn.iApHelperListener = this;
        }

        // Starts the product query, whose outcome comes back through RequestComplete or
        // RequestFailed on this object.
        IAPHelper.Instance.InitializeItemList(this);

        // The day key uses a two-digit year, month and day from local time. When it differs from
        // the stored key, grants reset to 3 and the key is saved, so the reset happens once per
        // calendar day on the first open.
        string todayStr = string.Format("{0:yy-MM-dd}", System.DateTime.Now.Date);
        string resetDateStrVal = SceneSingleton<UserDataManager>.Instance.ResetAdsDate;

        if (resetDateStrVal != todayStr) {
            SceneSingleton<UserDataManager>.Instance.FreeCoinCnt = 3;
            SceneSingleton<UserDataManager>.Instance.ResetAdsDate = todayStr;

            adsButtonDimd.SetActive(false);
        }

        int adsCnt = SceneSingleton<UserDataManager>.Instance.FreeCoinCnt;

        // The dim follows the remaining count in both branches, including right after a reset.
        if (adsCnt <= 0) {
            adsButtonDimd.SetActive(true);
        }
        else {
            adsButtonDimd.SetActive(false);
        }

        freecoinRemainCountLabel.text = string.Format("{0} ({1}/3)", Localization.Get("free_coin"), 3 - SceneSingleton<UserDataManager>.Instance.FreeCoinCnt);
    }
}
