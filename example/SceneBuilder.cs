using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Does Unity's part in loading the scene "Game 1": makes its objects, fills each script's
/// serialized fields as the scene file would, and wakes the managers in the script execution
/// order the game assumes. The board hangs under the main camera; the UI hangs under a UI root
/// placed far to the side, so the UI camera's rays never reach the board's collider.
/// </summary>
public class SceneBuilder
{
    public const string SceneName = "Game 1";

    // Project Settings > Script Execution Order: the managers wake before the menu reads them.
    static readonly Type[] ExecutionOrder =
    {
        typeof(GameManager), typeof(UserDataManager), typeof(NotificationCenter), typeof(TileManager),
        typeof(WorldMapManager), typeof(GameSceneSound), typeof(EventTrackingManager), typeof(NetworkHandler),
        typeof(LoadingUIPannel), typeof(AdsBannerManager), typeof(NativeShareManager), typeof(ThumbnailManager),
    };

    // Fields that hold runtime state and that the scene leaves empty.
    static readonly HashSet<string> LeftEmpty = new HashSet<string> { "c_UndoPopup", "cMeshEvent" };

    const float UI_OFFSET_X = 10000f;
    const BindingFlags FIELD_FLAGS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    public static void Register()
    {
        Engine.SetExecutionOrder(ExecutionOrder);
        SceneManager.RegisterBuilder(SceneName, () => new SceneBuilder().Build());
    }

    UIAtlas atlas;
    float uiWidth;
    float uiHeight;
    readonly List<GameObject> templates = new List<GameObject>();

    void Build()
    {
        // The main camera sees the board; its root maps 1 UI unit as NGUI's root does.
        GameObject mainCameraObject = new GameObject("MainCamera");
        mainCameraObject.tag = "MainCamera";
        mainCameraObject.transform.position = new Vector3(0f, 0f, -10f);
        MakeCamera(mainCameraObject);
        CameraEffectController cameraEffect = mainCameraObject.AddComponent<CameraEffectController>();
        uiWidth = cameraEffect.width;
        uiHeight = cameraEffect.height;
        Vector3 uiScale = Vector3.one * (2f / uiHeight);
        atlas = MakeAtlas();
        GameObject boardRoot = Child(mainCameraObject, "BoardRoot");
        boardRoot.transform.localPosition = new Vector3(0f, 0f, 10f);
        boardRoot.transform.localScale = uiScale;
        UIPanel gameBgPanel = Add<UIPanel>(boardRoot, "GameBackground");
        UIPanel board = Add<UIPanel>(boardRoot, "Board");
        CustomMeshTile cMesh = Add<CustomMeshTile>(board.gameObject, "TileMesh");
        cMesh.gameObject.AddComponent<BoxCollider>();
        CustomMeshTile cMeshNumber = Add<CustomMeshTile>(board.gameObject, "NumberMesh");
        UIPanel effectPanel = Add<UIPanel>(board.gameObject, "EffectPanel");

        GameObject uiCameraObject = new GameObject("UICamera");
        uiCameraObject.transform.position = new Vector3(UI_OFFSET_X, 0f, -10f);
        Camera uiCamera = MakeCamera(uiCameraObject);
        GameObject uiRoot = new GameObject("UIRoot");
        uiRoot.transform.position = new Vector3(UI_OFFSET_X, 0f, 0f);
        uiRoot.transform.localScale = uiScale;

        GameObject gameUI = Child(uiRoot, "GameUI");
        gameUI.AddComponent<GameUIMamager>();
        GameObject worldMapUI = Child(uiRoot, "WorldMapUI");
        GameObject pixelMineUI = Child(uiRoot, "PixelMineUI");
        GameObject popupRoot = Child(uiRoot, "Popups");
        UIPanel uiEffectPanel = Add<UIPanel>(uiRoot, "UIEffectPanel");
        GameObject gameLogo = Add<UITexture>(uiRoot, "GameLogo").gameObject;
        gameLogo.SetActive(false);
        Add<LoadingUIPannel>(uiRoot, "LoadingUIPannel");

        GameObject managers = new GameObject("Managers");
        GameManager gameManager = Add<GameManager>(managers, "GameManager");
        Set(gameManager, "gameUI", gameUI);
        Set(gameManager, "worldMapUI", worldMapUI);
        Set(gameManager, "gameLogo", gameLogo);
        Add<UserDataManager>(managers, "UserDataManager");
        Add<NotificationCenter>(managers, "NotificationCenter");
        Add<EventTrackingManager>(managers, "EventTrackingManager");
        Add<NetworkHandler>(managers, "NetworkHandler");
        Add<AdsBannerManager>(managers, "AdsBannerManager");
        Add<NativeShareManager>(managers, "NativeShareManager");
        GameSceneSound sound = Add<GameSceneSound>(managers, "GameSceneSound");
        sound.clipList = new List<SFXClip>();
        foreach (EGameSceneSound key in Enum.GetValues(typeof(EGameSceneSound)))
        {
            sound.clipList.Add(new SFXClip { name = key.ToString(), clip = AudioClip.Create(key.ToString(), 22050, 1, 44100, false) });
        }

        BuildBoardUI(Add<TileManager>(managers, "TileManager"), gameUI, uiCamera, board, gameBgPanel, cMesh, cMeshNumber, effectPanel, uiEffectPanel, cameraEffect, popupRoot);
        BuildWorldMap(Add<WorldMapManager>(managers, "WorldMapManager"), worldMapUI, pixelMineUI, popupRoot);
        BuildMenu(Add<ThumbnailManager>(managers, "ThumbnailManager"), pixelMineUI, uiCamera);

        // The popups that no script opens: a button shows them.
        Popup<LanguageSettingPopup>(popupRoot, "LanguageSettingPopup").languageSettingObjectPrefab = Template<LanguageSettingObject>("LanguageSettingObject");
        Popup<ExitPopup>(popupRoot, "ExitPopup");
        Popup<EventNotiPopup>(popupRoot, "EventNotiPopup");
        foreach (Transform popup in popupRoot.transform)
        {
            popup.gameObject.SetActive(false);
        }

        FillSerializedFields(managers, uiRoot, mainCameraObject);
    }

