using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using Xunit;

public class ServicesTests
{
    static void Do(World world, params string[] lines)
    {
        foreach (string line in lines)
            world.Host.Execute(line);
    }

    // A call that no button makes, in a frame of its own.
    static void Call(Action action)
    {
        Engine.Step(action);
        Engine.Step();
    }

    static string[] Alerts()
    {
        return World.Find("Popups").GetComponentsInChildren<AlertMessagePopup>()
            .Select(p => World.Field<UILabel>(p, "labelDesc").text).ToArray();
    }

    static string Text(object script, string field)
    {
        return World.Field<UILabel>(script, field).text;
    }

    [Fact]
    public void ShopShowsPricesBuysThroughTheStoreAndGrantsThreeFreeCoinAdsADay()
    {
        using (World world = new World())
        {
            UserDataManager user = World.Get<UserDataManager>();
            Do(world, "click ThumbnailManager OnShopButtonClicked");
            ShopPage shop = World.Find("ShopItems").GetComponent<ShopPage>();
            GameObject loading = World.Get<LoadingUIPannel>().loadingObject;

            Dictionary<string, IapPurchaseButton> buttons = shop.iapPurchaseButtonList.ToDictionary(b => b.sku);
            Assert.Equal("$0.99", buttons["coin_pack_10"].priceLabel.text);
            Assert.Equal("Coin 30", buttons["coin_pack_30"].countLabel.text);
            Assert.True(buttons["coin_pack_100"].GetComponent<BoxCollider>().enabled);
            Assert.Equal("Loading...", buttons["coin_pack_300"].priceLabel.text);
            Assert.False(buttons["coin_pack_300"].GetComponent<BoxCollider>().enabled);

            Do(world, "click IapButton_coin_pack_10 OnPurchaseButtonClicked");
            Assert.Equal(new[] { "coin_pack_10" }, AppStore.PurchaseRequests);
            Assert.False(loading.activeSelf);
            Assert.Equal(5, user.Star);
            Assert.Empty(Alerts());

            AppStore.PayNextPurchaseForTest();
            Do(world, "click IapButton_coin_pack_30 OnPurchaseButtonClicked", "click IapButton_coin_pack_30 OnPurchaseButtonClicked");
            Assert.Equal(3, AppStore.PurchaseRequests.Count);
            Assert.Equal(35, user.Star);
            Assert.Equal("35", Text(shop, "userStarCountLabel"));
            Assert.Equal(new[] { "Purchase complete!" }, Alerts());
            Assert.False(loading.activeSelf);
            Do(world, "click AlertMessagePopup OnOkButtonClicked");
            Assert.Empty(Alerts());

            GameObject dim = World.Field<GameObject>(shop, "adsButtonDimd");
            Assert.Equal("Coin 1", Text(shop, "freecoinButtonCountLabel"));
            Assert.Equal("Free coins (0/3)", Text(shop, "freecoinRemainCountLabel"));
            AdNetwork.NextShowResult = AdNetworkResult.Skipped;
            Do(world, "click ShopItems OnGetStarButtonClicked");
            Assert.Equal(35, user.Star);
            AdNetwork.NextShowResult = AdNetworkResult.Completed;
            for (int i = 1; i <= 3; i++)
            {
                Assert.False(dim.activeSelf);
                Do(world, "click ShopItems OnGetStarButtonClicked");
                Assert.Equal(35 + i, user.Star);
                Assert.Equal(string.Format("Free coins ({0}/3)", i), Text(shop, "freecoinRemainCountLabel"));
            }
            Assert.True(dim.activeSelf);
            Assert.Equal("38", Text(shop, "userStarCountLabel"));
            Assert.Equal(Enumerable.Repeat("You got free coins!", 3), Alerts());

            Do(world, "click ThumbnailManager OnShopButtonClicked");
            Assert.True(dim.activeSelf);
            Assert.Equal(0, user.FreeCoinCnt);

            user.ResetAdsDate = DateTime.Now.AddDays(-1).ToString("yy-MM-dd");
            Do(world, "click ThumbnailManager OnShopButtonClicked");
            Assert.False(dim.activeSelf);
            Assert.Equal(3, user.FreeCoinCnt);
            Assert.Equal(DateTime.Now.ToString("yy-MM-dd"), user.ResetAdsDate);
            Assert.Equal("Free coins (0/3)", Text(shop, "freecoinRemainCountLabel"));
            Assert.Empty(Engine.Exceptions);
        }
    }

