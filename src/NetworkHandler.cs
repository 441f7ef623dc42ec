/*
 * Sends game requests to a web server and hands each reply to a callback supplied by the caller.
 * Each public request method builds a parameter dictionary from getDefaultParam plus its own
 * fields, serializes it to JSON with MiniJSON, and puts it in a WWWForm as "token". It then stores
 * the callback in dicTransaction under a new transaction id and starts coroutineNetworkHandler,
 * which posts to SERVER_IP plus the endpoint name, wraps the reply in a NetworkResult, calls the
 * callback and removes the entry. Awake must run before any request, because it creates the
 * dictionary.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Facebook.MiniJSON;

public class NetworkHandler : SceneSingleton<NetworkHandler>
{
	#region Field
	/// <summary>
	/// Base URL; each endpoint name such as "version.jsp" is appended to it directly, so it must
	/// end with a slash.
	/// </summary>
	public static string SERVER_IP = "https://game-server.example/minesweeper/api/";

	/// <summary>
	/// Pending callbacks keyed by transaction id; an entry lives from the request call until its
	/// coroutine has delivered the result.
	/// </summary>
	protected Dictionary<int, OnNetworkResult>	dicTransaction;
	/// <summary>
	/// Static, so ids keep increasing across every NetworkHandler instance: the first request gets
	/// 0, the next 1, and so on.
	/// </summary>
	protected static int						_transation_id = 0;		// transaction id (atomic increment)

	#endregion

	#region Property
	#endregion

	#region Method
	void Awake()
	{
		dicTransaction = new Dictionary<int, OnNetworkResult>();
	}

	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	}

	/// <summary>
	/// Adds "platform" and "version" on every call, and adds "userid" and "session_token" only when
	/// UserDataManager holds non-empty values. It uses Dictionary.Add, so calling it on a
	/// dictionary that already has one of these keys throws ArgumentException.
	/// </summary>
	void getDefaultParam(Dictionary<string, object> dicParam)
	{
		dicParam.Add("platform", "GL");		// platform

		string uid = SceneSingleton<UserDataManager>.Instance.UID;
		if (string.IsNullOrEmpty(uid) == false)
		{
			dicParam.Add("userid", uid);	// user id
		}


		dicParam.Add("version", Config.CLIENT_VERSION);	// client version

		if (string.IsNullOrEmpty(SceneSingleton<UserDataManager>.Instance.sessionToken) == false)
		{
			dicParam.Add("session_token", SceneSingleton<UserDataManager>.Instance.sessionToken); // session token
		}
	}

	#endregion Method

	#region network
	public void version(OnNetworkResult responseCallback)
	{
		Debug.Log("NetworkHandler::version()");

		Dictionary<string, object> dicParam = new Dictionary<string, object>();
		getDefaultParam(dicParam);

		string token = Json.Serialize(dicParam);

		WWWForm wwwForm = new WWWForm();
		wwwForm.AddField("token", token);
		wwwForm.AddField("d", "y");

		// Post-increment: this request takes the current counter value and the next request gets
		// one more.
		int tid = _transation_id++;
		dicTransaction.Add(tid, responseCallback);

		StartCoroutine(coroutineNetworkHandler(tid, "version.jsp", wwwForm));
	}

	public void access(string access_token, string user_id, string user_name, OnNetworkResult responseCallback)
	{
		Debug.Log("NetworkHandler::access()");

		// 비행기모드
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			Debug.Log("Please check network connection!!");

			NetworkResult networkResult = new NetworkResult();
			networkResult._code = "999";
			networkResult._success = false;

			responseCallback(networkResult);

			return;
		}

		Dictionary<string, object> dicParam = new Dictionary<string, object>();
		getDefaultParam(dicParam);

		// The stored uid may already have been added by getDefaultParam; it must be removed first,
		// because Add throws on a duplicate key. The caller's user_id then takes its place.
		if (dicParam.ContainsKey("userid") == true)
		{
			dicParam.Remove("userid");
		}
		dicParam.Add("userid", user_id);

		dicParam.Add("username", user_name);

		string token = Json.Serialize(dicParam);

		WWWForm wwwForm = new WWWForm();
		wwwForm.AddField("token", token);
		wwwForm.AddField("d", "y");

		int tid = _transation_id++;
		dicTransaction.Add(tid, responseCallback);

		StartCoroutine(coroutineNetworkHandler(tid, "access.jsp", wwwForm));
	}

	public void selectNationRecords(string nation, OnNetworkResult responseCallback)
	{
		Debug.Log("NetworkHandler::selectNationRecords(" + nation + ")");

		Dictionary<string, object> dicParam = new Dictionary<string, object>();
		getDefaultParam(dicParam);

		dicParam.Add("nation", nation);

		string token = Json.Serialize(dicParam);

		WWWForm wwwForm = new WWWForm();
		wwwForm.AddField("token", token);
		wwwForm.AddField("d", "y");

		int tid = _transation_id++;
		dicTransaction.Add(tid, responseCallback);

		StartCoroutine(coroutineNetworkHandler(tid, "selectNationRecords.jsp", wwwForm));
	}

	public void selectUserDataForMobile(OnNetworkResult responseCallback)
	{
		Debug.Log("NetworkHandler::selectUserDataForMobile()");

		// 비행기모드
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			Debug.Log("Please check network connection!!");

			NetworkResult networkResult = new NetworkResult();
			networkResult._code = "999";
			networkResult._success = false;

			responseCallback(networkResult);

			return;
		}

		Dictionary<string, object> dicParam = new Dictionary<string, object>();
		getDefaultParam(dicParam);

		// Here the userid is dropped and not replaced, so the request carries no "userid";
		// "session_token" is still sent if one is set.
		if (dicParam.ContainsKey("userid") == true)
		{
			dicParam.Remove("userid");
		}

		string token = Json.Serialize(dicParam);

		WWWForm wwwForm = new WWWForm();
		wwwForm.AddField("token", token);
		wwwForm.AddField("d", "y");

		int tid = _transation_id++;
		dicTransaction.Add(tid, responseCallback);

		StartCoroutine(coroutineNetworkHandler(tid, "selectUserDataForMobile.jsp", wwwForm));
	}

	public void updateNationRecordForMobile(List<ClearNationData> listClearNation, OnNetworkResult responseCallback)
	{
		Dictionary<string, object> dicParam = new Dictionary<string, object>();
		getDefaultParam(dicParam);

		// Parallel lists: nations[i] and records[i] come from the same ClearNationData, so the
		// server receives two arrays of equal length in list order.
		List<string> nations = new List<string>();
		List<double> records = new List<double>();

		foreach (ClearNationData clearNationData in listClearNation)
		{
			nations.Add(clearNationData.nation);
			records.Add(clearNationData.time);
		}

		dicParam.Add("username", SceneSingleton<UserDataManager>.Instance.UNick);
		dicParam.Add("nations", nations);
		dicParam.Add("records", records);

		string token = Json.Serialize(dicParam);

		WWWForm wwwForm = new WWWForm();
		wwwForm.AddField("token", token);
		wwwForm.AddField("d", "y");

		int tid = _transation_id++;
		dicTransaction.Add(tid, responseCallback);

		StartCoroutine(coroutineNetworkHandler(tid, "updateNationRecordForMobile.jsp", wwwForm));
	}

	public void updateNationRecordWithReplay(ClearNationData clearNationData, string replayData, bool isCompressed, OnNetworkResult responseCallback)
	{
		Dictionary<string, object> dicParam = new Dictionary<string, object>();
		getDefaultParam(dicParam);

		dicParam.Add("username", SceneSingleton<UserDataManager>.Instance.UNick);
		dicParam.Add("nation", clearNationData.nation);
		dicParam.Add("record", clearNationData.time);
		dicParam.Add("replay", replayData);
		// Sent as the string "1" or "0", not as a JSON boolean.
		dicParam.Add("iscompressed", (isCompressed == true) ? "1" : "0");

		string token = Json.Serialize(dicParam);

		WWWForm wwwForm = new WWWForm();
		wwwForm.AddField("token", token);
		wwwForm.AddField("d", "y");

		int tid = _transation_id++;
		dicTransaction.Add(tid, responseCallback);

		StartCoroutine(coroutineNetworkHandler(tid, "updateNationRecordWithReplay.jsp", wwwForm));
	}

	public void updatePropertyForMobile(int mine, int star, OnNetworkResult responseCallback)
	{
		Dictionary<string, object> dicParam = new Dictionary<string, object>();
		getDefaultParam(dicParam);

		dicParam.Add("mine", mine);
		dicParam.Add("star", star);

		string token = Json.Serialize(dicParam);

		WWWForm wwwForm = new WWWForm();
		wwwForm.AddField("token", token);
		wwwForm.AddField("d", "y");

		int tid = _transation_id++;
		dicTransaction.Add(tid, responseCallback);

		StartCoroutine(coroutineNetworkHandler(tid, "updatePropertyForMobile.jsp", wwwForm));
	}

	/// <summary>
	/// The coroutine pauses at the yield until the WWW request finishes. The text is read before
	/// Dispose, because the object cannot be used afterwards. An empty or null reply, which covers
	/// a failed transfer with no body, becomes code "500" with _success false. A non-empty reply is
	/// trimmed and passed to the NetworkResult constructor.
	/// </summary>
	IEnumerator coroutineNetworkHandler(int tid, string method, WWWForm wwwForm)
	{
		string target_url = SERVER_IP + method;
		WWW www = new WWW(target_url, wwwForm);

		yield return www;

		string response = www.text;
		www.Dispose();

		// If the id is no longer registered, the reply is dropped and no callback runs.
		if (dicTransaction.ContainsKey(tid) == true)
		{
			OnNetworkResult responseDelegate = dicTransaction[tid];


			if (string.IsNullOrEmpty(response) == false)
			{
				NetworkResult networkResult = new NetworkResult(response.Trim());
				responseDelegate(networkResult);
			}
			else
			{
				NetworkResult networkResult = new NetworkResult();
				networkResult._code = "500";
				networkResult._success = false;
				responseDelegate(networkResult);
			}

			// Removed only after the callback returns. A callback that starts a new request is
			// unaffected, because that request gets a different id.
			dicTransaction.Remove(tid);
		}
	}

	public void selectNationReplayData(RankUser rankuser, OnNetworkResult responseCallback)
	{
		Debug.Log("NetworkHandler::selectNationReplayData(" + rankuser.recordIndex + ")");

		Dictionary<string, object> dicParam = new Dictionary<string, object>();
		getDefaultParam(dicParam);

		dicParam.Add("nation", rankuser.nation);
		// As in access, the sender's own userid is replaced, this time by the ranked user's id, so
		// the request names whose replay to fetch; "index" selects the record.
		if (dicParam.ContainsKey("userid") == true)
		{
			dicParam.Remove("userid");
		}
		dicParam.Add("userid", rankuser.userId);
		dicParam.Add("index", rankuser.recordIndex);		// index of recordarray


		string token = Json.Serialize(dicParam);

		WWWForm wwwForm = new WWWForm();
		wwwForm.AddField("token", token);
		wwwForm.AddField("d", "y");

		int tid = _transation_id++;
		dicTransaction.Add(tid, responseCallback);

		StartCoroutine(coroutineNetworkHandler(tid, "selectNationReplayData.jsp", wwwForm));
	}
	#endregion

}
