using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using Xunit;

/// <summary>
/// The menu: the new tab lists Iceland, Cuba (free), Japan (10 stars), Chile (3 stars) and Egypt
/// (free) as cells 0 to 4; the daily tab lists Nepal (2 stars, a past date).
/// </summary>
public class MenuTests
{
    static readonly Color Selected = new Color32(242, 86, 60, 255);

    static ThumbnailManager Menu
    {
        get { return World.Get<ThumbnailManager>(); }
    }

    static UserDataManager User
    {
        get { return World.Get<UserDataManager>(); }
    }

    static string[] Names(UIReuseGrid grid)
    {
        return grid.GetComponentsInChildren<Thumbnailcell>(true).Where(c => c.gameObject.activeSelf).Select(c => c.nationInfoData.Name).ToArray();
    }

    static NationInfoData Nation(string name)
    {
        return World.Get<GameManager>().GetNationInfoData(name);
    }

    static BuyEventPopup BuyPopup
    {
        get { return World.Get<TileManager>().popupParent.GetComponentInChildren<BuyEventPopup>(true); }
    }

    static bool Playing(string name)
    {
        return World.Get<GameManager>().isGameMode && World.Field<NationInfoData>(World.Get<TileManager>(), "nationInfoData").Name == name;
    }

    [Fact]
    public void TabsSlideToTheirPageColourTheirButtonAndShowTheEmptyMessages()
    {
        using (World world = new World())
        {
            List<GameObject> pages = World.Field<List<GameObject>>(Menu, "pixelMinesUiObjs");
            string[,] tabs =
            {
                { "OnShopButtonClicked", "0", "shopButton" }, { "OnDailyCategoryButtonClicked", "1", "dailyButton" },
                { "OnBestCategoryButtonClicked", "3", "bestButton" }, { "OnClearCategoryButtonClicked", "4", "completeButton" },
                { "OnLikeCategoryButtonClicked", "5", "likeButton" }, { "OnOptionButtonClicked", "6", "optionButton" },
                { "OnAllListButtonClicked", "2", "newButton" }, { "OnTotalCategoryButtonClicked", "2", "totalButton" },
            };
            for (int i = 0; i < tabs.GetLength(0); i++)
            {
                world.Host.Click("ThumbnailManager", tabs[i, 0]);
                Engine.Run(1f);
                Assert.Equal(-pages[int.Parse(tabs[i, 1])].transform.localPosition.x, Menu.pixelMineUIPanel.transform.localPosition.x);
                Assert.Equal(Selected, World.Field<GameObject>(Menu, tabs[i, 2]).GetComponentInChildren<UILabel>().color);
            }
            Assert.NotEqual(Selected, World.Field<GameObject>(Menu, "shopButton").GetComponentInChildren<UILabel>().color);

            world.Host.Click("ThumbnailManager", "OnClearCategoryButtonClicked");
            Assert.True(Menu.noCompleteObj.activeSelf);
            Assert.False(Menu.clearMapGrid.gameObject.activeSelf);
            world.Host.Click("ThumbnailManager", "OnLikeCategoryButtonClicked");
            Assert.True(Menu.noLikeObj.activeSelf);

            OptionManager.Instance.NotShowComplete = true;
            User.SetClearNationData(Nation("Cuba"), 10, 1);
            Menu.RefreshThumbNailCells();
            world.Host.Click("ThumbnailManager", "OnTotalCategoryButtonClicked");
            Assert.Equal(new[] { "Iceland", "Japan", "Chile", "Egypt" }, Names(Menu.totalMapGrid));
            Assert.False(Menu.noListObj.activeSelf);
            User.SetClearNationData(Nation("Iceland"), 10, 1);
            User.SetClearNationData(Nation("Egypt"), 10, 1);
            world.Host.Click("ThumbnailManager", "OnTotalCategoryButtonClicked");
            Assert.True(Menu.noListObj.activeSelf);
            Assert.Empty(Engine.Exceptions);
        }
    }