    [Fact]
    public void ShareCapturesFlashesPreviewsSharesAndRestoresTheCallingPopup()
    {
        using (World world = new World())
        {
            Do(world, "click NewGrid/Cell1 OnClickedCell", "wait 1", "tap 237 572", "tap 442 491", "wait 1", "tap 300 300",
                "click UndoCoinPopup OnCancelButtonClicked", "wait 1", "tap 300 300");
            GameObject fail = World.Find("FailPopup(Clone)");
            Assert.True(fail.activeInHierarchy);

            Do(world, "click FailPopup OnShareButtonClicked");
            Assert.False(fail.activeSelf);
            InGameSharePopup share = World.Find("InGameSharePopup").GetComponent<InGameSharePopup>();
            GameObject panel = World.Field<GameObject>(share, "popupObject");
            Assert.True(World.Field<GameObject>(share, "buttonCameara").activeSelf);
            Assert.False(World.Field<GameObject>(share, "buttonShare").activeSelf);

            Do(world, "click InGameSharePopup OnCameraButtonClicked");
            Assert.Equal(10000f, panel.transform.localPosition.y);
            Engine.Step();
            string file = Directory.GetFiles(world.DataPath, "screenshot_*.png").Single();
            Assert.Equal(0f, panel.transform.localPosition.y);
            Assert.True(World.Field<UISprite>(share, "whiteSprite").alpha > 0.5f);
            Engine.Run(1f);
            Assert.Equal(0f, World.Field<UISprite>(share, "whiteSprite").alpha);
            Assert.True(World.Field<GameObject>(share, "buttonShare").activeSelf);
            Assert.False(World.Field<GameObject>(share, "buttonCameara").activeSelf);
            UITexture preview = World.Field<UITexture>(share, "captureImageTexture");
            Assert.NotNull(preview.mainTexture);
            Assert.Equal(new[] { 600 * 720 / 1280, 600 }, new[] { preview.width, preview.height });
            Assert.Equal(preview.width + 20, World.Field<UISprite>(share, "imageFrame").width);

            Do(world, "click InGameSharePopup OnSoicalShareButtonClicked");
            Assert.Equal(file, ShareSheet.LastFilePath);
            Assert.Equal("#Minesweeper", ShareSheet.LastText);

            Do(world, "click InGameSharePopup OnOkButtonClicked");
            Assert.False(File.Exists(file));
            Assert.True(share == null);
            Assert.True(fail.activeInHierarchy);

            Call(() => World.Get<TileManager>().ShowSuccessPopup());
            Do(world, "click SuccessPopup OnShareButtonClicked");
            GameObject success = World.Find("SuccessPopup(Clone)");
            Assert.False(success.activeSelf);
            Do(world, "click InGameSharePopup OnOkButtonClicked");
            Assert.True(success.activeSelf);
            Assert.Empty(Engine.Exceptions);
        }
    }

    [Fact]
    public void LanguagePopupListsLanguagesAndReloadsTheSceneOnlyForANewOne()
    {
        using (World world = new World())
        {
            Do(world, "click LanguageSettingPopup SetActive true");
            LanguageSettingPopup popup = World.Find("LanguageSettingPopup").GetComponent<LanguageSettingPopup>();
            LanguageSettingObject[] rows = popup.grid.GetComponentsInChildren<LanguageSettingObject>();
            Assert.Equal(new[] { "English|English", "Korean|한국어" }, rows.Select(r => r.label.text + "|" + r.label2.text));
            Assert.Equal(new[] { 1f, 0f }, rows.Select(r => r.toggleSprite.alpha));

            Do(world, "click LanguageSettingObject(Clone)[1] OnButtonClicked");
            Assert.Equal(new[] { 0f, 1f }, rows.Select(r => r.toggleSprite.alpha));
            Assert.Equal("English", Localization.language);

            GameManager before = World.Get<GameManager>();
            Do(world, "click LanguageSettingPopup OnOkButtonClicked", "wait 0.5");
            Assert.Equal("Korean", Localization.language);
            Assert.True(before == null);
            Assert.Equal("코인 1", Text(World.Find("ShopItems").GetComponent<ShopPage>(), "freecoinButtonCountLabel"));
            Assert.Equal("NEW", World.Find("TotalButton/Label").GetComponent<UILabel>().text);

            GameManager reloaded = World.Get<GameManager>();
            Do(world, "click LanguageSettingPopup SetActive true");
            popup = World.Find("LanguageSettingPopup").GetComponent<LanguageSettingPopup>();
            rows = popup.grid.GetComponentsInChildren<LanguageSettingObject>();
            Assert.Equal(new[] { "영어|English", "한국어|한국어" }, rows.Select(r => r.label.text + "|" + r.label2.text));
            Do(world, "click LanguageSettingPopup OnOkButtonClicked");
            Assert.False(popup.gameObject.activeSelf);

            Do(world, "click LanguageSettingPopup SetActive true", "click LanguageSettingObject(Clone)[1] OnButtonClicked", "click LanguageSettingPopup OnOkButtonClicked", "wait 0.5");
            Assert.False(popup.gameObject.activeSelf);
            Assert.True(reloaded == World.Get<GameManager>() && reloaded != null);
            Assert.Equal("Korean", Localization.language);
            Assert.Empty(Engine.Exceptions);

            using (World again = world.Restart())
                Assert.Equal("코인 1", Text(World.Find("ShopItems").GetComponent<ShopPage>(), "freecoinButtonCountLabel"));
        }
    }