    #region Parts

    void BuildBoardUI(TileManager tileManager, GameObject gameUI, Camera uiCamera, UIPanel board, UIPanel gameBgPanel, CustomMeshTile cMesh, CustomMeshTile cMeshNumber,
        UIPanel effectPanel, UIPanel uiEffectPanel, CameraEffectController cameraEffect, GameObject popupRoot)
    {
        tileManager.scrollviewPanel = board;
        tileManager.popupParent = popupRoot;
        Set(tileManager, "uiCamera", uiCamera);
        Set(tileManager, "cMesh", cMesh);
        Set(tileManager, "cMeshNumber", cMeshNumber);
        Set(tileManager, "gameBgPanel", gameBgPanel);
        Set(tileManager, "effectPanel", effectPanel);
        Set(tileManager, "uiEffectPanel", uiEffectPanel);
        Set(tileManager, "cameraEffectController", cameraEffect);

        Set(tileManager, "successPopupPrefabSample", Template<SuccessPopup>("SuccessPopup").gameObject);
        Set(tileManager, "failPopupPrefabSample", Template<FailPopup>("FailPopup").gameObject);
        Set(tileManager, "undoCoinPopupPrefabSample", Template<UndoCoinPopup>("UndoCoinPopup").gameObject);
        Set(tileManager, "noAdPopupPrefabSample", Template<NoAdPopup>("NoAdPopup").gameObject);
        Set(tileManager, "optionPopupPrefabSample", Template<OptionPopup>("OptionPopup").gameObject);
        Set(tileManager, "sharePopupPrefabSample", Template<InGameSharePopup>("InGameSharePopup").gameObject);
        Set(tileManager, "tourchEffectPrefabSample", Template<UISprite>("TouchEffect").gameObject);
        Set(tileManager, "flagEffectPrefabSample", Template<UISprite>("FlagEffect").gameObject);
        Set(tileManager, "undoPositionEffectPrefabSample", Template<UISprite>("UndoPositionEffect").gameObject);

        // The flash stays outside the game UI, which hides while the cleared map is captured.
        UISprite flash = Add<UISprite>(gameUI.transform.parent.gameObject, "WhiteFlash");
        flash.alpha = 0f;
        Set(tileManager, "whiteSprite", flash);

        GameObject hud = Child(gameUI, "HUD");
        GameObject flagButton = Child(hud, "FlagButton");
        Set(tileManager, "flagButtonObject", flagButton);
        Set(tileManager, "flagModeButtonSprite", Add<UISprite>(flagButton, "Background"));
        UISprite flagIcon = Add<UISprite>(flagButton, "Icon");
        TweenScale pulse = flagIcon.gameObject.AddComponent<TweenScale>();
        pulse.enabled = false;
        Set(tileManager, "flagModeIconSprite", flagIcon);

        UIPanel minimapPanel = Add<UIPanel>(hud, "Minimap");
        Set(tileManager, "minimapPanel", minimapPanel);
        Set(tileManager, "minimapBgSprite", Add<UISprite>(minimapPanel.gameObject, "Background"));
        Set(tileManager, "cMeshMinimap", Add<CustomMeshTile>(minimapPanel.gameObject, "MinimapMesh"));
        Set(tileManager, "minimapRangeSprite", Add<UISprite>(minimapPanel.gameObject, "Range"));

        // The rest of the HUD (labels, buttons, flash) is made by the field fill, under the HUD.
        fillParents[tileManager] = hud;
    }

