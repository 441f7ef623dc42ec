using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules under the jobs: grades and mine counts, the saved and received text forms, the
/// message delivery, the object pool, and the layout for tall screens.
/// </summary>
public class RulesTests
{
    [Fact]
    public void GradesAndMineCountsFollowDifficulty()
    {
        RawMapData map = new RawMapData { rawTileData = new string('o', 97) + "mmx", difficulty = 2 };
        Assert.Equal(99, map.TileCount);
        Assert.Equal(10, map.Mines);
        Assert.Equal(28, map.GetGradeTime(1));
        Assert.Equal(1, map.CalcWinGrade(28));
        Assert.Equal(2, map.CalcWinGrade(29));
        Assert.Equal(2, map.CalcWinGrade(56));
        Assert.Equal(3, map.CalcWinGrade(57));

        map.difficulty = 0;
        Assert.Equal(2, map.Mines);
        Assert.Equal(3, RawMapData.GetMineCount(28, 0));
        Assert.Equal(20, RawMapData.GetMineCount(165, 5));
        Assert.Equal(0, RawMapData.GetMineCount(165, 6));
    }

    [Fact]
    public void ClearRecordsAndServerRepliesReadTheirTextForms()
    {
        ClearNationData full = new ClearNationData("Cuba", "12.5:2:#FF0000");
        Assert.Equal(new[] { 12.5, 2.0 }, new[] { full.time, full.grade });
        Assert.Equal(Color.red, full.paletteColor);
        Assert.Equal("12.5:2:#FF0000", full.ToDataString());
        ClearNationData merged = new ClearNationData("Cuba", "7:0");
        Assert.Equal(Color.green, merged.paletteColor);
        Assert.Equal(-1.0, new ClearNationData("Cuba", "7").time);

        NetworkResult ok = new NetworkResult("{\"code\":\"200\",\"value\":\"v\",\"data\":{\"n\":1}}");
        Assert.True(ok.success);
        Assert.Equal("v", ok.value);
        Assert.Equal(1L, ok.data["n"]);
        NetworkResult refused = new NetworkResult("{\"code\":\"401\",\"data\":{}}");
        Assert.False(refused.success);
        Assert.Equal("401", refused.code);
        Assert.Empty(refused.data);
        Assert.False(new NetworkResult("[1,2]").success);
        Assert.False(new NetworkResult("not json").success);
        Assert.Null(new NetworkResult("{\"value\":\"v\"}").data);
    }

    [Fact]
    public void ObserversRemovedDuringDeliveryAreNotCalledAndCopiesGoBackToThePool()
    {
        using (World world = new World())
        {
            NotificationCenter center = World.Get<NotificationCenter>();
            List<string> calls = new List<string>();
            System.Action<Notification> second = n => calls.Add("second");
            System.Action<Notification> first = n => { calls.Add("first"); center.RemoveObserver(second); };
            center.AddObserver(first, Message.AdsManager_Ads_RequestFinished);
            center.AddObserver(first, Message.AdsManager_Ads_RequestFinished);
            center.AddObserver(second, Message.AdsManager_Ads_RequestFinished);
            center.PostNotification(Message.AdsManager_Ads_RequestFinished, new Dictionary<string, object>());
            center.PostNotification(Message.AdsManager_Ads_BuyMap_RequestFinished, new Dictionary<string, object>());
            Assert.Equal(new[] { "first" }, calls);

            GameObject prefab = Engine.NewPrefab("Effect");
            GameObject copy = GameObjectPool.Instantiate(prefab);
            GameObjectPool.Destroy(copy);
            Assert.False(copy.activeSelf);
            Assert.Same(copy, GameObjectPool.Instantiate(prefab));
            Assert.True(copy.activeSelf);
            GameObjectPool.Destroy(copy);
            Object.Destroy(copy);
            GameObject fresh = GameObjectPool.Instantiate(prefab);
            Assert.NotSame(copy, fresh);
            Assert.True(fresh != null);
        }
    }

    [Fact]
    public void MissingSavedValuesLoadAsDefaultsAndTallScreensRaiseTheBottomBar()
    {
        using (World world = new World())
        {
            Assert.False(Utility.isValueStored("nothing"));
            Assert.Equal(0, Utility.loadValue<int>("nothing"));
            Assert.Empty(Utility.loadList<string>("nothing"));
            Assert.Empty(Utility.loadDictionary<string, long>("nothing"));
            Assert.Null(Utility.LoadTexture(System.IO.Path.Combine(world.DataPath, "none.png")));
            Assert.False(Utility.IsIPhoneXDevice());

            ThumbnailManager menu = World.Get<ThumbnailManager>();
            UIReuseScrollView daily = menu.dailyMapGrid.transform.parent.GetComponent<UIReuseScrollView>();
            Screen.SetResolution(1125, 2436, true);
            Assert.True(Utility.IsIPhoneXDevice());
            menu.SetScrollviewSize(daily);
            Assert.Equal(315, menu.bottomArea.height);
            Assert.Equal(new Vector3(0f, 25f, 0f), daily.transform.localPosition);
            Assert.Equal(new Vector3(0f, 265f, 0f), menu.bottomButtonObj.transform.localPosition);
        }
    }
}