    [Fact]
    public void SmallPopupsPanelsLayoutAndWorldMapEffects()
    {
        using (World world = new World())
        {
            GameObject loading = World.Get<LoadingUIPannel>().loadingObject;
            Assert.False(loading.activeSelf);
            Call(() => World.Get<LoadingUIPannel>().Show());
            Assert.True(loading.activeSelf);
            Call(() => World.Get<LoadingUIPannel>().Hide());
            Assert.False(loading.activeSelf);

            Assert.Equal(800 * 720 / 1280, World.Find("WorldMapUI/Background").GetComponent<UISprite>().width);

            Do(world, "click EventNotiPopup SetActive true", "click EventNotiPopup OnOkButtonClicked");
            Assert.Null(World.Find("EventNotiPopup"));
            World.Get<WorldMapManager>().OnPopupPurchaseComplete("p_purchase_complete_desc");
            Assert.Equal(new[] { "Purchase complete!" }, Alerts());
            Do(world, "click AlertMessagePopup OnOkButtonClicked");
            Assert.Empty(Alerts());

            ContinentObject asia = World.Find("Asia").GetComponent<ContinentObject>();
            UIWidget area = World.Field<UIWidget>(asia, "areaWidget");
            Assert.Equal(0f, area.alpha);
            Call(() => asia.SetSelect(true));
            Engine.Run(1f);
            Assert.True(asia.IsSelected);
            Assert.False(World.Field<UILabel>(asia, "nameLabel").gameObject.activeSelf);
            Assert.False(World.Field<UIProgressBar>(asia, "gameProgress").gameObject.activeSelf);
            Assert.Equal(1f, area.alpha);
            Assert.Equal(new Vector3(0f, 40f, 0f), area.transform.localPosition);
            Call(() => asia.SetSelect(false));
            Engine.Run(1f);
            Assert.True(World.Field<UILabel>(asia, "nameLabel").gameObject.activeSelf);
            Assert.Equal(0f, area.alpha);
            Assert.Equal(Vector3.zero, area.transform.localPosition);

            Transform water = World.Find("Water").transform;
            List<float> drift = new List<float>();
            for (int i = 0; i < 720; i++)
            {
                Engine.Step();
                drift.Add(water.localPosition.magnitude);
                Assert.InRange(water.localScale.x, 1.2f, 1.2251f);
            }
            Assert.All(drift, d => Assert.InRange(d, 0f, 20.001f));
            Assert.True(drift.Max() > 19f);
            Assert.True(drift.Zip(drift.Skip(1), (a, b) => a - b).Count(fall => fall > 5f) >= 2);

            Do(world, "click NewGrid/Cell1 OnClickedCell", "wait 1");
            Assert.False(water.gameObject.activeSelf);
            UISprite bg = World.Field<UISprite>(World.Find("GameUI").GetComponent<GameUIMamager>(), "bgSprite");
            Assert.Equal(new[] { 800, 800 * 1280 / 720 }, new[] { bg.width, bg.height });

            Do(world, "click ExitPopup SetActive true", "click ExitPopup OnCancelButtonClicked");
            Assert.Null(World.Find("ExitPopup"));
            Assert.False(Engine.QuitRequested);
            using (World again = new World())
            {
                Assert.False(again.Host.Execute("click ExitPopup OnExitButtonClicked"));
                Assert.True(Engine.QuitRequested);
            }
            Assert.Empty(Engine.Exceptions);
        }
    }

