// Stand-in for the ad network's SDK: rewarded ads by zone and a banner; loads fill at once when HasFill, shows end with NextShowResult.
using System;
using System.Collections.Generic;

public enum AdNetworkResult { Completed, Skipped, Failed }

public static class AdNetwork
{
    public static bool HasFill = true;
    public static AdNetworkResult NextShowResult = AdNetworkResult.Completed;
    public static int ShownCount;

    static readonly HashSet<string> loaded = new HashSet<string>();

    public static bool IsBannerLoaded { get; private set; }

    public static void Load(string zone, Action<string, bool> onLoaded)
    {
        bool filled = HasFill;
        if (filled) loaded.Add(zone);
        if (onLoaded != null) onLoaded(zone, filled);
    }

    public static bool IsReady(string zone)
    {
        return zone != null && loaded.Contains(zone);
    }

    public static void Show(string zone, Action<string, AdNetworkResult> onFinished)
    {
        AdNetworkResult result = AdNetworkResult.Failed;
        if (zone != null && loaded.Remove(zone))
        {
            ShownCount++;
            result = NextShowResult;
        }
        if (onFinished != null) onFinished(zone, result);
    }

    public static void LoadBanner(Action<bool> onLoaded)
    {
        IsBannerLoaded = IsBannerLoaded || HasFill;
        if (onLoaded != null) onLoaded(IsBannerLoaded);
    }

    // The banner itself is drawn by the device; nothing here draws it.
    public static void ShowBanner()
    {
    }

    public static void HideBanner()
    {
    }

    public static void Reset()
    {
        HasFill = true;
        NextShowResult = AdNetworkResult.Completed;
        ShownCount = 0;
        loaded.Clear();
        IsBannerLoaded = false;
    }
}
