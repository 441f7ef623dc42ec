/*
 * Switches the scene between the world map and a game, and serves nation data read from a CSV.
 * Awake loads the saved list of cleared nations and the CSV table. StartGame and GoWorldMap flip
 * the UI roots, ads and other scene managers between the two modes, and a 0.5-second lock stops
 * either from running again too soon. The list queries combine the CSV rows with the player's
 * clear and purchase records held by UserDataManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameManager : SceneSingleton<GameManager>
{
    //==============================================================
    //
    //  VALUE
    //
    //==============================================================
    #region VALUE

    [SerializeField] private GameObject gameUI;
    [SerializeField] private GameObject worldMapUI;
    [SerializeField] private GameObject gameLogo;


	public bool isGameMode = false;

    public List<NationInfoData> eventNationInfoDataList; 
	/// <summary>
	/// Same rows as eventNationInfoDataList, keyed by Name.
	/// </summary>
	public Dictionary<string, NationInfoData> nationInfoDataDic;
	public List<NationInfoData> onlyListInfoDataList;		// tutorial 제외

	/// <summary>
	/// True during the 0.5-second lock set by DelayTouchButton; StartGame and GoWorldMap return at
	/// once while it holds.
	/// </summary>
	public bool onDelayButton = false;
    /// <summary>
    /// Objects listed here are destroyed and the list emptied when a game starts.
    /// </summary>
    public List<GameObject> hidePopupList = new List<GameObject> ();

    /// <summary>
    /// Storage key used with Utility to load, save and reset clearNationNotApplyList.
    /// </summary>
    const string _FILE_clearNationNotApply = "clear_nation_not_apply_data";
    public List<string> clearNationNotApplyList = new List<string>();


	public bool isAfterLauchGame = true;  // UserDataManger가 집계를 하고 action을 내리면 데이터 동기화가 끝난다.

	public int REWARD_MINE_PER_STAR = 100;


    #endregion

    //==============================================================
    //
    //  SYSTEM
    //
    //==============================================================
    #region SYSTEM



    void Awake()
    {
        clearNationNotApplyList = Utility.loadList<string>(_FILE_clearNationNotApply);

		LoadGameDataFromCSV ();

		isAfterLauchGame = true;
    }

    // Use this for initialization
    void Start()
    {
		IAPHelper iapHelper = IAPHelper.Instance;

		// The scene opens on the world map with the game UI hidden.
		gameUI.SetActive (false);
		worldMapUI.SetActive (true);
    }


    void Update()
    {
    }

    #endregion
    //==============================================================
    //
    //  FUNCTION
    //
    //==============================================================
    #region FUNCTION

    void LoadGameDataFromCSV()
    {
        eventNationInfoDataList = CSVReader.Read<NationInfoData>("CSV/NationInfoData");
        if (nationInfoDataDic == null)
            nationInfoDataDic = new Dictionary<string, NationInfoData>();

        nationInfoDataDic.Clear();

        for (int i = 0; i < eventNationInfoDataList.Count; i++)
        {
            NationInfoData data = eventNationInfoDataList[i];
            // Mine is not taken from the CSV but computed from each row's Tile and Grade.
            data.Mine = RawMapData.GetMineCount(data.Tile, data.Grade);

            // Dictionary.Add throws on a repeated key, so nation names in the CSV must be unique.
            nationInfoDataDic.Add(data.Name, data);

			// tutorial 제외 리스트
			if(data.MapType == (int)EMap_Type.ONLY){
				onlyListInfoDataList.Add(data);
			}
        }
    }
    
	public void StartGame(NationInfoData nationInfo)
	{
		if(onDelayButton == true)
			return;

        // Destroys every popup queued to hide before the game view is entered.
        for(int i = 0; i < hidePopupList.Count; i++)
            Destroy(hidePopupList[i].gameObject);

        hidePopupList.Clear();
        

        SceneSingleton<GameManager>.Instance.isGameMode = true;
		SceneSingleton<AdsBannerManager>.Instance.Hide();
        SceneSingleton<WorldMapManager>.Instance.UpdateGameMode();
		SceneSingleton<TileManager>.Instance.UpdateGameMode();

        SceneSingleton<WorldMapManager>.Instance.pixelMineUI.SetActive(false);
        gameUI.SetActive(true);
        worldMapUI.SetActive(false);

        DelayTouchButton();

        // The lock starts before the tile manager begins the game, so a second tap during the
        // switch is ignored.
        StartCoroutine(DelayTouchButton());


		// The tile manager receives the chosen nation only after all UI roots have been switched.
		SceneSingleton<TileManager>.Instance.StartGame(nationInfo);
    }

    public void GoWorldMap()
	{
		if(onDelayButton == true)
			return;

		SceneSingleton<GameManager>.Instance.isGameMode = false;

		SceneSingleton<AdsBannerManager>.Instance.Show();
        
        SceneSingleton<WorldMapManager>.Instance.UpdateGameMode();
		SceneSingleton<TileManager>.Instance.UpdateGameMode();
        
        // The banner is shown, the managers updated and the map restored here; thumbnails are
        // refreshed last, after the world map UI is active again.
        SceneSingleton<WorldMapManager>.Instance.RestoreWorldMap();

        DelayTouchButton();

        StartCoroutine(DelayTouchButton());

        gameUI.SetActive(false);
        worldMapUI.SetActive(true);

        SceneSingleton<WorldMapManager>.Instance.pixelMineUI.SetActive(true);

        SceneSingleton<ThumbnailManager>.Instance.RefreshThumbNailCells();
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so while Time.timeScale is 0 the lock does not release.
    /// </summary>
    IEnumerator DelayTouchButton()
    {
        onDelayButton = true;
        yield return new WaitForSeconds(0.5f);
        onDelayButton = false;
    }
    #endregion
	//==============================================================
	//
	//  EVENT FUNCTION
	//
	//==============================================================
	#region EVENT

	public void AddClearNation(string nationName)
	{
		// Ignores names already present and writes the whole list to storage after each new one,
		// so the saved copy matches memory.
		if(clearNationNotApplyList.Contains (nationName) == false)
		{
			clearNationNotApplyList.Add (nationName);
			Utility.saveList<string>(_FILE_clearNationNotApply, clearNationNotApplyList);
		}
	}
	
	public bool IsExistClearNation(string nationName)
	{
		return clearNationNotApplyList.Contains (nationName);
	}
	
	/// <summary>
	/// Empties both the in-memory list and its saved copy.
	/// </summary>
	public void ResetClearNation()
	{
		clearNationNotApplyList.Clear ();
		Utility.resetSavedData (_FILE_clearNationNotApply);
	}


	/// <summary>
	/// Returns null when the table has not been built yet or the name is unknown.
	/// </summary>
	public NationInfoData GetNationInfoData(string nationName)
	{
		if(nationInfoDataDic == null)
			return null;
		
		if(nationInfoDataDic.ContainsKey(nationName))
		{
			return nationInfoDataDic[nationName];
		}
		return null;
	}





	/// <summary>
	/// Returns null for an index at or past the end of the CSV list.
	/// </summary>
	public string GetEventNationName(int index)
	{
		if(index < eventNationInfoDataList.Count)
		{
			return eventNationInfoDataList[index].Name;
		}
		return null;
	}


	/// <summary>
	/// Keeps ONLY-type maps the player has not cleared that are either free (Price 0) or already
	/// bought; a priced map not yet bought is left out.
	/// </summary>
	public List<NationInfoData> GetRemainListInfodataList ()
	{
		List<NationInfoData> remainList = new List<NationInfoData>();

		for(int i = 0; i < onlyListInfoDataList.Count; i++)
		{
			if(UserDataManager.Instance.GetClearNationData(onlyListInfoDataList[i].Name) == null)
			{
				if(onlyListInfoDataList[i].Price != 0 )
				{
					if(UserDataManager.Instance.IsBuyMap(onlyListInfoDataList[i].Index))
					{
						remainList.Add (onlyListInfoDataList[i]);
					}
				}
				else
				{
					remainList.Add (onlyListInfoDataList[i]);
				}
			}
		}
		return remainList;
	}   


	/// <summary>
	/// Same filter as GetRemainListInfodataList, keeping only rows marked Best.
	/// </summary>
	public List<NationInfoData> GetRemainBestInfodataList ()
	{
		List<NationInfoData> remainList = new List<NationInfoData>();
		
		for(int i = 0; i < onlyListInfoDataList.Count; i++)
		{
			if(UserDataManager.Instance.GetClearNationData(onlyListInfoDataList[i].Name) == null)
			{
				if(onlyListInfoDataList[i].Price != 0 )
				{
					if(UserDataManager.Instance.IsBuyMap(onlyListInfoDataList[i].Index) && onlyListInfoDataList[i].Best == true)
					{
						remainList.Add (onlyListInfoDataList[i]);
					}
				}
				else
				{
					if(onlyListInfoDataList[i].Best == true)
						remainList.Add (onlyListInfoDataList[i]);
				}
			}
		}
		return remainList;
	}  
	
	/// <summary>
	/// Uncleared, priced maps not yet bought; together with GetRemainListInfodataList this puts
	/// every uncleared ONLY map in exactly one of the two lists.
	/// </summary>
	public List<NationInfoData> GetLockListInfodataList ()
	{
		List<NationInfoData> remainList = new List<NationInfoData>();
		
		for(int i = 0; i < onlyListInfoDataList.Count; i++)
		{
			if(UserDataManager.Instance.GetClearNationData(onlyListInfoDataList[i].Name) == null)
			{
				if(onlyListInfoDataList[i].Price != 0 && !UserDataManager.Instance.IsBuyMap(onlyListInfoDataList[i].Index))
				{
					remainList.Add (onlyListInfoDataList[i]);
				}
			}
		}
		return remainList;
	}   

    #endregion

    //==============================================================
    //
    //  GAME EVENT
    //
    //==============================================================
    #region GAME EVENT

    public void OnOffGameUI(bool onoff)
	{
		// The logo is shown exactly when the game UI is hidden.
		gameUI.SetActive (onoff);
		gameLogo.SetActive (!onoff);
	}

    #endregion
}