    [Fact]
    public void GameSceneSoundPlaysOnceDelayedAndLoopingUnlessSfxIsOff()
    {
        using (World world = new World())
        {
            GameSceneSound sound = GameSceneSound.Instance;
            Func<EGameSceneSound, int> shots = key => sound.GetComponents<AudioSource>().Sum(s => s.oneShots.Count(o => o.clip.name == key.ToString()));
            Func<EGameSceneSound, AudioSource> loop = key => sound.GetComponents<AudioSource>().SingleOrDefault(s => s.loop && s.clip.name == key.ToString() && s.isPlaying);

            Call(() => sound.PlaySound(EGameSceneSound.Flag));
            Assert.Equal(1, shots(EGameSceneSound.Flag));
            Call(() => sound.PlaySound(EGameSceneSound.TaDa, 0.5f));
            Assert.Equal(0, shots(EGameSceneSound.TaDa));
            Engine.Run(0.5f);
            Assert.Equal(1, shots(EGameSceneSound.TaDa));

            Call(() => sound.PlaySound(EGameSceneSound.Explosion, true));
            Call(() => sound.PlaySound(EGameSceneSound.Explosion, true));
            AudioSource explosion = loop(EGameSceneSound.Explosion);
            Assert.NotNull(explosion);
            Engine.Run(2f);
            Assert.True(explosion.isPlaying);
            Call(() => sound.StopSound(EGameSceneSound.Explosion));
            Assert.False(explosion.isPlaying);

            OptionManager.Instance.SFX = false;
            Call(() => sound.PlaySound(EGameSceneSound.Dogbark));
            Call(() => sound.PlaySound(EGameSceneSound.Dogbark, 0.1f));
            Engine.Run(0.2f);
            Call(() => sound.PlaySound(EGameSceneSound.Dogbark, true));
            Assert.Equal(0, shots(EGameSceneSound.Dogbark));
            Assert.Null(loop(EGameSceneSound.Dogbark));
            OptionManager.Instance.SFX = true;
            Call(() => sound.PlaySound(EGameSceneSound.CameraShutter, 0.5f));
            OptionManager.Instance.SFX = false;
            Engine.Run(1f);
            Assert.Equal(0, shots(EGameSceneSound.CameraShutter));

            OptionManager.Instance.SFX = true;
            Call(() => sound.PlaySound(EGameSceneSound.Flag, true));
            AudioSource flagLoop = loop(EGameSceneSound.Flag);
            Assert.NotNull(flagLoop);
            Call(() => UnityEngine.Object.Destroy(sound.gameObject));
            Assert.False(flagLoop.isPlaying);
            Assert.True(GameSceneSound.Instance == null);
            Assert.Empty(Engine.Exceptions);
        }
    }

    [Fact]
    public void EveryTrackedEventReachesFacebookAfterInit()
    {
        using (World world = new World())
        {
            Assert.True(FB.IsInitialized);
            Do(world, "click ThumbnailManager OnShopButtonClicked");
            Assert.Equal("shop", FB.LoggedEvents.Last(e => e.Name == "ui_view_shop").Parameters["category"]);
            FB.LoggedEvents.Clear();

            string[] calls =
            {
                "Event_UI_View_Category best", "Event_UI_Click_Coin 10", "Event_UI_Purchage_Coin 30", "Event_UI_Free_Coin",
                "Event_UI_Click_Banner daily Cuba", "Event_Game_Click Cuba list", "Event_Game_Unlock star list Cuba",
                "Event_Game_Start Cuba", "Event_Game_Fail Cuba", "Event_Game_Abandon Cuba", "Event_Game_Success Cuba",
                "Event_Game_Retry Cuba", "Event_Game_Undo ad", "Event_Game_Like Cuba", "Event_Game_UnLike Cuba",
                "Event_Game_Share Cuba", "Event_Game_Seemore",
            };
            foreach (string call in calls)
            {
                string[] words = call.Split(' ');
                Call(() => typeof(EventTrackingManager).GetMethod(words[0]).Invoke(World.Get<EventTrackingManager>(), words.Skip(1).ToArray()));
            }

            string[] expected =
            {
                "ui_view_best category=best", "ui_click_coin category=coin_10", "ui_purchage_coin category=coin_30", "ui_free_coin",
                "ui_click_daily_banner name=Cuba", "game_click place=list stage=Cuba", "game_unlock type=star place=list stage=Cuba",
                "game_start stage=Cuba", "game_fail stage=Cuba", "game_abandon stage=Cuba", "game_success stage=Cuba",
                "game_retry stage=Cuba", "game_undo type=ad", "game_like stage=Cuba", "game_unlike stage=Cuba",
                "game_share stage=Cuba", "game_seemore",
            };
            Assert.Equal(expected, FB.LoggedEvents.Select(e => string.Join(" ",
                new[] { e.Name }.Concat((e.Parameters ?? new Dictionary<string, object>()).Select(p => p.Key + "=" + p.Value)))));
            Assert.All(FB.LoggedEvents, e => Assert.Equal(1f, e.ValueToSum));
        }
    }

