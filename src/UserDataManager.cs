/*
 * Keeps the player's saved state and writes each change through Utility's key-value storage. This
 * covers coins, owned plates and palettes, liked and bought maps, login dates, ad counters and
 * per-nation clear records. Awake loads every value in a fixed order; most property setters save
 * at once, and the Mine, Star and StarRewardMine setters also stamp propertyUpdatedAt. Clear
 * records are strings of the form time:grade:#RRGGBB keyed by nation name, parsed into
 * ClearNationData when read. MergeNationClearData reconciles them with a server list, keeps the
 * smaller time, and uploads the nations that the server lacks or holds a slower time for.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// One nation's clear record, parsed from or formatted back to the colon-separated string that
/// UserDataManager stores.
/// </summary>
[Serializable]
public class ClearNationData
{
    public string nation;
    public double time;
    public int grade;
    public Color paletteColor;

    public ClearNationData(string nation, string data)
    {
        this.nation = nation;
        // Splits on ':'. With three or more fields it reads time, grade and an HTML color, e.g.
        // "12.5:1:#FF0000" gives 12.5, 1 and red. Two fields keep the color green, and fewer than
        // two give time -1 and grade 0.
        string[] fields = data.Split(':');
        if (fields.Length < 3)
        {
            // 미포함되어 있는 경우는 0
            if (fields.Length < 2)
            {
                this.time = -1.0f;
                this.grade = 0;
                this.paletteColor = Color.green;
            }
            else
            {
                // The two-field form is what MergeNationClearData writes for records taken from
                // the server.
                this.time = Convert.ToDouble(fields[0]);
                this.grade = Convert.ToInt32(fields[1]);
                this.paletteColor = Color.green;
            }
        }
        else
        {
            this.time = Convert.ToDouble(fields[0]);
            this.grade = Convert.ToInt32(fields[1]);

            string color = fields[2];
            ColorUtility.TryParseHtmlString(color, out this.paletteColor);
        }
    }

    /// <summary>
    /// Builds a record for upload, with grade fixed at 0.
    /// </summary>
    public ClearNationData(string nation, double time, Color paletteColor)
    {
        this.nation = nation;
        this.time = time;
        this.grade = 0;
        this.paletteColor = paletteColor;
    }

    public string ToDataString()
    {
        string colorStr = ColorUtility.ToHtmlStringRGB(paletteColor);
        // Same layout as SetClearNationData writes; the color is saved without alpha.
        string recordStr = string.Format("{0}:{1}:#{2}", this.time, this.grade, colorStr);
        return recordStr;
    }
}

public class UserDataManager : SceneSingleton<UserDataManager>
{
    /// <summary>
    /// Nation name to record string; every save rewrites the whole dictionary.
    /// </summary>
    private Dictionary<string, string> dicClearNationData;
    private string clearNationDataFName = "clear_nation_data";

    public string sessionToken = string.Empty;

    private string mUID = string.Empty;
    private string uidFileName = "uid_log_file";

    private string mUNick = string.Empty;
    private string uNickFileName = "unick_log_file";

    private int mMine = 0;
    private string mineFileName = "mine_file_name";

    private int mStar = 0;
    private string starFileName = "star_file_name";

    private int mStarRewardMine = 0;
    private string starRewardMineFileName = "star_reward_mine_file_name";

    private DateTime mPropertyUpdatedAt = new DateTime();
    private string propertyUpdatedTimeFileName = "propertyupdatetime_file_name";

    private int mUsingPlate = 0;
    private string usingPlateFileName = "using_plate_file";

    private List<int> plateItemsList;
    private string plateItemFileName = "plate_item_file";

    private List<int> paletteItemsList;
    private string paletteItemFileName = "palette_item_file";

    private Color mLastUsedPaletteColor = Color.green;
    private string usingPaletteFileName = "using_palette_file";

    private int eventStageNum;
    private string eventStageFileName = "event_stage_file";

    private double mLastEventTime = 0;
    private string lastEventTimeFileName = "last_event_time_file";

    private List<int> buyMapList = new List<int>();
    private List<int> likeMapList = new List<int>();
    private string likeMapFileName = "like_map_file";
    private string buyMapFileName = "buy_map_file";

    private List<string> loginDateList = new List<string>();
    private string loginDateFileName = "login_date_file";

    private int noAdsStack = 0;
    private string noAdsStackFileName = "no_ads_stack_file";

    private int firstTime;
    private string firstCoinFileName = "first_coin_file";

    private string resetDateStr;
    private string resetAdsDateFileName = "reset_ads_date_file";

    private int freeCoinAdsCount = 0;
    private string freeCoinCountFileName = "free_coin_count_file";

    /// <summary>
    /// Falls back to the device identifier when nothing, or an empty string, is stored. It saves
    /// that value so later reads return the same one.
    /// </summary>
    public string UID
    {
        get
        {
            if(!Utility.isValueStored(uidFileName))
            {
                this.mUID = SystemInfo.deviceUniqueIdentifier;
                Utility.saveValue(uidFileName, this.mUID);
            }
            else
            {
                this.mUID = Utility.loadValue<string>(uidFileName);
                if ((string.IsNullOrEmpty(this.mUID)))
                {
                    this.mUID = SystemInfo.deviceUniqueIdentifier;
                    Utility.saveValue(uidFileName, this.mUID);
                }
            }

            return this.mUID;
        }
        set
        {
            this.mUID = value;
            Utility.saveValue(uidFileName, mUID);
        }
    }

    public string UNick
    {
        get
        {
            if (!Utility.isValueStored(this.uNickFileName))
            {
                DateTime date = DateTime.UtcNow;
                // The default nickname is PLAYER- followed by two-digit UTC month, day, hour,
                // minute and second, ten digits in all. It is saved so the name stays fixed
                // afterwards.
                this.mUNick = string.Format("PLAYER-{0:D2}{1:D2}{2:D2}{3:D2}{4:D2}", date.Month, date.Day, date.Hour, date.Minute, date.Second);
                Utility.saveValue(uNickFileName, this.mUNick);
            }
            else
            {
                this.mUNick = Utility.loadValue<string>(uNickFileName);
                if (string.IsNullOrEmpty(this.mUNick))
                {
                    DateTime date = DateTime.UtcNow;
                    this.mUNick = string.Format("PLAYER-{0:D2}{1:D2}{2:D2}{3:D2}{4:D2}", date.Month, date.Day, date.Hour, date.Minute, date.Second);
                    Utility.saveValue(uNickFileName, this.mUNick);
                }
            }

            return this.mUNick;
        }
        set
        {
            this.mUNick = value;
            Utility.saveValue(uNickFileName, this.mUNick);
        }
    }

    public int Mine
    {
        get
        {
            return this.mMine;
        }
        set
        {
            // Write-through: the value is saved at once and the change time is stamped. The Star
            // and StarRewardMine setters do the same.
            this.mMine = value;
            Utility.saveValue(mineFileName, this.mMine);
            this.propertyUpdatedAt = DateTime.Now;
        }
    }

    public int Star
    {
        get
        {
            return this.mStar;
        }
        set
        {
            this.mStar = value;
            Utility.saveValue(starFileName, this.mStar);
            this.propertyUpdatedAt = DateTime.Now;
        }
    }

    public int StarRewardMine
    {
        get
        {
            return this.mStarRewardMine;
        }
        set
        {
            this.mStarRewardMine = value;
            Utility.saveValue(starRewardMineFileName, this.mStarRewardMine);
            this.propertyUpdatedAt = DateTime.Now;
        }
    }

    public DateTime propertyUpdatedAt
    {
        get
        {
            return this.mPropertyUpdatedAt;
        }
        set
        {
            this.mPropertyUpdatedAt = value;
            // Stores seconds counted from DateTime ticks, which start at year 1, as a double.
            // LoadPropertyUpdatedTime multiplies by 1000 and rebuilds the DateTime the same way.
            TimeSpan timeSpan = new TimeSpan(this.mPropertyUpdatedAt.Ticks);
            double epochTime = timeSpan.TotalMilliseconds / 1000;
            Utility.saveValue(propertyUpdatedTimeFileName, epochTime);
        }
    }

    public int UsingPlate {
        get
        {
            return this.mUsingPlate;
        }
        set
        {
            this.mUsingPlate = value;
            Utility.saveValue(usingPlateFileName, this.mUsingPlate);
        }
    }

    public Color LastUsedPaletteColor {
        get
        {
            return this.mLastUsedPaletteColor;
        }
        set
        {
            this.mLastUsedPaletteColor = value;
            // Saved as #RRGGBB, so alpha is dropped and the color loads back opaque.
            string saveValue = string.Format("#{0}", ColorUtility.ToHtmlStringRGB(this.mLastUsedPaletteColor));
            Utility.saveValue(usingPaletteFileName, saveValue);
        }
    }

    public int EventStage {
        get
        {
            return this.eventStageNum;
        }
        set
        {
            this.eventStageNum = value;
            Utility.saveValue(eventStageFileName, eventStageNum);
        }
    }

    public double LastEventTime {
        get
        {
            return this.mLastEventTime;
        }
        set
        {
            this.mLastEventTime = value;
            Utility.saveValue(lastEventTimeFileName, mLastEventTime);
        }
    }

    public int likeMapCount {
        get { return likeMapList.Count; }
    }

    public int NoAdsStackCount {
        get
        {
            return this.noAdsStack;
        }
        set
        {
            this.noAdsStack = value;
            Utility.saveValue(noAdsStackFileName, this.noAdsStack);
        }
    }

    public string ResetAdsDate {
        get
        {
            return this.resetDateStr;
        }

        set
        {
            this.resetDateStr = value;
            Utility.saveValue(resetAdsDateFileName, value);
        }
    }

    /// <summary>
    /// Remaining ad grants for the day. ShopPage resets it to 3 when ResetAdsDate differs from
    /// today and lowers it by one per grant.
    /// </summary>
    public int FreeCoinCnt {
        get
        {
            return this.freeCoinAdsCount;
        }
        set
        {
            freeCoinAdsCount = value;
            Utility.saveValue(freeCoinCountFileName, freeCoinAdsCount);
        }
    }

    void Awake()
    {
        // LoadFirstCoin runs before LoadStar, so the 5 starting coins it saves are what LoadStar
        // reads back. LoadLoginDate runs before SaveLoginDate, so today's date is added to the
        // stored list rather than to an empty one.
        LoadFirstCoin();
        LoadResetDate();
        LoadLoginDate();
        SaveLoginDate();
        LoadData();
        LoadMine();
        LoadStar();
        LoadStarRewardMine();
        LoadPropertyUpdatedTime();
        LoadPlateItems();
        LoadBuyStage();
        LoadLikeMap();
        LoadUsingPlate();
        LoadPaletteItems();
        LoadLastUsedPaletteColor();
        LoadEventStage();
        LoadLastEventTime();
        LoadNoAdsStac();
        LoadFreeCoinCount();
    }

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
    }

    void LoadLastEventTime()
    {
        if (Utility.isValueStored(lastEventTimeFileName))
        {
            // Goes through the setter in both branches, so the value is saved again on every
            // start; -1 stands for no event time.
            this.LastEventTime = Utility.loadValue<double>(lastEventTimeFileName);
        }
        else
        {
            this.LastEventTime = -1.0f;
        }
    }

    // 유저가 국가를 클리어했을때 기록
    void LoadData()
    {
        this.dicClearNationData = Utility.loadDictionary<string, string>(clearNationDataFName);
    }

    void LoadMine()
    {
        // When nothing is stored, the setter saves 0 and stamps the change time. When a value is
        // stored, the backing field is set directly, so loading neither re-saves nor re-stamps.
        // LoadStar and LoadStarRewardMine follow the same pattern.
        if(!Utility.isValueStored(mineFileName))
        {
            this.Mine = 0;
        }
        else
        {
            this.mMine = Utility.loadValue<int>(mineFileName);
        }
    }

    void LoadStar()
    {
        if (!Utility.isValueStored(starFileName))
        {
            this.Star = 0;
        }
        else
        {
            this.mStar = Utility.loadValue<int>(starFileName);
        }
    }

    void LoadStarRewardMine()
    {
        if (!Utility.isValueStored(starRewardMineFileName))
        {
            this.StarRewardMine = 0;
        }
        else
        {
            this.mStarRewardMine = Utility.loadValue<int>(starRewardMineFileName);
        }
    }

    void LoadPropertyUpdatedTime()
    {
        if (Utility.isValueStored(propertyUpdatedTimeFileName))
        {
            double epochTime = Utility.loadValue<double>(propertyUpdatedTimeFileName);
            // Reverses the setter: seconds times 1000 give milliseconds, and the TimeSpan's ticks
            // become the DateTime.
            double milSec = epochTime * 1000;

            TimeSpan timeSpan = TimeSpan.FromMilliseconds(milSec);
            DateTime dateTime = new DateTime(timeSpan.Ticks);

            this.mPropertyUpdatedAt = dateTime;
        }
        else
        {
            // With no stored stamp, the time starts at the Unix epoch.
            this.mPropertyUpdatedAt = new DateTime(1970, 1, 1);
        }
    }

    void LoadResetDate()
    {
        // Read without an isValueStored check. ShopPage.ButtonInit treats any value that does not
        // equal today's key as a new day.
        this.resetDateStr = Utility.loadValue<string>(resetAdsDateFileName);
    }

    void LoadFreeCoinCount()
    {
        this.freeCoinAdsCount = Utility.loadValue<int>(freeCoinCountFileName);
    }

    void LoadUsingPlate()
    {
        if (Utility.isValueStored(usingPlateFileName))
        {
            this.mUsingPlate = Utility.loadValue<int>(usingPlateFileName);
        }
        else
        {
            this.mUsingPlate = 0;
        }
    }

    void LoadFirstCoin()
    {
        // The first-coin key serves as a marker. Only while it is absent is Star set to 5, and
        // that value is saved under the marker key so the grant does not repeat.
        if (Utility.isValueStored(firstCoinFileName))
        {
            return;
        }

        Star = 5;
        Utility.saveValue(firstCoinFileName, Star);
    }

    void LoadPlateItems() {
        if (Utility.isValueStored(plateItemFileName))
        {
            this.plateItemsList = Utility.loadList<int>(plateItemFileName);
        }
        else
        {
            // Seeds the owned list with item 0 and saves it, so plate 0 counts as owned from the
            // start. LoadPaletteItems does the same for palettes.
            this.plateItemsList = new List<int>();
            this.plateItemsList.Add(0);
            this.SavePlateItemList();
        }
    }

    void LoadLikeMap()
    {
        if (Utility.isValueStored(likeMapFileName))
        {
            likeMapList = Utility.loadList<int>(likeMapFileName);
        }
    }

    void LoadLastUsedPaletteColor()
    {
        if (Utility.isValueStored(usingPaletteFileName))
        {
            // Parsed back with TryParseHtmlString from the #RRGGBB string the setter wrote.
            string saveValue = Utility.loadValue<string>(usingPaletteFileName);
            Color color = Color.green;
            ColorUtility.TryParseHtmlString(saveValue, out color);
            this.mLastUsedPaletteColor = color;
        }
        else
        {
            this.mLastUsedPaletteColor = Color.green;
        }
    }

    void LoadPaletteItems()
    {
        if (Utility.isValueStored(paletteItemFileName))
        {
            this.paletteItemsList = Utility.loadList<int>(paletteItemFileName);
        }
        else
        {
            this.paletteItemsList = new List<int>();
            this.paletteItemsList.Add(0);
            this.SavePaletteItemList();
        }
    }

    void LoadEventStage()
    {
        if (!Utility.isValueStored(eventStageFileName))
        {
            // The event stage starts at 1 when nothing is stored; this default is not saved here.
            this.eventStageNum = 1;
        }
        else
        {
            this.eventStageNum = Utility.loadValue<int>(eventStageFileName);
        }
    }

    void LoadBuyStage()
    {
        if (Utility.isValueStored(buyMapFileName))
        {
            buyMapList = Utility.loadList<int>(buyMapFileName);
        }
    }

    void SaveData()
    {
        Utility.saveDictionary<string, string>(clearNationDataFName, this.dicClearNationData);
    }

    /// <summary>
    /// Stores the time and grade with the current LastUsedPaletteColor, replacing any earlier
    /// record for that name whether or not the new time is smaller. It then saves the whole
    /// dictionary.
    /// </summary>
    public void SetClearNationData(NationInfoData n_Infodata, double time,int grade)
    {
        if (this.dicClearNationData == null)
        {
            this.dicClearNationData = new Dictionary<string, string>();
        }

        string colorStr = ColorUtility.ToHtmlStringRGB(SceneSingleton<UserDataManager>.Instance.LastUsedPaletteColor);
        string recordStr = string.Format("{0}:{1}:#{2}", time, grade, colorStr);

        if (!this.dicClearNationData.ContainsKey(n_Infodata.Name))
        {
            this.dicClearNationData.Add(n_Infodata.Name, recordStr);
        }
        else
        {
            this.dicClearNationData[n_Infodata.Name] = recordStr;
        }

        SaveData();
    }

    /// <summary>
    /// Returns null when no records are loaded or the nation has none. Otherwise it returns a new
    /// ClearNationData parsed from the stored string, so changes to that object are not written
    /// back.
    /// </summary>
    public ClearNationData GetClearNationData(NationInfoData save)
    {
        if (this.dicClearNationData == null)
        {
            return null;
        }

        if (!this.dicClearNationData.ContainsKey(save.Name))
        {
            return null;
        }

        return new ClearNationData(save.Name, this.dicClearNationData[save.Name]);
    }

    public ClearNationData GetClearNationData(string nationName)
    {
        if(this.dicClearNationData == null)
        {
            return null;
        }

        if (!this.dicClearNationData.ContainsKey(nationName))
        {
            return null;
        }

        return new ClearNationData(nationName, this.dicClearNationData[nationName]);
    }

    /// <summary>
    /// Counts the nations in GameManager's eventNationInfoDataList that have a local record,
    /// skipping those with MapType 2. Records for names outside that list are not counted.
    /// </summary>
    public int GetClearNationCount() {
        int count = 0;

        foreach (NationInfoData item in SceneSingleton<GameManager>.Instance.eventNationInfoDataList)
        {
            if (item.MapType == 2)
            {
                continue;
            }

            if (dicClearNationData.ContainsKey(item.Name))
            {
                count++;
            }
        }

        return count;
    }

    /// <summary>
    /// Parses every record and counts those with grade 1; the next two methods do the same for
    /// grades 2 and 3. Records merged from the server carry grade 0, so none of the three counts
    /// them.
    /// </summary>
    public int GetGoldMedalCount()
    {
        int count = 0;

        foreach (KeyValuePair<string, string> item in this.dicClearNationData)
        {
            ClearNationData data = new ClearNationData(item.Key, item.Value);
            if (data.grade == 1)
            {
                count++;
            }
        }

        return count;
    }

    public int GetSilverMedalCount()
    {
        int count = 0;

        foreach (KeyValuePair<string, string> item in this.dicClearNationData)
        {
            ClearNationData data = new ClearNationData(item.Key, item.Value);
            if (data.grade == 2)
            {
                count++;
            }
        }
        return count;
    }

    public int GetBronzeMedalCount()
    {
        int count = 0;
        
        foreach (KeyValuePair<string, string> item in this.dicClearNationData)
        {
            ClearNationData data = new ClearNationData(item.Key, item.Value);
            if (data.grade == 3)
            {
                count++;
            }
        }

        return count;
    }

    // 보너스 받기 하기 전에 실행하는 함수임.
    public void MergeNationClearData(List<ClearNationData> serverClearNationList)
    {
        bool isNeedToSave = false;
        Dictionary<string, ClearNationData> dicServerClearNationData = new Dictionary<string, ClearNationData>();
        // 클리어 목록에서 체크되지 않는 국가는 서버에 업로드 해야함.
        List<string> restNationList = dicClearNationData.Keys.ToList();

        foreach (ClearNationData item in serverClearNationList)
        {
            if (!dicClearNationData.ContainsKey(item.nation))
            {
                // A nation known only to the server is added locally as time:0, which parses with
                // grade 0 and a green color.
                string str = string.Format("{0}:{1}", item.time, 0);
                dicClearNationData.Add(item.nation, str);
                isNeedToSave = true;
            }
            else
            {
                double clearTime = GetClearNationData(item.nation).time;
                // A smaller time wins. For example, local 10 and server 8 replace the local record
                // with 8, while local 7 and server 8 keep 7 and leave the nation for upload.
                if (clearTime > item.time)
                {
                    string str = string.Format("{0}:{1}", item.time, 0);
                    dicClearNationData[item.nation] = str;
                    isNeedToSave = true;

                    // 기록이 갱신된 국가는 서버에 업로드할 필요 없음.
                    restNationList.Remove(item.nation);
                }
                else if (clearTime == item.time)
                {
                    restNationList.Remove(item.nation);
                }
            }

            dicServerClearNationData.Add(item.nation, item);
        }

        // 클리어 기록 데이터 갱신 있으면 저장.
        if(isNeedToSave)
        {
            // The dictionary is saved only when some record was added or replaced.
            Utility.saveDictionary<string, string>(clearNationDataFName, this.dicClearNationData);
        }

        // 서버에 기록 안되어 있는 국가 남음 올리기
        if (restNationList.Count > 0)
        {
            List<ClearNationData> restNationData = new List<ClearNationData>();
            foreach (string item in restNationList)
            {
                double time = GetClearNationData(item).time;
                // Upload records take the time from the stored record, but use the current
                // LastUsedPaletteColor and grade 0.
                ClearNationData ndata = new ClearNationData(item, time, SceneSingleton<UserDataManager>.Instance.LastUsedPaletteColor);
                restNationData.Add(ndata);
            }

            SceneSingleton<NetworkHandler>.Instance.updateNationRecordForMobile(restNationData, (result) =>
            {
                // The result is handled by NetworkHandlerCallback; local records are not changed
                // again here.
                NetworkHandlerCallback.OnUpdateNationRecordForMobile(result);
            });
        }
    }

    void SavePlateItemList()
    {
        Utility.saveList<int>(plateItemFileName, this.plateItemsList);
    }

    void SavelikeMapList()
    {
        Utility.saveList<int>(likeMapFileName, this.likeMapList);
    }

    public bool IsBuyedPlate(int index)
    {
        if(this.plateItemsList == null)
        {
            return false;
        }

        return this.plateItemsList.Contains(index);
    }

    /// <summary>
    /// Re-seeds item 0 if the list is missing and adds the index only once. The list is saved even
    /// when nothing was added.
    /// </summary>
    public void BuyPlateItem(int index)
    {
        if (this.plateItemsList == null)
        {
            this.plateItemsList = new List<int>();
            this.plateItemsList.Add(0);
        }

        if (!this.plateItemsList.Contains(index))
        {
            this.plateItemsList.Add(index);
        }
        this.SavePlateItemList();
    }

    void SavePaletteItemList()
    {
        Utility.saveList<int>(paletteItemFileName, this.paletteItemsList);
    }

    void SaveBuyMapList()
    {
        Utility.saveList<int>(buyMapFileName, this.buyMapList);
    }

    public bool IsBuyedPalette(int index)
    {
        if (this.paletteItemsList == null)
        {
            return false;
        }

        return this.paletteItemsList.Contains(index);
    }

    public void BuyPaletteItem(int index)
    {
        if (this.paletteItemsList == null)
        {
            this.paletteItemsList = new List<int>();
            this.paletteItemsList.Add(0);
        }

        if (!this.paletteItemsList.Contains(index))
        {
            this.paletteItemsList.Add(index);
        }
        this.SavePaletteItemList();
    }

    public List<int> GetAllBuyedPalette()
    {
        if (this.paletteItemsList == null)
        {
            this.paletteItemsList = new List<int>();
            this.paletteItemsList.Add(0);
        }
        // Returns the field itself, so a caller's changes to the list are what SavePaletteItemList
        // later writes.
        return this.paletteItemsList;
    }

    public void SaveLikeIndex(int index)
    {
        // Saves only when the index is new; SaveUnLikeIndex mirrors this for removal.
        if(!this.likeMapList.Contains(index))
        {
            this.likeMapList.Add(index);
            SavelikeMapList();
        }
    }

    public void SaveUnLikeIndex(int index)
    {
        if (this.likeMapList.Contains(index))
        {
            this.likeMapList.Remove(index);
            SavelikeMapList();
        }
    }

    public bool IsLikeIndex(int index)
    {
        return this.likeMapList.Contains(index);
    }

    public bool IsBuyMap(int index)
    {
        return this.buyMapList.Contains(index);
    }

    public void AddBuyMapList(int index)
    {
        // A map is added and saved once; repeat calls change nothing.
        if(!this.buyMapList.Contains(index))
        {
            this.buyMapList.Add(index);

            SaveBuyMapList();
        }
    }

    public void LoadLoginDate()
    {
        if (Utility.isValueStored(loginDateFileName))
        {
            this.loginDateList = Utility.loadList<string>(loginDateFileName);
        }
    }

    public void LoadNoAdsStac()
    {
        if (Utility.isValueStored(noAdsStackFileName))
        {
            // The count stays 0 when nothing is stored.
            noAdsStack = Utility.loadValue<int>(noAdsStackFileName);
        }
    }

    public void SaveLoginDate()
    {
        // The key is the year, then the two-digit month and day, separated by dashes, in local
        // time. Each day is stored once, so the list grows by at most one entry per day.
        string nowDate = string.Format("{0}-{1:00}-{2:00}", DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
        if (!this.loginDateList.Contains(nowDate))
        {
            this.loginDateList.Add(nowDate);
            Utility.saveList<string>(loginDateFileName, this.loginDateList);
        }
    }

    public void SaveLoginDate(string _dateStr)
    {
        // The caller supplies the key, so it must match the other overload's format for
        // IsLoginDate lookups to find it.
        string nowDate = _dateStr;
        if (!this.loginDateList.Contains(nowDate))
        {
            this.loginDateList.Add(nowDate);
            Utility.saveList<string>(loginDateFileName, this.loginDateList);
        }
    }

    public bool IsLoginDate(string _dateStr)
    {
        return this.loginDateList.Contains(_dateStr);
    }
}