    void BuildWorldMap(WorldMapManager worldMapManager, GameObject worldMapUI, GameObject pixelMineUI, GameObject popupRoot)
    {
        Add<UISprite>(worldMapUI, "Background").gameObject.AddComponent<FullWidthSprite>();
        MapWaterSufaceEffect water = Add<UITexture>(worldMapUI, "Water").gameObject.AddComponent<MapWaterSufaceEffect>();
        water.curve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
        GameObject continents = Child(worldMapUI, "Continents");
        foreach (string name in new[] { "Asia", "Europe", "Africa", "America" })
        {
            Set(Add<ContinentObject>(continents, name), "continentName", name);
        }

        worldMapManager.pixelMineUI = pixelMineUI;
        Set(worldMapManager, "worldMapObjectList", new List<GameObject> { water.gameObject, continents });
        Set(worldMapManager, "popupParent", popupRoot);
        GameObject buyEventPopup = Template<BuyEventPopup>("BuyEventPopup").gameObject;
        buyEventPopup.AddComponent<BuyMapAdButton>();
        Set(worldMapManager, "buyEventPopupPrefabSample", buyEventPopup);
        Set(worldMapManager, "alertMessagePopupPrefabSample", Template<AlertMessagePopup>("AlertMessagePopup").gameObject);
    }

    /// <summary>
    /// The menu: seven pages side by side on a strip (shop, daily, new, best, complete, like,
    /// option), each with its top bar and scroll view, and the tab buttons at the bottom.
    /// </summary>
    void BuildMenu(ThumbnailManager thumbnailManager, GameObject pixelMineUI, Camera uiCamera)
    {
        string[] pageNames = { "ShopPage", "DailyPage", "NewPage", "BestPage", "CompletePage", "LikePage", "OptionPage" };
        GameObject cellPrefab = Template<Thumbnailcell>("Thumbnailcell").gameObject;
        GameObject strip = Child(pixelMineUI, "PageStrip");
        List<GameObject> pages = new List<GameObject>();
        List<GameObject> topBars = new List<GameObject>();
        List<UISprite> topAreas = new List<UISprite>();
        List<GameObject> scrollViews = new List<GameObject>();
        List<UIReuseGrid> grids = new List<UIReuseGrid>();

        for (int i = 0; i < pageNames.Length; i++)
        {
            GameObject page = Child(strip, pageNames[i]);
            UISprite topBar = Add<UISprite>(page, "TopBar");
            topBar.height = 150;
            topBar.transform.localPosition = new Vector3(0f, uiHeight / 2f - 75f, 0f);
            GameObject scrollView = Add<UIPanel>(page, "ScrollView").gameObject;
            if (i == 0 || i == pageNames.Length - 1)
            {
                scrollView.AddComponent<UIScrollView>();
            }
            else
            {
                scrollView.AddComponent<UIReuseScrollView>();
                UIReuseGrid grid = Add<UIReuseGrid>(scrollView, pageNames[i].Replace("Page", "Grid"));
                grid.cellPrefab = cellPrefab;
                grid.transform.localPosition = new Vector3(0f, 300f, 0f);
                grids.Add(grid);
            }
            pages.Add(page);
            topBars.Add(topBar.gameObject);
            topAreas.Add(topBar);
            scrollViews.Add(scrollView);
        }

        thumbnailManager.uicamera = uiCamera;
        thumbnailManager.pixelMineUIPanel = strip;
        Set(thumbnailManager, "thumbnailcellPrefab", cellPrefab);
        Set(thumbnailManager, "scrollViews", scrollViews);
        Set(thumbnailManager, "pixelMinesUiObjs", pages);
        Set(thumbnailManager, "pixelMinesTopUiObjs", topBars);
        thumbnailManager.topArea = topAreas;
        thumbnailManager.dailyMapGrid = grids[0];
        thumbnailManager.totalMapGrid = grids[1];
        thumbnailManager.bestMapGrid = grids[2];
        thumbnailManager.clearMapGrid = grids[3];
        thumbnailManager.likeMapGrid = grids[4];
        thumbnailManager.shopItemGrid = BuildShop(scrollViews[0]);
        thumbnailManager.optionObject = Child(scrollViews[6], "Options");
        thumbnailManager.noListObj = Child(pages[2], "NoListMessage");
        thumbnailManager.noCompleteObj = Child(pages[4], "NoCompleteMessage");
        thumbnailManager.noLikeObj = Child(pages[5], "NoLikeMessage");
        thumbnailManager.daily_banner_mesh = Add<CustomMeshTile>(Add<TopBannerDailyMap>(pages[1], "TodayBanner").gameObject, "BannerMesh");
        thumbnailManager.daily_banner_List_mesh = Add<CustomMeshTile>(Add<TopBannerDailyMap>(pages[2], "TodayListBanner").gameObject, "BannerMesh");

        UISprite bottomArea = Add<UISprite>(pixelMineUI, "BottomArea");
        bottomArea.height = 265;
        thumbnailManager.bottomArea = bottomArea;
        thumbnailManager.bottomBack = Add<UISprite>(pixelMineUI, "BottomBack");
        GameObject bottomButtons = Child(pixelMineUI, "BottomButtons");
        thumbnailManager.bottomButtonObj = bottomButtons;
        Set(thumbnailManager, "totalButton", Tab(bottomButtons, "TotalButton", "NEW"));
        Set(thumbnailManager, "dailyButton", Tab(bottomButtons, "DailyButton", "DAILY"));
        Set(thumbnailManager, "clearButton", Tab(bottomButtons, "ClearButton", "COMPLETE"));
        Set(thumbnailManager, "optionButton", Tab(bottomButtons, "OptionButton", "OPTION"));
        Set(thumbnailManager, "shopButton", Tab(bottomButtons, "ShopButton", "SHOP"));
        Set(thumbnailManager, "newButton", Tab(topBars[2], "NewButton", "NEW"));
        Set(thumbnailManager, "bestButton", Tab(topBars[2], "BestButton", "BEST"));
        Set(thumbnailManager, "completeButton", Tab(topBars[4], "CompleteButton", "COMPLETE"));
        Set(thumbnailManager, "likeButton", Tab(topBars[4], "LikeButton", "LIKE"));
    }

