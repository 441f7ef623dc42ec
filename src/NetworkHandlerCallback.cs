/*
 * Static handlers that turn server NetworkResult replies into client state or return values.
 * onVersion compares the server version with Config.CLIENT_VERSION, and onAccess stores the
 * session token. OnSelectNationRecords builds a ranking list, and OnSelectNationReplayData
 * extracts a replay. onSelectUserDataForMobile merges clear records and settles the Mine and Star
 * balances against the server. Each handler reads result.data as a dictionary of JSON-derived
 * objects, so numbers are converted with System.Convert rather than cast.
 */
using UnityEngine;
using System.Collections.Generic;

public class NetworkHandlerCallback
{
    private static OnNetworkResult OnLobby;
    private static OnNetworkResult OnRanking;
    //--------------------------------------------------------------------------------
    public static bool onVersion(NetworkResult result, out bool existNewVersion)
    {
        Debug.Log("NetworkHandlerCallback::onVersion : " + result.response);
        if (result.success)
        {
            object versionValue = result.data["version"];
            object timeValue = result.data["time"];

            System.Version myVersion = new System.Version(Config.CLIENT_VERSION);
            System.Version serverVersion = new System.Version(versionValue as string);

            // System.Version compares each part as a number, so "1.10" counts as newer than "1.9".
            if (serverVersion > myVersion)
                existNewVersion = true;
            else
                existNewVersion = false;

            return true;
        }
        else
        {
            existNewVersion = false;
            return false;
        }
    }