    [Fact]
    public void CellsDrawTheirMapWithItsMarks()
    {
        using (World world = new World())
        {
            Thumbnailcell cuba = World.Find("NewGrid/Cell1").GetComponent<Thumbnailcell>();
            CustomMeshTile mesh = cuba.thumb_mesh;
            int quads = mesh.triangleList.Count / 6;
            Assert.True(quads > Nation("Cuba").Tile);
            Assert.Equal(quads * 4, mesh.uvList.Count);
            Assert.Equal(quads * 4, mesh.GetComponent<MeshFilter>().mesh.vertices.Length);
            Color blue = new Color(0f, 42f / 255f, 143f / 255f);
            Assert.DoesNotContain(blue, mesh.meshColorList);

            Assert.False(cuba.lockSprite.gameObject.activeSelf);
            Assert.True(World.Find("NewGrid/Cell2").GetComponent<Thumbnailcell>().lockSprite.gameObject.activeSelf);
            Thumbnailcell nepal = World.Find("DailyGrid/Cell0").GetComponent<Thumbnailcell>();
            Assert.Equal("Jan 15", nepal.dayLabel.text);
            Assert.True(nepal.lockSprite.gameObject.activeSelf);

            User.SetClearNationData(Nation("Cuba"), 10, 1);
            User.SaveLoginDate("2026-01-15");
            Menu.RefreshThumbNailCells();
            Assert.Contains(blue, mesh.meshColorList);
            Assert.True(cuba.completeSprite.gameObject.activeSelf);
            Assert.False(nepal.lockSprite.gameObject.activeSelf);
            Assert.Equal(new[] { "Cuba" }, Names(Menu.clearMapGrid));
            Assert.Empty(Engine.Exceptions);
        }
    }

    [Fact]
    public void LikingACellListsItAndMarksItsOtherCells()
    {
        using (World world = new World())
        {
            Thumbnailcell iceland = World.Find("BestGrid/Cell0").GetComponent<Thumbnailcell>();
            world.Host.Click("NewGrid/Cell0", "OnClickedLikeButton");
            Assert.True(User.IsLikeIndex(0));
            Assert.Equal(new[] { "Iceland" }, Names(Menu.likeMapGrid));
            Assert.Equal(Color.white, iceland.likeSprite.color);
            Assert.Contains(FB.LoggedEvents, e => e.Name == "game_like");

            world.Host.Click("NewGrid/Cell0", "OnClickedLikeButton");
            Assert.False(User.IsLikeIndex(0));
            Assert.Empty(Names(Menu.likeMapGrid));
            Assert.True(Menu.noLikeObj.activeSelf);
            Assert.NotEqual(Color.white, iceland.likeSprite.color);
            Assert.Empty(Engine.Exceptions);
        }
    }

    [Fact]
    public void ACellStartsAFreeOrOwnedMapAndOffersTheOthersForSale()
    {
        using (World world = new World())
        {
            world.Host.Click("NewGrid/Cell0", "OnClickedCell");
            Assert.True(Playing("Iceland"));
            Assert.False(World.Get<WorldMapManager>().pixelMineUI.activeSelf);
            Assert.True(World.Field<GameObject>(World.Get<GameManager>(), "gameUI").activeSelf);
            Assert.Equal(Nation("Iceland").Tile, World.Field<Dictionary<Vector2, Tile>>(World.Get<TileManager>(), "tileDict").Count);
            Assert.Contains(FB.LoggedEvents, e => e.Name == "game_click" && (string)e.Parameters["place"] == "new");
        }

        using (World world = new World())
        {
            world.Host.Click("NewGrid/Cell2", "OnClickedCell");
            Assert.False(World.Get<GameManager>().isGameMode);
            Assert.Equal("10 " + Localization.Get("coin"), World.Field<UILabel>(BuyPopup, "priceLabel").text);
            Assert.Equal(Localization.Get("buy_eventmap_desc"), World.Field<UILabel>(BuyPopup, "titleDesc").text);
            world.Host.Click("BuyEventPopup", "OnCancelButtonClicked");
            Assert.Null(BuyPopup);

            world.Host.Click("DailyGrid/Cell0", "OnClickedCell");
            Assert.NotNull(BuyPopup);
            world.Host.Click("BuyEventPopup", "OnCancelButtonClicked");
            User.SaveLoginDate("2026-01-15");
            world.Host.Click("DailyGrid/Cell0", "OnClickedCell");
            Assert.True(Playing("Nepal"));
        }

        using (World world = new World())
        {
            // With a daily map first in the list, the daily grid still lists it.
            List<NationInfoData> maps = World.Get<GameManager>().eventNationInfoDataList;
            maps.Remove(Nation("Nepal"));
            maps.Insert(0, Nation("Nepal"));
            Menu.RefreshThumbNailCells();
            Assert.Equal(new[] { "Nepal" }, Names(Menu.dailyMapGrid));
            world.Host.Click("ThumbnailManager", "OnClickTodayMapButton");
            Assert.True(Playing("Nepal"));
        }

        using (World world = new World())
        {
            world.Host.Click("ThumbnailManager", "OnClickTodayMapButton", "top", "daily_banner");
            Assert.True(Playing("Nepal"));
            Assert.Contains(FB.LoggedEvents, e => e.Name == "game_click" && (string)e.Parameters["place"] == "daily_banner");
            Assert.Empty(Engine.Exceptions);
        }
    }

