using System.Collections.Generic;

/// <summary>
/// Rewarded ads by zone through the ad network. A load ends in AdsManager_Ads_BuyMap_RequestFinished
/// for the "BuyMap" zone and AdsManager_Ads_RequestFinished for the others; a shown ad ends in
/// AdsManager_Ads_WatchFinished with the finished views counted by zone.
/// </summary>
public class AdsManager : Singleton<AdsManager>
{
    public int interstialAdShowCount = 0;

    private Dictionary<string, int> watchCountDict = new Dictionary<string, int>();

    public bool IsReady(string zoneId)
    {
        return AdNetwork.IsReady(zoneId);
    }

    public void LoadAd(string zoneId)
    {
        AdNetwork.Load(zoneId, OnAdLoaded);
    }

    public void ShowAds(string zoneId)
    {
        AdNetwork.Show(zoneId, OnAdShown);
    }

    void OnAdLoaded(string zoneId, bool isFilled)
    {
        Message message = zoneId.Equals("BuyMap") ? Message.AdsManager_Ads_BuyMap_RequestFinished : Message.AdsManager_Ads_RequestFinished;

        Dictionary<string, object> userInfo = new Dictionary<string, object>();
        userInfo.Add("state", isFilled ? EAdsReadyState.Ready : EAdsReadyState.NotReady);
        userInfo.Add("zoneId", zoneId);

        Post(message, userInfo);
    }

    void OnAdShown(string zoneId, AdNetworkResult networkResult)
    {
        EAdsResult result = EAdsResult.Failed;
        if (networkResult == AdNetworkResult.Completed)
            result = EAdsResult.Finished;
        else if (networkResult == AdNetworkResult.Skipped)
            result = EAdsResult.Skipped;

        if (result == EAdsResult.Finished)
        {
            int count;
            watchCountDict.TryGetValue(zoneId, out count);
            watchCountDict[zoneId] = count + 1;
        }

        Dictionary<string, object> userInfo = new Dictionary<string, object>();
        userInfo.Add("result", result);
        userInfo.Add("zoneId", zoneId);
        userInfo.Add("watchCountDict", watchCountDict);

        Post(Message.AdsManager_Ads_WatchFinished, userInfo);
    }

    void Post(Message message, Dictionary<string, object> userInfo)
    {
        NotificationCenter center = SceneSingleton<NotificationCenter>.Instance;
        if (center != null)
            center.PostNotification(message, userInfo);
    }
}
