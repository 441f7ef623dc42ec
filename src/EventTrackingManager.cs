/*
 * Sends Facebook App Events for UI and game actions. Awake starts the Facebook SDK, or reports an
 * app activation if it is already running. Each public method then logs one named event with a
 * value of 1 and, for most, a parameter dictionary; event names are either fixed strings or built
 * from the caller's argument.
 */
using UnityEngine;
using Facebook.Unity;
using System.Collections.Generic;

public class EventTrackingManager : SceneSingleton<EventTrackingManager>  {

	# region Unity lifecycle
   
	void Start() {
	
	}
	
	void Update() {

	}
	
	void Awake() {
		// FB.Init completes asynchronously, so the activation event is sent from InitCallback
		// rather than right after the call.
		if (!FB.IsInitialized) {
			// Initialize the Facebook SDK
			FB.Init(InitCallback, null);
		} else {
			// Already initialized, signal an app activation App Event
			FB.ActivateApp();
		}
	}

	private void InitCallback ()
    {
        // On failure the SDK stays uninitialized and only a log line records it.
        if (FB.IsInitialized) {
            // Signal an app activation App Event
            FB.ActivateApp();
        } else {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }

	
	#endregion


	public void Event_UI_View_Category(string category)	// 탭 선택
	{
		// https://developers.facebook.com/docs/app-events/getting-started-app-events-android
		// 앱 이벤트는 앱의 선호도, 사용자 행동에 대한 정보를 마케팅 전략의 기반으로 사용합니다. 또한 전반적인 광고 성과 측정 및 최적화에도 사용됩니다. 앱 이벤트를 통해 다음을 수행할 수 있습니다.
		
		string eventName = string.Format("ui_view_{0}", category);

		// The category is both part of the event name and a parameter: "shop" gives event
		// "ui_view_shop" with category "shop".
		FB.LogAppEvent(
			eventName,
			1,
			new Dictionary<string, object>() {
			{ "category", category} }
		);

	}

	public void Event_UI_Click_Coin(string coin)	// 구매창 코인별 클릭
	{
		// A coin argument "100" is sent as category "coin_100" under the fixed name ui_click_coin.
		string category = string.Format("coin_{0}", coin);

		FB.LogAppEvent(
			"ui_click_coin",
			1,
			new Dictionary<string, object>() {
			{ "category", category} }
		);
	}


	public void Event_UI_Purchage_Coin(string coin)	// 구매창 코인별 구매
	{
		// Uses the same "coin_" prefix as the click event, so clicks and purchases of one coin
		// share a category value.
		string category = string.Format("coin_{0}", coin);
		
		FB.LogAppEvent(
			"ui_purchage_coin",
			1,
			new Dictionary<string, object>() {
			{ "category", category} }
		);
	}


	public void Event_UI_Free_Coin()	// 광고시청 코인 지급
	{		
		// Logged with no parameters, so only how often it happens is recorded.
		FB.LogAppEvent(
			"ui_free_coin",
			1
			);
	}


	public void Event_UI_Click_Banner(string category, string banner)	// 배너 클릭
	{
		// category picks the event name and banner goes in "name": "main" and "sale" give
		// ui_click_main_banner with name "sale".
		string eventName = string.Format("ui_click_{0}_banner", category);
		
		FB.LogAppEvent(
			eventName,
			1,
			new Dictionary<string, object>() {
			{ "name", banner} }
		);
	}

	/// <summary>
	/// Sends both place and stage as parameters.
	/// </summary>
	public void Event_Game_Click(string stage, string place) 
	{
		FB.LogAppEvent(
			"game_click",
			1,
			new Dictionary<string, object>() {
			{ "place", place},
			{ "stage", stage} }
			);
	}
    public void Event_Game_Unlock(string type, string place, string stage)
    {
        FB.LogAppEvent(
            "game_unlock",
            1,
            new Dictionary<string, object>() {
            { "type", type},
            { "place", place},
            { "stage", stage} }
            );
    }
	/// <summary>
	/// start, fail, abandon, success, retry, like, unlike and share all send a fixed name with
	/// stage as the only parameter.
	/// </summary>
	public void Event_Game_Start(string stage)
	{
		FB.LogAppEvent(
			"game_start",
			1,
			new Dictionary<string, object>() {
				{ "stage", stage} }
		   );
	}

	public void Event_Game_Fail(string stage)
	{
		FB.LogAppEvent(
			"game_fail",
			1,
			new Dictionary<string, object>() {
				{ "stage", stage} }
			);
	}

	
	public void Event_Game_Abandon(string stage)
	{
		FB.LogAppEvent(
			"game_abandon",
			1,
			new Dictionary<string, object>() {
				{ "stage", stage} }
			);
	}


	public void Event_Game_Success(string stage)
	{
		FB.LogAppEvent(
			"game_success",
			1,
			new Dictionary<string, object>() {
				{ "stage", stage} }
		   );
	}

	public void Event_Game_Retry(string stage)
	{
		FB.LogAppEvent(
			"game_retry",
			1,
			new Dictionary<string, object>() {
				{ "stage", stage} }
			);
	}


	/// <summary>
	/// Keyed by type rather than stage.
	/// </summary>
	public void Event_Game_Undo(string type)
	{
		FB.LogAppEvent(
			"game_undo",
			1,
			new Dictionary<string, object>() {
				{ "type", type} }
		    );
	}


	public void Event_Game_Like(string stage)
	{
		FB.LogAppEvent(
			"game_like",
			1,
			new Dictionary<string, object>() {
				{ "stage", stage} }
		   );
	}


	public void Event_Game_UnLike(string stage)
	{
		FB.LogAppEvent(
			"game_unlike",
			1,
			new Dictionary<string, object>() {
				{ "stage", stage} }
		    );
	}


	public void Event_Game_Share(string stage)
	{
		FB.LogAppEvent(
			"game_share",
			1,
			new Dictionary<string, object>() {
				{ "stage", stage} }
		   );
	}


	/// <summary>
	/// Like ui_free_coin, sent without parameters.
	/// </summary>
	public void Event_Game_Seemore()
	{
		FB.LogAppEvent(
			"game_seemore",
			1
		);
	}
}