    [Fact]
    public void StarsBuyAMapOrOpenTheShopUntilAPurchaseBringsThePopupBack()
    {
        using (World world = new World())
        {
            world.Host.Click("NewGrid/Cell3", "OnClickedCell");
            world.Host.Click("BuyEventPopup", "OnOkButtonClicked");
            Assert.Equal(2, User.Star);
            Assert.True(User.IsBuyMap(3));
            Assert.Null(BuyPopup);
            Assert.True(Playing("Chile"));
        }

        using (World world = new World())
        {
            world.Host.Click("DailyGrid/Cell0", "OnClickedCell");
            world.Host.Click("BuyEventPopup", "OnOkButtonClicked");
            Assert.True(User.IsLoginDate("2026-01-15"));
            Assert.Equal(3, User.Star);
            Assert.True(Playing("Nepal"));
        }

        using (World world = new World())
        {
            world.Host.Click("UserDataManager", "set_Star", "999");
            world.Host.Click("UserDataManager", "AddBuyMapList", "2");
            Assert.Equal("no method set_Star on UserDataManager\nno method AddBuyMapList on UserDataManager\n", world.Output.ToString().Replace("\r", ""));
            Assert.Equal(5, User.Star);
            Assert.False(User.IsBuyMap(2));
            world.Host.Click("NewGrid/Cell2", "OnClickedCell");
            world.Host.Click("BuyEventPopup", "OnOkButtonClicked");
            Engine.Run(1f);
            Assert.Equal(5, User.Star);
            Assert.False(BuyPopup.gameObject.activeSelf);
            Assert.Equal(-World.Field<List<GameObject>>(Menu, "pixelMinesUiObjs")[0].transform.localPosition.x, Menu.pixelMineUIPanel.transform.localPosition.x);
            Assert.Empty(World.Get<GameManager>().hidePopupList);
        }

        using (World world = new World())
        {
            world.Host.Click("NewGrid/Cell0", "OnClickedCell");
            Engine.Run(1f);
            World.Get<WorldMapManager>().OnBuyMessage(Nation("Japan"));
            world.Host.Click("BuyEventPopup", "OnOkButtonClicked");
            GameObject popup = BuyPopup.gameObject;
            Assert.False(popup.activeSelf);
            Assert.Equal(popup, World.Get<GameManager>().hidePopupList[0]);
            Assert.True(World.Get<WorldMapManager>().pixelMineUI.activeSelf);

            AppStore.PayNextPurchaseForTest();
            world.Host.Click("IapButton_coin_pack_10", "OnPurchaseButtonClicked");
            Assert.Equal(15, User.Star);
            Assert.True(popup.activeSelf);
            world.Host.Click("BuyEventPopup", "OnOkButtonClicked");
            Assert.Equal(5, User.Star);
            Assert.True(Playing("Japan"));
            Assert.Empty(World.Get<GameManager>().hidePopupList);
            Assert.Empty(Engine.Exceptions);
        }
    }

    [Fact]
    public void AWatchedAdUnlocksTheMapAndNoAdOpensTheNoAdPopup()
    {
        using (World world = new World())
        {
            world.Host.Click("NewGrid/Cell2", "OnClickedCell");
            world.Host.Click("BuyMapAdButton", "OnShowAdButtonClicked");
            Assert.Equal(1, AdNetwork.ShownCount);
            Assert.True(User.IsBuyMap(2));
            Assert.Null(BuyPopup);
            Assert.True(Playing("Japan"));
        }

        using (World world = new World())
        {
            AdNetwork.HasFill = false;
            world.Host.Click("NewGrid/Cell2", "OnClickedCell");
            world.Host.Click("BuyMapAdButton", "OnShowAdButtonClicked");
            Assert.NotNull(World.Get<TileManager>().popupParent.GetComponentInChildren<NoAdPopup>());
            Assert.False(World.Get<LoadingUIPannel>().loadingObject.activeSelf);
            Assert.False(User.IsBuyMap(2));
            world.Host.Click("NoAdPopup", "OnOkButtonClicked");
            Assert.Null(World.Get<TileManager>().popupParent.GetComponentInChildren<NoAdPopup>());
            Assert.Empty(Engine.Exceptions);
        }
    }
}