    /// <summary>
    /// Succeeds only when the reply is successful, has data, and that data contains session_token,
    /// which is then stored on UserDataManager.
    /// </summary>
    public static bool onAccess(NetworkResult result)
    {
        Debug.Log("onAccess : " + result.response);        
        if (result.success)
        {
            Dictionary<string, object> dataDic = result.data;
            if (dataDic == null)
                return false;

            if (dataDic.ContainsKey("session_token") == true)
            {
                string sessionToken = dataDic["session_token"] as string;
                SceneSingleton<UserDataManager>.Instance.sessionToken = sessionToken;
            }
            else
            {
                return false;
            }

            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Returns null on failure, and an empty list when data or records is absent.
    /// </summary>
    public static List<RankUser> OnSelectNationRecords(NetworkResult result)
    {
        Debug.Log("OnSelectNationRecords : " + result.code + ":::" + result.response);
        if (result.success)
        {
            Dictionary<string, object> dataDic = result.data;

            List<RankUser> rankUserList = new List<RankUser>();
            if (dataDic != null && dataDic.ContainsKey("records"))
            {
                List<object> recordList = dataDic["records"] as List<object>;

                // Each record is cast to a dictionary, and userid, nation, time and index are read
                // directly. username falls back to the user id, and isreplay counts as true only
                // when present and equal to 1.
                foreach (Dictionary<string, object> data in recordList)
                {
                    string uid = data["userid"] as string;
                    string nation = data["nation"] as string;
                    string name = string.Empty;
                    if (data.ContainsKey("username") == true)
                    {
                        name = data["username"] as string;
                    }
                    else
                    {
                        name = uid;
                    }                    
                    double clearTime = System.Convert.ToDouble(data["time"]);
                    int index = System.Convert.ToInt32(data["index"]);

                    bool isReplay = false;
                    if (data.ContainsKey("isreplay") == true)
                    {
                        int replay = System.Convert.ToInt16(data["isreplay"]);
                        if (replay == 1)
                            isReplay = true;
                    }

                    RankUser rankUser = new RankUser(uid, name, clearTime, index, isReplay, nation);

                    rankUserList.Add(rankUser);
                }
            }

            return rankUserList;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Loads the profile: stores the user id, merges the server's clear records into local data,
    /// then decides whether the local or the server Mine and Star balances are kept.
    /// </summary>
    public static bool onSelectUserDataForMobile(NetworkResult result)
    {
        Debug.Log("onSelectUserDataForMobile : " + result.code + ":::" + result.success);

        if (result.success)
        {
            Dictionary<string, object> dataDic = result.data;

            if (dataDic == null)
                return false;
            Dictionary<string, object> profile = dataDic["profile"] as Dictionary<string, object>;

            string uid = profile["userid"] as string;
            SceneSingleton<UserDataManager>.Instance.UID = uid;

            List<ClearNationData> clearNationDataList = new List<ClearNationData>();
            // A missing or non-list records entry becomes an empty list, so the merge still runs.
            List<object> recordList = (dataDic.ContainsKey("records") ? dataDic["records"] : null) as List<object> ?? new List<object>();
            foreach (Dictionary<string, object> data in recordList)
            {
                string nation = data["nation"] as string;
                double clearTime = System.Convert.ToDouble(data["time"]);
                // Server records carry no color, so each one takes the last used palette color.
                ClearNationData clearNationData = new ClearNationData(nation, clearTime, SceneSingleton<UserDataManager>.Instance.LastUsedPaletteColor);

                clearNationDataList.Add(clearNationData);
            }

            SceneSingleton<UserDataManager>.Instance.MergeNationClearData(clearNationDataList);


            int mine = System.Convert.ToInt32(profile["mine"]);
            int localMine = SceneSingleton<UserDataManager>.Instance.Mine;

            int star = System.Convert.ToInt32(profile["star"]);
            int localStar = SceneSingleton<UserDataManager>.Instance.Star;


            // The server's propertyUpdatedAt and time are in milliseconds, hence the division by
            // 1000 before FromUnixTime.
            if (profile.ContainsKey("propertyUpdatedAt") == true)
            {
                long unixTimestamp = System.Convert.ToInt64(profile["propertyUpdatedAt"]) / 1000;
                System.DateTime propertyUpdateAgt = ServerTimeManager.FromUnixTime(unixTimestamp);

                long currentTimestamp = System.Convert.ToInt64(dataDic["time"]) / 1000;
                System.DateTime currentUpdateAgt = ServerTimeManager.FromUnixTime(currentTimestamp);
                
                // serverTimeSpan is how long ago the server copy changed, by server time;
                // localTimeSpan is how long ago the local copy changed, by device time.
                System.TimeSpan serverTimeSpan = currentUpdateAgt - propertyUpdateAgt;
                System.TimeSpan localTimeSpan = System.DateTime.Now - SceneSingleton<UserDataManager>.Instance.propertyUpdatedAt;

                // A larger server span means the local balances are newer, so they are uploaded;
                // otherwise the server values overwrite the local ones. Example: the server copy
                // changed 10 minutes ago and the local one 2 minutes ago, so 10 > 2 and the local
                // Mine and Star are sent.
                if (serverTimeSpan > localTimeSpan)
                {
                    SceneSingleton<NetworkHandler>.Instance.updatePropertyForMobile(localMine, localStar,
                        delegate(NetworkResult _result)
                        {
                            OnUpdatePropertyForMobile(_result);
                        }
                    );
                }
                else
                {
                    SceneSingleton<UserDataManager>.Instance.Mine = mine;
                    SceneSingleton<UserDataManager>.Instance.Star = star;
                }

            }
            else
            {
                // Without a server timestamp, the local balances are always uploaded.
                SceneSingleton<NetworkHandler>.Instance.updatePropertyForMobile(localMine, localStar,
                    delegate(NetworkResult _result)
                    {
                        OnUpdatePropertyForMobile(_result);
                    }
                );
            }

            // Returns true once parsing succeeds, without waiting for any property upload started
            // above; that reply goes to OnUpdatePropertyForMobile.
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Succeeds only when the reply is successful and carries a data dictionary; the data itself is
    /// not read.
    /// </summary>
    public static bool OnUpdateNationRecordForMobile(NetworkResult result)
    {
        Debug.Log("OnUpdateNationRecordForMobile : " + result.code + ":::" + result.success);
        if (result.success)
        {
            Dictionary<string, object> dataDic = result.data;
            if (dataDic == null)
                return false;

            return true;
        }

        return false;
    }

    /// <summary>
    /// Same check as OnUpdateNationRecordForMobile, used as the reply handler for the property
    /// upload.
    /// </summary>
    public static bool OnUpdatePropertyForMobile(NetworkResult result)
    {
        Debug.Log("OnUpdatePropertyForMobile : " + result.code + ":::" + result.success);
        if (result.success)
        {
            Dictionary<string, object> dataDic = result.data;
            if (dataDic == null)
                return false;

            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns the first record of a successful reply as NationReplayData, or null when the request
    /// failed or there is no records entry.
    /// </summary>
    public static NationReplayData OnSelectNationReplayData(NetworkResult result)
    {
        Debug.Log("OnSelectNationReplayDatas : " + result.code + ":::" + result.response);
        if (result.success)
        {
            Dictionary<string, object> dataDic = result.data;

            if (dataDic != null && dataDic.ContainsKey("records") == true)
            {
                List<object> recordList = dataDic["records"] as List<object>;

                foreach( Dictionary<string, object> data in recordList )
                {
                    NationReplayData nationReplayData = new NationReplayData();


                    // An iscompressed value of 1 means replaydata is Base64 text of
                    // GZip-compressed content.
                    int isCompress = System.Convert.ToInt32(data["iscompressed"]);
                    string replayData = data["replaydata"] as string;
                    string nation = data["nation"] as string;
                    string userName = data["username"] as string;

                    string rawReplayData = string.Empty;

                    if (isCompress == 1)
                    {
                        try
                        {
                            rawReplayData = GZipCompressor.Decompress(System.Convert.FromBase64String(replayData));
                        }
                        catch (System.Exception e)
                        {                            
                            Debug.Log( e.ToString());                            
                            // If decoding or decompression throws, the raw string is kept as the
                            // replay, so a record is still returned.
                            rawReplayData = replayData;
                        }
                        nationReplayData._rawReplayData = rawReplayData;
                    }
                    else
                    {
                        nationReplayData._rawReplayData = replayData;
                    }

                    nationReplayData._nation = nation;
                    nationReplayData._userName = userName;

                    // Returns inside the loop, so later records are not read, and an empty records
                    // list falls through to null.
                    return nationReplayData;
                }
            }
            else
            {
                return null;
            }
        }

        return null;
    }
}