    /// <summary>
    /// The shop page: a purchase button for each of the store's products, and the free-coin ad.
    /// </summary>
    GameObject BuildShop(GameObject scrollView)
    {
        ShopPage shop = Add<ShopPage>(scrollView, "ShopItems");
        Set(shop, "freeCoinCnt", 1);
        shop.iapPurchaseButtonList = new List<IapPurchaseButton>();
        List<IapData> products = CSVReader.Read<IapData>("CSV/IapData");
        for (int i = 0; i < products.Count; i++)
        {
            IapPurchaseButton button = Add<IapPurchaseButton>(shop.gameObject, "IapButton_" + products[i].Sku);
            button.sku = products[i].Sku;
            button.transform.localPosition = new Vector3(0f, 300f - i * 150f, 0f);
            button.gameObject.AddComponent<BoxCollider>().size = new Vector3(600f, 120f, 0f);
            shop.iapPurchaseButtonList.Add(button);
        }
        return shop.gameObject;
    }

    GameObject Tab(GameObject parent, string name, string text)
    {
        GameObject button = Child(parent, name);
        Add<UISprite>(button, "Icon");
        Add<UILabel>(button, "Label").text = text;
        return button;
    }

    /// <summary>
    /// A popup blocks the taps under it with a full-screen collider, as NGUI popups do.
    /// </summary>
    T Popup<T>(GameObject parent, string name) where T : Component
    {
        T popup = Add<T>(parent, name);
        popup.gameObject.AddComponent<BoxCollider>().size = new Vector3(uiWidth, uiHeight, 0f);
        return popup;
    }

    T Template<T>(string name) where T : Component
    {
        GameObject template = NewTemplate(name);
        T component = template.AddComponent<T>();
        if (name.EndsWith("Popup"))
        {
            template.AddComponent<BoxCollider>().size = new Vector3(uiWidth, uiHeight, 0f);
        }
        return component;
    }

    GameObject NewTemplate(string name)
    {
        GameObject template = Engine.NewPrefab(name);
        templates.Add(template);
        return template;
    }

