using System.Collections.Generic;
using System.IO;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using Xunit;

/// <summary>
/// Playing a map by touch. Cuba (grade 0) has its mines fixed at (6,0), (7,1) and (8,2): a tap on
/// the zero at (1,2) opens 23 of its 25 safe tiles, leaving (8,1) and (7,0).
/// </summary>
public class PlayTests
{
    static TileManager Tiles
    {
        get { return World.Get<TileManager>(); }
    }

    static Tile At(int col, int row)
    {
        return World.Field<Dictionary<Vector2, Tile>>(Tiles, "tileDict")[new Vector2(col, row)];
    }

    static int Count(ETileState state)
    {
        return World.Field<Dictionary<Vector2, Tile>>(Tiles, "tileDict").Values.Count(t => t.State == state);
    }

    static TileManager.ETileMode Mode
    {
        get { return World.Field<TileManager.ETileMode>(Tiles, "tileMode"); }
    }

    static string Label(string name)
    {
        return World.Field<UILabel>(Tiles, name).text;
    }

    // The tile's centre on the screen, through the main camera.
    static Vector3 OnScreen(int col, int row)
    {
        CustomMeshTile mesh = World.Field<CustomMeshTile>(Tiles, "cMesh");
        int cols = World.Field<int>(Tiles, "max_col");
        int rows = World.Field<int>(Tiles, "max_row");
        Vector3 local = new Vector3(70f * (col - cols / 2f) + 35f, 70f * (row - rows / 2f) + 35f, 0f);
        return Camera.main.WorldToScreenPoint(mesh.transform.TransformPoint(local));
    }

    static void Tap(World world, int col, int row)
    {
        world.Host.Press(0, OnScreen(col, row), 0f);
    }

    static void Flag(World world, int col, int row)
    {
        world.Host.Press(1, OnScreen(col, row), 0f);
    }

    static void Win(World world)
    {
        Tap(world, 1, 2);
        Tap(world, 8, 1);
        Tap(world, 7, 0);
    }

    static T Popup<T>() where T : Component
    {
        return Tiles.popupParent.GetComponentInChildren<T>();
    }

    [Fact]
    public void TapsOpenTilesRegionsAndAroundFlaggedNumbers()
    {
        using (World world = World.OpenMap("NewGrid/Cell1"))
        {
            Tap(world, 1, 2);
            Assert.Equal(23, Count(ETileState.Open));
            Assert.Equal(ETileState.Lock, At(8, 1).State);
            Engine.Run(0.5f);
            Assert.NotEqual("00:00:000", Label("timerLabel"));

            Flag(world, 7, 1);
            Flag(world, 8, 2);
            Assert.Equal("1", Label("mineCountLabel"));
            Tap(world, 7, 2);
            Assert.Equal(ETileState.Open, At(8, 1).State);
            Assert.Equal(ETileState.Lock, At(7, 0).State);
            Assert.Empty(Engine.Exceptions);
        }

        using (World world = World.OpenMap("NewGrid/Cell1"))
        {
            Tap(world, 6, 0);
            Assert.Equal(ETileState.Open, At(6, 0).State);
            Assert.False(At(6, 0).IsMine);
            Assert.Equal(TileManager.ETileMode.Normal, Mode);
            Assert.Equal(3, World.Field<Dictionary<Vector2, Tile>>(Tiles, "tileDict").Values.Count(t => t.IsMine));
        }
    }

    [Fact]
    public void RightClickLongPressAndFlagModeCycleTheMarks()
    {
        using (World world = World.OpenMap("NewGrid/Cell1"))
        {
            Tap(world, 1, 2);
            Flag(world, 8, 1);
            Assert.Equal(ETileState.Flag, At(8, 1).State);
            Assert.Equal("2", Label("mineCountLabel"));
            Flag(world, 8, 1);
            Assert.Equal(ETileState.Question, At(8, 1).State);
            Flag(world, 8, 1);
            Assert.Equal(ETileState.Lock, At(8, 1).State);
            Assert.Equal("3", Label("mineCountLabel"));

            world.Host.Press(0, OnScreen(7, 0), 0.2f);
            Assert.Equal(ETileState.Open, At(7, 0).State);
            world.Host.Press(0, OnScreen(8, 1), 0.5f);
            Assert.Equal(ETileState.Flag, At(8, 1).State);

            TweenScale pulse = World.Field<UISprite>(Tiles, "flagModeIconSprite").GetComponent<TweenScale>();
            world.Host.Click("TileManager", "OnFlagButtonClicked");
            Assert.True(pulse.enabled);
            Tap(world, 6, 0);
            Assert.Equal(ETileState.Flag, At(6, 0).State);
            world.Host.Click("TileManager", "OnFlagButtonClicked");
            Assert.False(pulse.enabled);
            Assert.Equal(Vector3.one, pulse.transform.localScale);
            Assert.Equal(TileManager.ETileMode.Normal, Mode);
            Assert.Empty(Engine.Exceptions);
        }
    }

