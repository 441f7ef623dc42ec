/// <summary>
/// The messages NotificationCenter delivers.
/// </summary>
public enum Message
{
    AdsManager_Ads_WatchFinished,
    AdsManager_Ads_RequestFinished,
    AdsManager_Ads_BuyMap_RequestFinished,
}
