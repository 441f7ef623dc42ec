/// <summary>
/// The banner ad at the bottom of the menu, through the ad network.
/// </summary>
public class AdsBannerManager : SceneSingleton<AdsBannerManager>
{
    public bool IsReady()
    {
        return AdNetwork.IsBannerLoaded;
    }

    /// <summary>
    /// Only loads; the banner stays hidden until Show.
    /// </summary>
    public void Load()
    {
        AdNetwork.LoadBanner(delegate(bool isLoaded)
        {
            UnityEngine.Debug.Log("AdsBannerManager::Load() -> " + isLoaded);
        });
    }

    public void Show()
    {
        AdNetwork.ShowBanner();
    }

    public void Hide()
    {
        AdNetwork.HideBanner();
    }
}