    UIAtlas MakeAtlas()
    {
        UIAtlas tileAtlas = Template<UIAtlas>("TileAtlas");
        tileAtlas.texture = Resources.Load<Texture2D>("Atlas/TileAtlas");
        string[] lines = Resources.Load<TextAsset>("Atlas/TileAtlasSprites").text.Split('\n');
        for (int i = 1; i < lines.Length; i++)
        {
            string[] cells = lines[i].Trim().Split(',');
            if (cells.Length < 5)
                continue;
            tileAtlas.spriteList.Add(new UISpriteData { name = cells[0], x = int.Parse(cells[1]), y = int.Parse(cells[2]), width = int.Parse(cells[3]), height = int.Parse(cells[4]) });
        }
        return tileAtlas;
    }

    static Camera MakeCamera(GameObject go)
    {
        Camera camera = go.AddComponent<Camera>();
        camera.orthographic = true;
        camera.orthographicSize = 1f;
        return camera;
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    static T Add<T>(GameObject parent, string name) where T : Component
    {
        return Child(parent, name).AddComponent<T>();
    }

    static void Set(object target, string fieldName, object value)
    {
        FieldOf(target, fieldName).SetValue(target, value);
    }

    /// <summary>
    /// A field of the target's class or one of its bases, any access, as the inspector shows it.
    /// </summary>
    public static FieldInfo FieldOf(object target, string fieldName)
    {
        for (Type type = target.GetType(); type != null; type = type.BaseType)
        {
            FieldInfo field = type.GetField(fieldName, FIELD_FLAGS);
            if (field != null)
                return field;
        }
        throw new MissingFieldException(target.GetType().Name, fieldName);
    }

    #endregion

    #region Serialized fields

    // Where the field fill puts the objects it makes for a script; by default under the script's own object.
    readonly Dictionary<Component, GameObject> fillParents = new Dictionary<Component, GameObject>();

    /// <summary>
    /// What Unity's serializer gives a field the scene left unset: a GameObject or component field
    /// gets a child object holding it (a prefab field a template), the atlas field the placeholder
    /// atlas, a list an empty list, a string an empty string, a serializable class a new instance.
    /// </summary>
    void FillSerializedFields(params GameObject[] roots)
    {
        Queue<MonoBehaviour> scripts = new Queue<MonoBehaviour>();
        List<GameObject> all = new List<GameObject>(roots);
        all.AddRange(templates);
        foreach (GameObject root in all)
        {
            foreach (MonoBehaviour script in root.GetComponentsInChildren<MonoBehaviour>(true))
            {
                scripts.Enqueue(script);
            }
        }

        Assembly gameAssembly = typeof(GameManager).Assembly;
        while (scripts.Count > 0)
        {
            MonoBehaviour script = scripts.Dequeue();
            if (script.GetType().Assembly != gameAssembly)
                continue;

            GameObject parent;
            if (!fillParents.TryGetValue(script, out parent))
                parent = script.gameObject;

            for (Type type = script.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(FIELD_FLAGS))
                {
                    if (!IsSerialized(field) || field.GetValue(script) != null || LeftEmpty.Contains(field.Name))
                        continue;

                    object value = MakeFieldValue(field, parent);
                    field.SetValue(script, value);
                    MonoBehaviour made = value as MonoBehaviour;
                    if (made != null)
                        scripts.Enqueue(made);
                }
            }
        }
    }

    static bool IsSerialized(FieldInfo field)
    {
        if (field.IsStatic || field.IsInitOnly || field.IsLiteral || field.IsDefined(typeof(NonSerializedAttribute), false))
            return false;
        return field.IsPublic || field.IsDefined(typeof(SerializeField), false);
    }

    object MakeFieldValue(FieldInfo field, GameObject parent)
    {
        Type type = field.FieldType;
        bool isPrefab = field.Name.EndsWith("Prefab") || field.Name.EndsWith("PrefabSample");

        if (type == typeof(UIAtlas))
            return atlas;
        if (type == typeof(GameObject))
            return isPrefab ? NewTemplate(field.Name) : Child(parent, field.Name);
        if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
            return (isPrefab ? NewTemplate(field.Name) : Child(parent, field.Name)).AddComponent(type);
        if (type == typeof(string))
            return string.Empty;
        if (type == typeof(AnimationCurve))
            return new AnimationCurve();
        if (type.IsArray)
            return Array.CreateInstance(type.GetElementType(), 0);
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            return Activator.CreateInstance(type);
        // Unity serializes no dictionaries or other generic collections.
        if (type.IsClass && !type.IsGenericType && type.IsDefined(typeof(SerializableAttribute), false) && type.GetConstructor(Type.EmptyTypes) != null)
            return Activator.CreateInstance(type);
        return null;
    }

    #endregion
}