    [Fact]
    public void ButtonsPinchAndDragZoomAndScrollWithinTheBoard()
    {
        using (World world = World.OpenMap("NewGrid/Cell1"))
        {
            float fitted = Camera.main.orthographicSize;
            Assert.Equal(1.5375f, fitted, 3);
            UIPanel minimap = World.Field<UIPanel>(Tiles, "minimapPanel");
            Assert.False(minimap.gameObject.activeSelf);

            world.Host.Click("TileManager", "OnMagnifyButtonClicked");
            Assert.Equal(fitted - 0.5f, Camera.main.orthographicSize, 3);
            Assert.True(minimap.gameObject.activeSelf);
            UISprite range = World.Field<UISprite>(Tiles, "minimapRangeSprite");
            Assert.Equal((int)(190 * (fitted - 0.5f) / fitted), range.width);
            world.Host.Click("TileManager", "OnReduceButtonClicked");
            world.Host.Click("TileManager", "OnReduceButtonClicked");
            Assert.Equal(fitted, Camera.main.orthographicSize, 3);

            world.Host.Pinch(60f);
            Assert.Equal(fitted - 0.6f, Camera.main.orthographicSize, 3);
            world.Host.Pinch(-100f);
            Assert.Equal(fitted, Camera.main.orthographicSize, 3);

            world.Host.Click("TileManager", "OnMagnifyButtonClicked");
            world.Host.Click("TileManager", "OnMagnifyButtonClicked");
            Transform board = Tiles.scrollviewPanel.transform;
            Vector3 before = board.localPosition;
            world.Host.Drag(new Vector3(360f, 640f, 0f), new Vector3(330f, 640f, 0f));
            Assert.True(board.localPosition.x < before.x);
            world.Host.Drag(new Vector3(360f, 640f, 0f), new Vector3(-2000f, 640f, 0f));
            Vector3 edge = board.localPosition;
            world.Host.Drag(new Vector3(360f, 640f, 0f), new Vector3(-2000f, 640f, 0f));
            Assert.Equal(edge, board.localPosition);
            Assert.Equal(0, Count(ETileState.Open));
            Assert.Empty(Engine.Exceptions);
        }

        using (World world = World.OpenMap("NewGrid/Cell4"))
        {
            Assert.Equal(2.15f, Camera.main.orthographicSize, 3);
            Tap(world, 0, 5);
            Engine.Run(1f);
            Assert.Equal(1f, Camera.main.orthographicSize, 3);
            Assert.Equal(0, Count(ETileState.Open));
            Assert.True(Tiles.scrollviewPanel.transform.localPosition.x > 0f);
        }
    }

    [Fact]
    public void AMineOffersAnUndoForStarsOrAnAdOrEndsTheGame()
    {
        using (World world = World.OpenMap("NewGrid/Cell1"))
        {
            Tap(world, 1, 2);
            Tap(world, 6, 0);
            Assert.Equal(TileManager.ETileMode.UndoChance, Mode);
            Assert.Equal(ETileState.GameOverMine, At(6, 0).State);
            Assert.True(Handheld.VibrateCount > 0);

            Tap(world, 1, 2);
            UndoCoinPopup undo = Popup<UndoCoinPopup>();
            GameObject menu = World.Get<WorldMapManager>().pixelMineUI;
            World.Get<UserDataManager>().Star = 0;
            world.Host.Click("UndoCoinPopup", "OnCoinButtonClicked");
            Assert.False(undo.gameObject.activeSelf);
            Assert.True(menu.activeSelf);
            world.Host.Click("ShopPage", "OnGetStarButtonClicked");
            Engine.Run(1f);
            Assert.True(undo.gameObject.activeSelf);
            world.Host.Click("AlertMessagePopup", "OnOkButtonClicked");
            world.Host.Click("UndoCoinPopup", "OnCoinButtonClicked");
            Assert.Null(Popup<UndoCoinPopup>());
            Assert.False(menu.activeSelf);
            Assert.Equal(0, World.Get<UserDataManager>().Star);
            Assert.Equal(ETileState.Lock, At(6, 0).State);
            Assert.Equal(23, Count(ETileState.Open));
            Assert.Equal(TileManager.ETileMode.Normal, Mode);

            Tap(world, 6, 0);
            Tap(world, 1, 2);
            world.Host.Click("UndoCoinPopup", "OnShowAdButtonClicked");
            Assert.Equal(TileManager.ETileMode.Normal, Mode);
            Assert.Equal(2, AdNetwork.ShownCount);
            Assert.Contains(FB.LoggedEvents, e => e.Name == "game_undo" && (string)e.Parameters["type"] == "ads");

            Tap(world, 6, 0);
            Tap(world, 1, 2);
            world.Host.Click("UndoCoinPopup", "OnCancelButtonClicked");
            Assert.Equal(TileManager.ETileMode.GameOver, Mode);
            Assert.Equal(ETileState.Mine, At(7, 1).State);
            Assert.Equal(ETileState.Mine, At(8, 2).State);
            Engine.Run(1f);
            Assert.Equal(1.5375f, Camera.main.orthographicSize, 3);
            Tap(world, 1, 2);
            Assert.NotNull(Popup<FailPopup>());
            Assert.Empty(Engine.Exceptions);
        }
    }

