/*
 * Drives the map-select screen: it fills five reusable thumbnail grids (all, best, cleared, liked,
 * daily) from GameManager's eventNationInfoDataList and switches the visible page when a category
 * button is pressed. Awake scales the grids to the screen height, builds every grid, sizes the
 * scroll views and caches the panel's TransformBehaviour, which Start then needs when it lays out
 * the pages and opens the total category. Each category handler toggles grids, banners and
 * empty-list objects, slides pixelMineUIPanel to a page index with MovePixelMineUI, logs the
 * category and recolors the buttons. The Refresh methods clear and rebuild grids or re-render
 * their cells after clear or like state changes.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ThumbnailManager : SceneSingleton<ThumbnailManager>
{

	[SerializeField]
	GameObject thumbnailcellPrefab;
	[SerializeField]
	List<GameObject> scrollViews = new List<GameObject>();

	public Camera uicamera;
	public GameObject pixelMineUIPanel;

	[SerializeField]
	List<GameObject> pixelMinesUiObjs = new List<GameObject>();
	[SerializeField]
	List<GameObject> pixelMinesTopUiObjs = new List<GameObject>();

	public UIReuseGrid totalMapGrid;
	public UIReuseGrid clearMapGrid;
	public UIReuseGrid likeMapGrid;
	public UIReuseGrid dailyMapGrid;
	public UIReuseGrid bestMapGrid;

	public GameObject optionObject;
	public GameObject shopItemGrid;
	public GameObject noListObj;
	public GameObject noCompleteObj;
	public GameObject noLikeObj;

	/// <summary>
	/// Set by CreateDailytumbNailObject to the first daily map it keeps; while it is null, the
	/// today-map buttons open the daily tab instead of starting a game.
	/// </summary>
	private NationInfoData todayInfoData;

	[SerializeField]
	GameObject totalButton;
	[SerializeField]
	GameObject newButton;
	[SerializeField]
	GameObject bestButton;
	[SerializeField]
	GameObject clearButton;
	[SerializeField]
	GameObject dailyButton;
	[SerializeField]
	GameObject completeButton;
	[SerializeField]
	GameObject likeButton;
	[SerializeField]
	GameObject optionButton;
	[SerializeField]
	GameObject shopButton;

	public UISprite bottomArea;
	public UISprite bottomBack;
	public GameObject bottomButtonObj;

    /// <summary>
    /// Top bar height per scroll view slot; its height is subtracted from the panel window height
    /// when a scroll view is sized.
    /// </summary>
    public List<UISprite> topArea = new List<UISprite>();

	public CustomMeshTile daily_banner_mesh;
	public CustomMeshTile daily_banner_List_mesh;

	/// <summary>
	/// Cached in Awake and used by every MovePixelMineUI call, including the one Start makes
	/// through OnTotalCategoryButtonClicked, so Awake must run first.
	/// </summary>
	TransformBehaviour pm_UI_tb;

    /// <summary>
    /// Scales layout to the screen, builds all grids, sizes the scroll views and resets them; Unity
    /// runs this before Start, which relies on the grids and on pm_UI_tb.
    /// </summary>
    void Awake()
    {        
        // Layout is authored for a 1280-pixel-tall screen; on a 1920-pixel screen the ratio is
        // 1.5, so a grid at y = -100 moves to y = -150 while x is kept and z is set to 0.
        float heightRatio = Camera.main.pixelHeight/1280f;        

        this.totalMapGrid.gameObject.transform.localPosition = new Vector3(totalMapGrid.gameObject.transform.localPosition.x, totalMapGrid.gameObject.transform.localPosition.y * heightRatio, 0);
        this.clearMapGrid.gameObject.transform.localPosition = new Vector3(clearMapGrid.gameObject.transform.localPosition.x, clearMapGrid.gameObject.transform.localPosition.y * heightRatio, 0);
        this.likeMapGrid.gameObject.transform.localPosition = new Vector3(likeMapGrid.gameObject.transform.localPosition.x, likeMapGrid.gameObject.transform.localPosition.y * heightRatio, 0);
        this.dailyMapGrid.gameObject.transform.localPosition = new Vector3(dailyMapGrid.gameObject.transform.localPosition.x, dailyMapGrid.gameObject.transform.localPosition.y * heightRatio, 0);
        this.bestMapGrid.gameObject.transform.localPosition = new Vector3(bestMapGrid.gameObject.transform.localPosition.x, bestMapGrid.gameObject.transform.localPosition.y * heightRatio, 0);

        this.optionObject.gameObject.transform.localPosition = new Vector3(optionObject.gameObject.transform.localPosition.x, optionObject.gameObject.transform.localPosition.y * heightRatio, 0);
        this.shopItemGrid.gameObject.transform.localPosition = new Vector3(shopItemGrid.gameObject.transform.localPosition.x, shopItemGrid.gameObject.transform.localPosition.y * heightRatio, 0);

        // The grids are filled before the scroll views are sized and reset, so ResetPosition below
        // works on populated content.
        CreateThumbNailObject();
        CreateClearThumbNailObject();
        CreateLikeThumbNailObject();
        CreateDailytumbNailObject();
        this.SetScrollviewSizeNoReuse();
        // Starts the panel at x = 0, which after Start's layout is the position of pages 2 and 3
        // (total and best), the page Start opens.
        this.pixelMineUIPanel.transform.localPosition = Vector3.zero;

		// Cached here for MovePixelMineUI, which animates the panel through this behaviour.
		pm_UI_tb = TransformBehaviour.GetTransformBehaviour(pixelMineUIPanel);

        // An entry may carry the reusable scroll view, the plain one, or both; each present
        // component is reset.
        for(int i=0; i<this.scrollViews.Count; i++)
        {
            if(this.scrollViews[i].GetComponent<UIReuseScrollView>() != null)
            {
                this.scrollViews[i].GetComponent<UIReuseScrollView>().ResetPosition();
            }
            if(this.scrollViews[i].GetComponent<UIScrollView>() != null)
            {
                this.scrollViews[i].GetComponent<UIScrollView>().ResetPosition();
            }
        }

    }

    // Use this for initialization
    void Start()
	{
		// Counts the pages passed that share a slot with the one before, so the next pages' x
		// positions are not shifted further.
		int count = 0;
        for(int i=0; i< pixelMinesUiObjs.Count; i++)
        {
            // Pages 3 and 5 share a slot with pages 2 and 4: at i = 3 count becomes 1 and x = (-2
            // + 3 - 1) * 800 = 0, the same as page 2; at i = 5 count is 2 and x = 800, the same as
            // page 4.
            if (i == 3 || i == 5)
            {
                count++;
            }
            // With seven pages the x positions are -1600, -800, 0, 0, 800, 800, 1600, so the page
            // at index 2 sits at the panel's origin.
            pixelMinesUiObjs[i].gameObject.transform.localPosition = new Vector3((-2+i-count) * 800f, 0, 0);
				
            // Top bars are centered horizontally and keep their authored y.
            if(pixelMinesTopUiObjs[i] != null)
            {
                pixelMinesTopUiObjs[i].transform.localPosition = new Vector3(0, pixelMinesTopUiObjs[i].transform.localPosition.y, 0);
            }

        }

        // The total, best and daily grids and the option page start active; the like grid and its
        // empty marker start hidden until the like tab is opened.
        this.totalMapGrid.gameObject.SetActive(true);
        this.bestMapGrid.gameObject.SetActive(true);
        this.dailyMapGrid.gameObject.SetActive(true);
        this.optionObject.SetActive(true);

        this.likeMapGrid.gameObject.SetActive(false);
        this.noLikeObj.gameObject.SetActive(false);

        // Opens the total category by default, which also moves the panel to page 2, and then
        // shows or loads the bottom ad banner.
        OnTotalCategoryButtonClicked();
        BottomBannerShow();
    }

    /// <summary>
    /// Shows the ad banner when AdsBannerManager reports it ready, otherwise asks it to load.
    /// </summary>
    public void BottomBannerShow()
    {
        if(SceneSingleton<AdsBannerManager>.Instance.IsReady())
        {
            SceneSingleton<AdsBannerManager>.Instance.Show();
        }
        else
        {
            SceneSingleton<AdsBannerManager>.Instance.Load();
        }
    }

    /// <summary>
    /// Removes every scheduled local notification, then schedules six, each with its own message
    /// key, at 10-minute steps from now up to 60 minutes.
    /// </summary>
    private void SendLocalNotification()
	{
		LocalNotification.RemoveAllPushNotification();
		
		Dictionary<string,long> getDownloadedDict = Utility.loadDictionary<string,long>(LocalNotification.LOCAL_NOTIFICATION_FILE_NAME);
		
		DateTime notiDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 18, 0, 0);
        Debug.Log(notiDate);
		DateTime firstDate 	= notiDate.AddDays(1);
		DateTime secondDate = notiDate.AddDays(2);
		DateTime thirdDate 	= notiDate.AddDays(3);
		DateTime fourDate 	= notiDate.AddDays(5);
		DateTime fifthDate 	= notiDate.AddDays(7);
		DateTime sixthDate 	= notiDate.AddDays(14);
		
		firstDate = DateTime.Now.AddMinutes(10);
		secondDate = DateTime.Now.AddMinutes(20);
		thirdDate = DateTime.Now.AddMinutes(30);
		fourDate = DateTime.Now.AddMinutes(40);
		fifthDate = DateTime.Now.AddMinutes(50);
		sixthDate = DateTime.Now.AddMinutes(60);

		LocalNotification.AddPushNotification(firstDate, "colorminesweeper", "first_local_notification");
		LocalNotification.AddPushNotification(secondDate, "colorminesweeper", "second_local_notification");
		LocalNotification.AddPushNotification(thirdDate, "colorminesweeper", "third_local_notification");
		LocalNotification.AddPushNotification(fourDate, "colorminesweeper", "fourth_local_notification");
		LocalNotification.AddPushNotification(fifthDate, "colorminesweeper", "fifth_local_notification");
		LocalNotification.AddPushNotification(sixthDate, "colorminesweeper", "sixth_local_notification");
	}

	//UIReuseStableGrid 위에 있는 UIScrollview에서 UIPanel Size 변경 -> UIScrollview에도 변경시켜줌
	public void SetScrollviewSize(UIReuseScrollView p_scrollview)
	{
		// Sizes a reusable scroll view's panel to the space between its top bar and the bottom
		// area; on iPhone X devices the bottom area is first made taller (315) and the bottom
		// buttons are raised to y = 265.
		if(Utility.IsIPhoneXDevice())
		{
			bottomArea.SetRect(0, 0, 1280, 315);
			bottomBack.SetRect(-640, 0, 1280, 350);

			bottomButtonObj.transform.localPosition = new Vector3(0, 265, 0);
		}

        // A scroll view not found in scrollViews falls back to slot 1 for its top bar height.
        int index = 1;
        if(scrollViews.Contains(p_scrollview.gameObject))
        {
            index = scrollViews.IndexOf(p_scrollview.gameObject);
        }

        float wHeight = 0.0f;

		// Example: a window 1280 tall, a top bar 120 tall and a bottom area 315 tall leave a panel
		// height of 1280 - (120 + 315) = 845.
		wHeight = p_scrollview.GetComponent<UIPanel>().GetWindowSize().y - (topArea[index].height + bottomArea.height);
		// Shifts the view up by half of any bottom area height above 265: 0 for a 265-tall area,
		// (315 - 265) / 2 = 25 for the iPhone X area.
		p_scrollview.transform.localPosition = new Vector3(0, (bottomArea.height - 265)/2, 0);
        p_scrollview.GetComponent<UIPanel>().SetRect(0, 0, 800, wHeight);

        if(p_scrollview != null)
        {
            p_scrollview.ResetPosition();
        }
    }

	/// <summary>
	/// Applies the same window-minus-bars height to the non-reusable scroll views at slots 0 and 6,
	/// each with its own top bar height; the width of 800 matches the page spacing.
	/// </summary>
	public void SetScrollviewSizeNoReuse()
	{
		float wHeight = 0.0f;
		// Uses bottomArea's current height, so iPhone X sizing only applies here if
		// SetScrollviewSize ran earlier.
		wHeight = scrollViews[0].GetComponent<UIPanel>().GetWindowSize().y - (topArea[0].height + bottomArea.height);
		scrollViews[0].GetComponent<UIPanel>().SetRect(0, 0, 800, wHeight);
		if(scrollViews[0].GetComponent<UIScrollView>() != null)
		{
			scrollViews[0].GetComponent<UIScrollView>().ResetPosition();
		}

		// Slot 6 goes through the same steps as slot 0.
		wHeight = scrollViews[6].GetComponent<UIPanel>().GetWindowSize().y - (topArea[6].height + bottomArea.height);
		scrollViews[6].GetComponent<UIPanel>().SetRect(0, 0, 800, wHeight);
		if(scrollViews[6].GetComponent<UIScrollView>() != null)
		{
			scrollViews[6].GetComponent<UIScrollView>().ResetPosition();
		}
	}

	//첫 썸네일 만들기
	public void CreateThumbNailObject()
	{
		// Fills the total grid with every ONLY-type map and the best grid with those flagged Best;
		// it also shows the ad banner. Cell Index is each cell's 0-based position within its own
		// grid, and cells are added without a per-item update, with one UpdateAllCellData per grid
		// after the loop.
		SceneSingleton<AdsBannerManager>.Instance.Show();

        List<NationInfoData> eventNationInfoDataList = SceneSingleton<GameManager>.Instance.eventNationInfoDataList;
        
        int createdIndex = 0;
        int bestCreateIndex = 0;
        for (int i = 0; i < eventNationInfoDataList.Count; i++)
        {
            // With the hide-completed option on, maps the user has cleared are skipped in both
            // grids.
            if (OptionManager.Instance.NotShowComplete)
            {
                if (SceneSingleton<UserDataManager>.Instance.GetClearNationData(eventNationInfoDataList[i]) != null)
                {
                    continue;
                }
            }
            // Only maps of type EMap_Type.ONLY enter these grids; the best grid is a subset of
            // them.
            if (eventNationInfoDataList[i].MapType == (int)EMap_Type.ONLY)
            {
                ItemThumbCellData data = new ItemThumbCellData();
                data.Index = createdIndex;
                data.nationInfoData = eventNationInfoDataList[i];
                data.category = "new";
                totalMapGrid.AddItem(data, false);
                createdIndex++;

                //best
                if (eventNationInfoDataList[i].Best)
                {
                    // Best cells keep their own counter, so a map can be cell 5 in the total grid
                    // and cell 1 in the best grid.
                    ItemThumbCellData bestdata = new ItemThumbCellData();
                    bestdata.Index = bestCreateIndex;
                    bestdata.nationInfoData = eventNationInfoDataList[i];
                    bestdata.category = "best";
                    bestMapGrid.AddItem(bestdata, false);
                    bestCreateIndex++;
                }
            }
        }
        totalMapGrid.UpdateAllCellData();
        bestMapGrid.UpdateAllCellData();

        // An empty grid is deactivated; it is not reactivated here, and the category handlers do
        // that when their tab is opened.
        if (createdIndex == 0)
        {
            totalMapGrid.gameObject.SetActive(false);
        }

        if (bestCreateIndex == 0)
        {
            bestMapGrid.gameObject.SetActive(false);
        }


    }

	//이미 깬 썸네일 만들기
	public void CreateClearThumbNailObject()
	{
	    // Lists ONLY-type maps that have clear data, looked up by map name, in the cleared grid.
	    List<NationInfoData> eventNationInfoDataList = SceneSingleton<GameManager>.Instance.eventNationInfoDataList;
        
        int createdIndex = 0;

        for (int i = 0; i < eventNationInfoDataList.Count; i++)
        {
            // Both conditions must hold: a cleared map of another type is not listed.
            if (SceneSingleton<UserDataManager>.Instance.GetClearNationData(eventNationInfoDataList[i].Name) != null && eventNationInfoDataList[i].MapType == (int)EMap_Type.ONLY)
            {
                ItemThumbCellData data = new ItemThumbCellData();
                data.Index = createdIndex;
                data.nationInfoData = eventNationInfoDataList[i];
                data.category = "complete";
                clearMapGrid.AddItem(data, false);

                createdIndex++;
            }
           
        }

        // When nothing is cleared, the grid is hidden and the no-complete marker shown; when
        // entries exist, neither object is touched here.
        if(createdIndex == 0)
        {
            clearMapGrid.gameObject.SetActive(false);
            noCompleteObj.gameObject.SetActive(true);
        }

        // Cell data is pushed to the grid even when it was just deactivated.
        clearMapGrid.UpdateAllCellData();
    }

	//좋아요 된 썸네일 만들기
	public void CreateLikeThumbNailObject()
	{
        // Lists every map the user has liked, of any map type, checked by the map's Index rather
        // than its name; the like grid is not hidden here when the list is empty.
        List<NationInfoData> eventNationInfoDataList = SceneSingleton<GameManager>.Instance.eventNationInfoDataList;
        
        int createdIndex = 0;

        for (int i = 0; i < eventNationInfoDataList.Count; i++)
        {
            if (SceneSingleton<UserDataManager>.Instance.IsLikeIndex(eventNationInfoDataList[i].Index))
            {
                ItemThumbCellData data = new ItemThumbCellData();
                data.Index = createdIndex;
                data.nationInfoData = eventNationInfoDataList[i];
                data.category = "like";
                likeMapGrid.AddItem(data, false);

                createdIndex++;
            }
        }
        likeMapGrid.UpdateAllCellData();
    }

	//데일리 썸네일 만들기
	public void CreateDailytumbNailObject()
	{
        List<NationInfoData> eventNationInfoDataList = SceneSingleton<GameManager>.Instance.eventNationInfoDataList;
        
        int createdIndex = 0;
        // Packs the current day as year * 10000 + month * 100 + day; because month and day stay
        // below 100, comparing these integers orders days correctly.
        int today = DateTime.Now.Year * 10000 + DateTime.Now.Month * 100 + DateTime.Now.Day;
        
        // Walks the list from the end, so the daily grid lists maps in reverse list order and the
        // first kept entry is the last qualifying one in the list.
        for (int i = eventNationInfoDataList.Count - 1; i >= 0; i--)
        {
            if (eventNationInfoDataList[i].MapType == 2)
            {
                // Daily maps dated after today are skipped; maps dated today or earlier are kept.
                if(today < eventNationInfoDataList[i].Year * 10000 + eventNationInfoDataList[i].Month * 100 + eventNationInfoDataList[i].Day)
                {
                    continue;
                }
                ItemThumbCellData data = new ItemThumbCellData();
                data.Index = createdIndex;
                data.nationInfoData = eventNationInfoDataList[i];
                data.category = "daily";
				dailyMapGrid.AddItem(data, false);

                // Only the first kept map becomes today's map and is drawn into both daily banner
                // meshes; if no map qualifies, todayInfoData keeps whatever value it had before.
                if(createdIndex == 0)
                {
                    todayInfoData = data.nationInfoData;
                    SceneSingleton<TileManager>.Instance.CreateMeshTileExternal(daily_banner_mesh, todayInfoData, -1, false);
					SceneSingleton<TileManager>.Instance.CreateMeshTileExternal(daily_banner_List_mesh, todayInfoData, -1, false);
                }
                    createdIndex++;

            }
        }
        dailyMapGrid.UpdateAllCellData();
    }

    /// <summary>
    /// Rebuilds all five grids from current data; each grid is cleared first because AddItem
    /// appends to its existing contents.
    /// </summary>
    public void RefreshThumbNailCells()
    {
		// The total and best grids are cleared together since CreateThumbNailObject refills both
		// in one pass.
		totalMapGrid.ClearItem(true);
		bestMapGrid.ClearItem(true);
        CreateThumbNailObject();
		clearMapGrid.ClearItem(true);
        CreateClearThumbNailObject();
		dailyMapGrid.ClearItem(true);
        CreateDailytumbNailObject();
		likeMapGrid.ClearItem(true);
        CreateLikeThumbNailObject();
    }

    /// <summary>
    /// Re-renders existing cells in the other four grids without rebuilding them, then rebuilds the
    /// like grid because which maps it holds depends on the current likes.
    /// </summary>
    public void RefrshLikeThumbnailCell()
    {
        totalMapGrid.UpdateAllCellData();
        bestMapGrid.UpdateAllCellData();
        clearMapGrid.UpdateAllCellData();
        dailyMapGrid.UpdateAllCellData();
        likeMapGrid.ClearItem(true);
        CreateLikeThumbNailObject();
		// Hides the like grid when UserDataManager reports no liked maps.
		if(SceneSingleton<UserDataManager>.Instance.likeMapCount <= 0)
        {
            likeMapGrid.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Same as the overload above, but re-renders only the cell at the given index in each of the
    /// other four grids, and also shows the no-like marker when nothing is liked.
    /// </summary>
    public void RefrshLikeThumbnailCell(int index)
    {
        // The same index goes to each grid, while each grid numbers its cells from 0 in its own
        // creation order.
        totalMapGrid.UpdateCellData(index);
        bestMapGrid.UpdateCellData(index);
        clearMapGrid.UpdateCellData(index);
        dailyMapGrid.UpdateCellData(index);
        likeMapGrid.ClearItem(true);
        CreateLikeThumbNailObject();
		if(SceneSingleton<UserDataManager>.Instance.likeMapCount <= 0)
        {
            noLikeObj.SetActive(true);
            likeMapGrid.gameObject.SetActive(false);
        }
    }

	//전체 카테고리 버튼 클릭
	public void OnAllListButtonClicked()
	{
		// Shows the total list: the list-style daily banner is shown, the best grid hidden, and
		// the no-list marker shown in place of the grid when completed maps are hidden and none
		// remain.
		totalMapGrid.UpdateAllCellData();
		daily_banner_List_mesh.gameObject.SetActive(true);
		daily_banner_mesh.gameObject.SetActive(false);		
		noListObj.gameObject.SetActive(false);

		totalMapGrid.gameObject.SetActive(true);
		// The empty check uses GameManager's remaining list, not the grid's cell count.
		if(OptionManager.Instance.NotShowComplete && SceneSingleton<GameManager>.Instance.GetRemainListInfodataList().Count == 0)
		{
			noListObj.gameObject.SetActive(true);
			totalMapGrid.gameObject.SetActive(false);				
		}
		bestMapGrid.gameObject.SetActive(false);

		// Page 2 is the shared slot of the total and best pages.
		MovePixelMineUI(2);
		SceneSingleton<EventTrackingManager>.Instance.Event_UI_View_Category("new");

		// Active button parts use (242, 86, 60) and inactive ones (58, 50, 50); totalButton stays
		// highlighted for both total and best, with newButton and bestButton marking which of the
		// two is shown.
		totalButton.GetComponentInChildren<UISprite>().color = new Color32(242, 86, 60, 255);
		totalButton.GetComponentInChildren<UILabel>().color = new Color32(242, 86, 60, 255);			
		newButton.GetComponentInChildren<UILabel>().color = new Color32(242, 86, 60, 255);
		bestButton.GetComponentInChildren<UILabel>().color = new Color32(58, 50, 50, 255);
		clearButton.GetComponentInChildren<UISprite>().color = new Color32(58, 50, 50, 255);
		clearButton.GetComponentInChildren<UILabel>().color = new Color32(58, 50, 50, 255);
		completeButton.GetComponentInChildren<UILabel>().color = new Color32(58, 50, 50, 255);
		likeButton.GetComponentInChildren<UILabel>().color = new Color32(58, 50, 50, 255);
		dailyButton.GetComponentInChildren<UISprite>().color = new Color32(58, 50, 50, 255);
		dailyButton.GetComponentInChildren<UILabel>().color = new Color32(58, 50, 50, 255);
		optionButton.GetComponentInChildren<UISprite>().color = new Color32(58, 50, 50, 255);
		optionButton.GetComponentInChildren<UILabel>().color = new Color32(58, 50, 50, 255);
		shopButton.GetComponentInChildren<UISprite>().color = new Color32(58, 50, 50, 255);
		shopButton.GetComponentInChildren<UILabel>().color = new Color32(58, 50, 50, 255);
	}

	/// <summary>
	/// Opens the total list; Start calls this to pick the opening tab. Like OnAllListButtonClicked
	/// it shows the total grid, hides the best grid, applies the same empty check against the
	/// remaining list and moves to page 2.
	/// </summary>
	public void OnTotalCategoryButtonClicked()
	{
        daily_banner_List_mesh.gameObject.SetActive(true);
        daily_banner_mesh.gameObject.SetActive(false);        
        totalMapGrid.UpdateAllCellData();
		totalMapGrid.gameObject.SetActive(true); 
		noListObj.gameObject.SetActive(false);
		// The no-list marker replaces the grid only when completed maps are hidden and GameManager
		// reports no remaining maps.
		if(OptionManager.Instance.NotShowComplete && SceneSingleton<GameManager>.Instance.GetRemainListInfodataList().Count == 0)
        {
            noListObj.gameObject.SetActive(true);
            totalMapGrid.gameObject.SetActive(false);				
		}
        bestMapGrid.gameObject.SetActive(false);
        MovePixelMineUI(2);
		SceneSingleton<EventTrackingManager>.Instance.Event_UI_View_Category("new");

			// The total group is highlighted with the new sub-label; every other button is dimmed.
			totalButton.GetComponentInChildren<UISprite>().color = new Color32(242, 86, 60, 255);
			totalButton.GetComponentInChildren<UILabel>().color = new Color32(242, 86, 60, 255);			
			newButton.GetComponentInChildren<UILabel>().color = new Color32(242, 86, 60, 255);
			bestButton.GetComponentInChildren<UILabel>().color = new Color32(58, 50, 50, 255);
            clearButton.GetComponentInChildren<UISprite>().color = new Color32(58, 50, 50, 255);
            clearButton.GetComponentInChildren<UILabel>().color = new Color32(58, 50, 50, 255);
            completeButton.GetComponentInChildren<UILabel>().color = new Color32(58, 50, 50, 255);
            likeButton.GetComponentInChildren<UILabel>().color = new Color32(58, 50, 50, 255);
			dailyButton.GetComponentInChildren<UISprite>().color = new Color32(58, 50, 50, 255);
			dailyButton.GetComponentInChildren<UILabel>().color = new Color32(58, 50, 50, 255);
			optionButton.GetComponentInChildren<UISprite>().color = new Color32(58, 50, 50, 255);
			optionButton.GetComponentInChildren<UILabel>().color = new Color32(58, 50, 50, 255);			
			shopButton.GetComponentInChildren<UISprite>().color = new Color32(58, 50, 50, 255);
			shopButton.GetComponentInChildren<UILabel>().color = new Color32(58, 50, 50, 255);
    }

	/// <summary>
	/// Opens the best list in the total group: the total grid is hidden and the best grid shown, or
	/// the no-list marker if completed maps are hidden and no best maps remain.
	/// </summary>
	public void OnBestCategoryButtonClicked()
	{
        daily_banner_List_mesh.gameObject.SetActive(true);
        daily_banner_mesh.gameObject.SetActive(false);

		totalMapGrid.gameObject.SetActive(false);
		bestMapGrid.UpdateAllCellData();
		bestMapGrid.gameObject.SetActive(true);	
		noListObj.gameObject.SetActive(false);	
		// Uses GameManager's remaining best list for the empty check.
		if(OptionManager.Instance.NotShowComplete && SceneSingleton<GameManager>.Instance.GetRemainBestInfodataList().Count == 0)
		{
			noListObj.gameObject.SetActive(true);
			bestMapGrid.gameObject.SetActive(false);				
		}

        // Page 3 has the same x as page 2, so the panel stays put when switching between total and
        // best.
        MovePixelMineUI(3);
		SceneSingleton<EventTrackingManager>.Instance.Event_UI_View_Category("best");
		
        totalButton.GetComponentInChildren<UISprite>().color = new Color32(242, 86, 60, 255);
		totalButton.GetComponentInChildren<UILabel>().color = new Color32(242, 86, 60, 255);			
		newButton.GetComponentInChildren<UILabel>().color = new Color32(58, 50, 50, 255);
		bestButton.GetComponentInChildren<UILabel>().color = new Color32(242, 86, 60, 255);
        clearButton.GetComponentInChildren<UISprite>().color = new Color32(58, 50, 50, 255);
        clearButton.GetComponentInChildren<UILabel>().color = new Color32(58, 50, 50, 255);
        completeButton.GetComponentInChildren<UILabel>().color = new Color32(58, 50, 50, 255);
        likeButton.GetComponentInChildren<UILabel>().color = new Color32(58, 50, 50, 255);
		dailyButton.GetComponentInChildren<UISprite>().color = new Color32(58, 50, 50, 255);
		dailyButton.GetComponentInChildren<UILabel>().color = new Color32(58, 50, 50, 255);
		shopButton.GetComponentInChildren<UISprite>().color = new Color32(58, 50, 50, 255);
		shopButton.GetComponentInChildren<UILabel>().color = new Color32(58, 50, 50, 255);
    }

    /// <summary>
    /// Opens the cleared list, sharing a slot with the liked list: it hides the like grid and its
    /// marker and shows either the cleared grid or the no-complete marker.
    /// </summary>
    public void OnClearCategoryButtonClicked()
    {
		daily_banner_List_mesh.gameObject.SetActive(false);
		daily_banner_mesh.gameObject.SetActive(false);
        clearMapGrid.gameObject.SetActive(true);
        noCompleteObj.gameObject.SetActive(false);
        clearMapGrid.UpdateAllCellData();
		// Emptiness is decided by UserDataManager's clear count, which also reactivates a grid
		// that CreateClearThumbNailObject deactivated.
		if(SceneSingleton<UserDataManager>.Instance.GetClearNationCount() <= 0)
        {
            noCompleteObj.gameObject.SetActive(true);
            clearMapGrid.gameObject.SetActive(false);
        }
        likeMapGrid.gameObject.SetActive(false);
        noLikeObj.gameObject.SetActive(false);
        // Page 4 shares its x (800) with page 5, the liked list.
        MovePixelMineUI(4);
		SceneSingleton<EventTrackingManager>.Instance.Event_UI_View_Category("complete");

			totalButton.GetComponentInChildren<UISprite>().color = new Color32(58, 50, 50, 255);
			totalButton.GetComponentInChildren<UILabel>().color = new Color32(58, 50, 50, 255);			
			newButton.GetComponentInChildren<UILabel>().color = new Color32(58, 50, 50, 255);
			bestButton.GetComponentInChildren<UILabel>().color = new Color32(58, 50, 50, 255);
            clearButton.GetComponentInChildren<UISprite>().color = new Color32(242, 86, 60, 255);
            clearButton.GetComponentInChildren<UILabel>().color = new Color32(242, 86, 60, 255);
            completeButton.GetComponentInChildren<UILabel>().color = new Color32(242, 86, 60, 255);
            likeButton.GetComponentInChildren<UILabel>().color = new Color32(58, 50, 50, 255);
			dailyButton.GetComponentInChildren<UISprite>().color = new Color32(58, 50, 50, 255);
			dailyButton.GetComponentInChildren<UILabel>().color = new Color32(58, 50, 50, 255);
			optionButton.GetComponentInChildren<UISprite>().color = new Color32(58, 50, 50, 255);
			optionButton.GetComponentInChildren<UILabel>().color = new Color32(58, 50, 50, 255);
			shopButton.GetComponentInChildren<UISprite>().color = new Color32(58, 50, 50, 255);
			shopButton.GetComponentInChildren<UILabel>().color = new Color32(58, 50, 50, 255);
    }

    /// <summary>
    /// Opens the liked list in the same group as the cleared list: it hides the cleared grid and
    /// its marker and shows the like grid, or the no-like marker when likeMapCount is zero or less.
    /// </summary>
    public void OnLikeCategoryButtonClicked()
    {
        daily_banner_List_mesh.gameObject.SetActive(false);
        daily_banner_mesh.gameObject.SetActive(false);
        clearMapGrid.gameObject.SetActive(false);
        noCompleteObj.gameObject.SetActive(false);
        likeMapGrid.UpdateAllCellData();
        likeMapGrid.gameObject.SetActive(true);
        noLikeObj.gameObject.SetActive(false);
		if(SceneSingleton<UserDataManager>.Instance.likeMapCount <= 0)
        {
            noLikeObj.gameObject.SetActive(true);
            likeMapGrid.gameObject.SetActive(false);
        }
        // Page 5 is at the same x as page 4, so the panel does not move between cleared and liked.
        MovePixelMineUI(5);
		SceneSingleton<EventTrackingManager>.Instance.Event_UI_View_Category("like");
        totalButton.GetComponentInChildren<UISprite>().color = new Color32(58, 50, 50, 255);
		totalButton.GetComponentInChildren<UILabel>().color = new Color32(58, 50, 50, 255);			
		newButton.GetComponentInChildren<UILabel>().color = new Color32(58, 50, 50, 255);
		bestButton.GetComponentInChildren<UILabel>().color = new Color32(58, 50, 50, 255);
        // clearButton is the group button for both cleared and liked, so it stays highlighted
        // here; likeButton marks the liked sub-tab.
        clearButton.GetComponentInChildren<UISprite>().color = new Color32(242, 86, 60, 255);
        clearButton.GetComponentInChildren<UILabel>().color = new Color32(242, 86, 60, 255);
        completeButton.GetComponentInChildren<UILabel>().color = new Color32(58, 50, 50, 255);
        likeButton.GetComponentInChildren<UILabel>().color = new Color32(242, 86, 60, 255);
			dailyButton.GetComponentInChildren<UISprite>().color = new Color32(58, 50, 50, 255);
			dailyButton.GetComponentInChildren<UILabel>().color = new Color32(58, 50, 50, 255);
			optionButton.GetComponentInChildren<UISprite>().color = new Color32(58, 50, 50, 255);
			optionButton.GetComponentInChildren<UILabel>().color = new Color32(58, 50, 50, 255);
			shopButton.GetComponentInChildren<UISprite>().color = new Color32(58, 50, 50, 255);
			shopButton.GetComponentInChildren<UILabel>().color = new Color32(58, 50, 50, 255);
    }

    /// <summary>
    /// Opens the daily list with the large daily banner mesh and slides to page 1 at x = -800.
    /// </summary>
    public void OnDailyCategoryButtonClicked()
    {
		daily_banner_List_mesh.gameObject.SetActive(false);
        daily_banner_mesh.gameObject.SetActive(true);

        dailyMapGrid.UpdateAllCellData();
        dailyMapGrid.gameObject.SetActive(true);
        MovePixelMineUI(1);
		SceneSingleton<EventTrackingManager>.Instance.Event_UI_View_Category("daily");
        
			totalButton.GetComponentInChildren<UISprite>().color = new Color32(58, 50, 50, 255);		
			totalButton.GetComponentInChildren<UILabel>().color = new Color32(58, 50, 50, 255);			
			newButton.GetComponentInChildren<UILabel>().color = new Color32(58, 50, 50, 255);
			bestButton.GetComponentInChildren<UILabel>().color = new Color32(58, 50, 50, 255);
            clearButton.GetComponentInChildren<UISprite>().color = new Color32(58, 50, 50, 255);
            clearButton.GetComponentInChildren<UILabel>().color = new Color32(58, 50, 50, 255);
            completeButton.GetComponentInChildren<UILabel>().color = new Color32(58, 50, 50, 255);
            likeButton.GetComponentInChildren<UILabel>().color = new Color32(58, 50, 50, 255);
			dailyButton.GetComponentInChildren<UISprite>().color = new Color32(242, 86, 60, 255);
			dailyButton.GetComponentInChildren<UILabel>().color = new Color32(242, 86, 60, 255);
			optionButton.GetComponentInChildren<UISprite>().color = new Color32(58, 50, 50, 255);
			optionButton.GetComponentInChildren<UILabel>().color = new Color32(58, 50, 50, 255);
			shopButton.GetComponentInChildren<UISprite>().color = new Color32(58, 50, 50, 255);
            shopButton.GetComponentInChildren<UILabel>().color = new Color32(58, 50, 50, 255);
    }

	/// <summary>
	/// Starts today's daily map when one was found while building the daily grid; otherwise opens
	/// the daily tab.
	/// </summary>
	public void OnClickTodayMapButton()
	{
		if(todayInfoData != null)
		{
			SceneSingleton<GameManager>.Instance.StartGame(todayInfoData);
		}
		else
		{
			OnDailyCategoryButtonClicked();
		}
	}

	/// <summary>
	/// Same as the overload above, but also logs a game click with the given place and banner name
	/// before starting; nothing is logged when there is no today's map.
	/// </summary>
	public void OnClickTodayMapButton(string place, string bannerName)
	{
		if(todayInfoData != null)
		{
			SceneSingleton<EventTrackingManager>.Instance.Event_Game_Click(place, bannerName);
			SceneSingleton<GameManager>.Instance.StartGame(todayInfoData);
		}
		else
		{
			OnDailyCategoryButtonClicked();
		}
	}

    /// <summary>
    /// Opens the option page at index 6, the rightmost slot at x = 1600; both daily banners are
    /// hidden.
    /// </summary>
    public void OnOptionButtonClicked()
	{
		daily_banner_List_mesh.gameObject.SetActive(false);
		daily_banner_mesh.gameObject.SetActive(false);
        MovePixelMineUI(6);
		SceneSingleton<EventTrackingManager>.Instance.Event_UI_View_Category("option");
        
			totalButton.GetComponentInChildren<UISprite>().color = new Color32(58, 50, 50, 255);
			totalButton.GetComponentInChildren<UILabel>().color = new Color32(58, 50, 50, 255);			
			newButton.GetComponentInChildren<UILabel>().color = new Color32(58, 50, 50, 255);
			bestButton.GetComponentInChildren<UILabel>().color = new Color32(58, 50, 50, 255);
            clearButton.GetComponentInChildren<UISprite>().color = new Color32(58, 50, 50, 255);
            clearButton.GetComponentInChildren<UILabel>().color = new Color32(58, 50, 50, 255);
            completeButton.GetComponentInChildren<UILabel>().color = new Color32(58, 50, 50, 255);
			dailyButton.GetComponentInChildren<UISprite>().color = new Color32(58, 50, 50, 255);
			dailyButton.GetComponentInChildren<UILabel>().color = new Color32(58, 50, 50, 255);
			optionButton.GetComponentInChildren<UISprite>().color = new Color32(242, 86, 60, 255);
			optionButton.GetComponentInChildren<UILabel>().color = new Color32(242, 86, 60, 255);
			shopButton.GetComponentInChildren<UISprite>().color = new Color32(58, 50, 50, 255);
            shopButton.GetComponentInChildren<UILabel>().color = new Color32(58, 50, 50, 255);
    }

	/// <summary>
	/// Opens the shop at page 0, the leftmost slot at x = -1600.
	/// </summary>
	public void OnShopButtonClicked()
	{
		daily_banner_List_mesh.gameObject.SetActive(false);
		daily_banner_mesh.gameObject.SetActive(false);
        // The shop buttons are set up before the grid is activated, and the star count is
        // refreshed after.
        shopItemGrid.GetComponent<ShopPage>().ButtonInit();
        shopItemGrid.SetActive(true);
		shopItemGrid.GetComponent<ShopPage>().RefreshStarCount();

		MovePixelMineUI(0);
		SceneSingleton<EventTrackingManager>.Instance.Event_UI_View_Category("shop");
		
			totalButton.GetComponentInChildren<UISprite>().color = new Color32(58, 50, 50, 255);
			totalButton.GetComponentInChildren<UILabel>().color = new Color32(58, 50, 50, 255);			
			newButton.GetComponentInChildren<UILabel>().color = new Color32(58, 50, 50, 255);
			bestButton.GetComponentInChildren<UILabel>().color = new Color32(58, 50, 50, 255);
            clearButton.GetComponentInChildren<UISprite>().color = new Color32(58, 50, 50, 255);
            clearButton.GetComponentInChildren<UILabel>().color = new Color32(58, 50, 50, 255);
            completeButton.GetComponentInChildren<UILabel>().color = new Color32(58, 50, 50, 255);
			dailyButton.GetComponentInChildren<UISprite>().color = new Color32(58, 50, 50, 255);
			dailyButton.GetComponentInChildren<UILabel>().color = new Color32(58, 50, 50, 255);
			optionButton.GetComponentInChildren<UISprite>().color = new Color32(58, 50, 50, 255);
			optionButton.GetComponentInChildren<UILabel>().color = new Color32(58, 50, 50, 255);
			shopButton.GetComponentInChildren<UISprite>().color = new Color32(242, 86, 60, 255);
            shopButton.GetComponentInChildren<UILabel>().color = new Color32(242, 86, 60, 255);
    }
    
    /// <summary>
    /// Slides pixelMineUIPanel so the target page comes to the panel's origin, with a duration that
    /// grows with the distance travelled.
    /// </summary>
    public void MovePixelMineUI(int targetIndex)
	{
        // The panel moves opposite to the pages, so its negated x is the x of the page currently
        // shown.
        float lastPos = -pixelMineUIPanel.transform.localPosition.x;
        float destPos = pixelMinesUiObjs[targetIndex].transform.localPosition.x;

        float dis = lastPos - destPos;
        dis = Mathf.Abs(dis);

        // 0.3 seconds plus 0.1 seconds per 800-unit page: moving from the total page (x = 0) to
        // the option page (x = 1600) takes 0.3 + 0.1 * 2 = 0.5 seconds, and switching within a
        // shared slot takes 0.3 seconds.
        float timer = 0.3f + 0.1f*(dis/800);

		// Stops any running slide first so two animations do not drive the panel at once when
		// buttons are tapped quickly.
		pm_UI_tb.StopAllCoroutines();
		// Moves linearly from the panel's current position to the negated target page position,
		// which centres that page.
		pm_UI_tb.PlayAnimation(pm_UI_tb.moveLocalFunc, new TransformData<Vector3>(pixelMineUIPanel.transform.localPosition, -1 * pixelMinesUiObjs[targetIndex].transform.localPosition, timer, TransformMethod.Linear));
	}
}