    [Fact]
    public void PlayerDataSurvivesARestartAndReplayStepsRoundTripAsText()
    {
        using (World world = new World())
        {
            UserDataManager user = World.Get<UserDataManager>();
            GameManager game = World.Get<GameManager>();
            Do(world, "click ThumbnailManager OnShopButtonClicked", "click ShopItems OnGetStarButtonClicked", "click NewGrid/Cell0 OnClickedLikeButton");
            Engine.Step(() =>
            {
                user.LastUsedPaletteColor = Color.red;
                user.SetClearNationData(game.GetNationInfoData("Cuba"), 12.5, 1);
                user.LastUsedPaletteColor = Color.blue;
                user.SetClearNationData(game.GetNationInfoData("Japan"), 30.25, 2);
                user.SetClearNationData(game.GetNationInfoData("Chile"), 41, 3);
                user.BuyPlateItem(2);
                user.UsingPlate = 2;
                user.BuyPaletteItem(3);
                user.AddBuyMapList(2);
                user.SaveLoginDate("2026-01-15");
                user.NoAdsStackCount = 2;
                user.EventStage = 4;
                game.AddClearNation("Cuba");
            });

            using (World again = world.Restart())
            {
                user = World.Get<UserDataManager>();
                game = World.Get<GameManager>();
                Assert.Equal(6, user.Star);
                Assert.Equal(2, user.FreeCoinCnt);
                Assert.Equal(DateTime.Now.ToString("yy-MM-dd"), user.ResetAdsDate);
                Assert.Equal(2, user.NoAdsStackCount);
                Assert.Equal(4, user.EventStage);

                ClearNationData cuba = user.GetClearNationData("Cuba");
                Assert.Equal(new object[] { 12.5, 1, "FF0000" }, new object[] { cuba.time, cuba.grade, ColorUtility.ToHtmlStringRGB(cuba.paletteColor) });
                Assert.Equal("0000FF", ColorUtility.ToHtmlStringRGB(user.GetClearNationData("Chile").paletteColor));
                Assert.Equal(3, user.GetClearNationCount());
                Assert.Equal(new[] { 1, 1, 1 }, new[] { user.GetGoldMedalCount(), user.GetSilverMedalCount(), user.GetBronzeMedalCount() });
                Assert.Equal("0000FF", ColorUtility.ToHtmlStringRGB(user.LastUsedPaletteColor));

                Assert.True(user.IsBuyedPlate(2) && user.IsBuyedPlate(0) && !user.IsBuyedPlate(1));
                Assert.Equal(2, user.UsingPlate);
                Assert.Equal(new[] { 0, 3 }, user.GetAllBuyedPalette());
                Assert.True(user.IsLikeIndex(0) && !user.IsLikeIndex(1));
                Assert.True(user.IsBuyMap(2) && !user.IsBuyMap(3));
                Assert.True(user.IsLoginDate("2026-01-15") && user.IsLoginDate(DateTime.Now.ToString("yyyy-MM-dd")));
                Assert.Equal(new[] { "Cuba" }, game.clearNationNotApplyList);
                Assert.True(game.IsExistClearNation("Cuba"));
                Engine.Step(() => game.ResetClearNation());
            }
            using (World third = world.Restart())
            {
                Assert.Empty(World.Get<GameManager>().clearNationNotApplyList);
                Assert.Equal(6, World.Get<UserDataManager>().Star);
            }
        }

        ReplayData step = new ReplayData(42, 3.14159, new Vector2(6, 0), ReplayDataActionType.Flag);
        Assert.Equal(string.Format("42:{0:F3}:6:0:1", 3.142), step.ToString());
        ReplayData back = new ReplayData(step.ToString());
        Assert.Equal(new object[] { 42UL, 3.142, new Vector2(6, 0), 1 }, new object[] { back._frameNo, back._timestamp, back._clickedCoords, back._action });
        Assert.Equal(step.ToString(), back.ToString());
    }
}