    [Fact]
    public void ClearingSavesABetterRecordRevealsTheColoursAndShowsTheSuccessPopup()
    {
        using (World world = World.OpenMap("NewGrid/Cell1"))
        {
            Win(world);
            Assert.Equal(TileManager.ETileMode.GameOver, Mode);
            ClearNationData record = World.Get<UserDataManager>().GetClearNationData("Cuba");
            Assert.Equal(1, record.grade);
            Assert.Equal(Color.green, record.paletteColor);
            Assert.Equal(2, World.Get<UserDataManager>().EventStage);

            Engine.Run(5f);
            CustomMeshTile mesh = World.Field<CustomMeshTile>(Tiles, "cMesh");
            Assert.Contains(new Color(0f, 42f / 255f, 143f / 255f), mesh.meshColorList);
            Assert.Single(Directory.GetFiles(world.DataPath, "*.png"));
            SuccessPopup popup = Popup<SuccessPopup>();
            Assert.Equal("Cuba", World.Field<UILabel>(popup, "nationNameLabel").text);
            Assert.Equal(Label("timerLabel"), World.Field<UILabel>(popup, "timeLabel").text);
            Assert.Equal("1", World.Field<UILabel>(popup, "gradeLabel").text);

            world.Host.Click("SuccessPopup", "OnWorldMapButtonClicked");
            Engine.Run(1f);
            Assert.Contains(World.Get<ThumbnailManager>().clearMapGrid.GetComponentsInChildren<Thumbnailcell>(true), c => c.gameObject.activeSelf && c.nationInfoData.Name == "Cuba");
            world.Host.Click("NewGrid/Cell1", "OnClickedCell");
            Engine.Run(2f);
            Win(world);
            Assert.Equal(record.time, World.Get<UserDataManager>().GetClearNationData("Cuba").time);
            Assert.Equal(2, World.Get<UserDataManager>().EventStage);
            Assert.Empty(Engine.Exceptions);
        }
    }

    [Fact]
    public void RestartOptionsAndTheWayBackToTheMenu()
    {
        using (World world = World.OpenMap("NewGrid/Cell1"))
        {
            Tap(world, 1, 2);
            world.Host.Click("TileManager", "OnRestartButtonClicked");
            Assert.Equal(0, Count(ETileState.Open));
            Assert.Equal("00:00:000", Label("timerLabel"));
            Tap(world, 1, 2);
            world.Host.Click("TileManager", "OnChallengeButtonClicked");
            Assert.Equal(0, Count(ETileState.Open));
            Assert.Equal(2, FB.LoggedEvents.Count(e => e.Name == "game_retry"));

            Tap(world, 1, 2);
            world.Host.Click("TileManager", "OnOptionButtonClicked");
            string paused = Label("timerLabel");
            Engine.Run(1f);
            Assert.Equal(paused, Label("timerLabel"));
            world.Host.Click("OptionPopup", "OnResumeButtonClicked");
            Engine.Run(0.5f);
            Assert.NotEqual(paused, Label("timerLabel"));

            world.Host.Click("TileManager", "OnOptionButtonClicked");
            world.Host.Click("OptionPopup", "OnWorldMapButtonClicked");
            Assert.False(World.Get<GameManager>().isGameMode);
            Assert.True(World.Get<WorldMapManager>().pixelMineUI.activeSelf);
            Assert.Equal(1f, Camera.main.orthographicSize);
            Assert.Contains(FB.LoggedEvents, e => e.Name == "game_abandon");

            Engine.Run(1f);
            world.Host.Click("NewGrid/Cell1", "OnClickedCell");
            Engine.Run(1f);
            Tap(world, 1, 2);
            Tap(world, 6, 0);
            world.Host.Click("TileManager", "OnRestartButtonClicked");
            Assert.NotNull(Popup<UndoCoinPopup>());
            world.Host.Click("UndoCoinPopup", "OnCancelButtonClicked");
            Tap(world, 1, 2);
            world.Host.Click("FailPopup", "OnWorldMapButtonClicked");
            Assert.Contains(FB.LoggedEvents, e => e.Name == "game_fail");
            Assert.False(World.Get<GameManager>().isGameMode);
            Assert.Empty(Engine.Exceptions);
        }
    }
}
