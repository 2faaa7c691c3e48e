/*
 * Drives the game's global lifecycle as a static class. Init runs once: it starts the UI, PERF and
 * SOUND systems, binds every data table from Resources, and fills the device login fields. Update
 * then ticks PERF, EFF, UI and SOUND each frame until Terminate. Scene changes go through
 * ChangeScene, which ends the current framework first. The Android section, started by
 * CheckAndroidModule, wires billing, Google Play sign-in, saved games, leaderboards, achievements
 * and analytics through plugin singletons and events. Purchases go through purchase, which
 * consumes an owned copy of a SKU before buying again and holds one result callback at a time.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using System.Xml.Serialization;

using UnionAssets.FLE;

public static class MANAGER
{
	/// <summary>
	/// Guards Init so that repeated calls do nothing.
	/// </summary>
	static bool m_isInitialized = false;
	/// <summary>
	/// Once Terminate sets this, Update stops ticking every subsystem; nothing here clears it
	/// again.
	/// </summary>
	static bool m_isTerminated = false;
	
	static string m_google_analytics_trackingID = "YOUR_GA_TRACKING_ID";
	static string m_current_scene = string.Empty;
	/// <summary>
	/// Lets CheckShowAds open the ads bonus panel at most once per run.
	/// </summary>
	static bool m_is_show_ads = false;
	
	/// <summary>
	/// ChangeScene and OnApplicationQuit call EndScene on this framework and then clear it.
	/// </summary>
	public static IFrameWork CurrentFrameWork { get; set; }
	
	public static void Init ()
	{
		if (!m_isInitialized) {
			Debug.Log ("========= Game Manager Init");

			// The flag is raised before the setup calls, so an Init reached again during setup
			// also returns without doing any work.
			m_isInitialized = true;
			PreInit ();
			BindDataTableAll ();
			InitSystem ();
		}
	}

	public static void Terminate ()
	{
		// The flag is set first so later Update calls do nothing; the Android listeners are
		// removed before Application.Quit.
		m_isTerminated = true;

		TerminateAndroid ();
		Application.Quit ();
	}
	
	static void PreInit ()
	{
		UI.OnPreInit ();
		PERF.Init ();
		SOUND.Init ();
	}

	static void InitSystem ()
	{
		// Disable background running feature
		Application.runInBackground = false;

		// Set Device User Key
		CFG.LOGIN.userKey = SystemInfo.deviceUniqueIdentifier;
		// platform is filled with the device model string, next to a user key taken from the
		// device's unique identifier.
		CFG.LOGIN.platform = SystemInfo.deviceModel;

		// UnityAds Initialize
		UnityEngine.Advertisements.Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);
	}

	/// <summary>
	/// Each table is loaded as a TextAsset from Resources/Table and passed to the matching ITable
	/// singleton; Item, Enemy_Ability and Stage get an empty second argument. A missing asset
	/// leaves data null, so data.text throws and the remaining tables are not bound. TEXT.Bind runs
	/// last.
	/// </summary>
	static void BindDataTableAll ()
	{
		TextAsset data = Resources.Load ("Table/Table_Body") as TextAsset;	
		TABLE.ITable<INFO.BODY, INFO.BodyInfo>.Inst.BindFromString (data.text, "Body");
										
		data = Resources.Load ("Table/Table_Weapon") as TextAsset;	
		TABLE.ITable<INFO.WEAPON, INFO.WeaponInfo>.Inst.BindFromString (data.text, "Weapon");

		data = Resources.Load ("Table/Table_Drone") as TextAsset;	
		TABLE.ITable<INFO.DRONE, INFO.DroneInfo>.Inst.BindFromString (data.text, "Drone");

		data = Resources.Load ("Table/Table_Booster") as TextAsset;	
		TABLE.ITable<INFO.BOOSTER, INFO.BoosterInfo>.Inst.BindFromString (data.text, "Booster");

		data = Resources.Load ("Table/Table_Item") as TextAsset;	
		TABLE.ITable<INFO.ITEM, INFO.ItemInfo>.Inst.BindFromString (data.text, "");

		data = Resources.Load ("Table/Table_Enemy_Ability") as TextAsset;	
		TABLE.ITable<INFO.ENEMY_ABILITY, INFO.EnemyAbilityInfo>.Inst.BindFromString (data.text, "");

		data = Resources.Load ("Table/Table_Enemy") as TextAsset;	
		TABLE.ITable<INFO.ENEMY, INFO.EnemyInfo>.Inst.BindFromString (data.text, "Enemy");

		data = Resources.Load ("Table/Table_Stage") as TextAsset;	
		TABLE.ITable<INFO.STAGE, INFO.StageInfo>.Inst.BindFromString (data.text, "");

		data = Resources.Load ("Table/Table_Buff") as TextAsset;	
		TABLE.ITable<INFO.BUFF, INFO.BuffInfo>.Inst.BindFromString (data.text, "Buff");

		data = Resources.Load ("Table/Table_Cell") as TextAsset;
		TABLE.ITable<INFO.CELL, INFO.CellInfo>.Inst.BindFromString (data.text, "Cell");

		data = Resources.Load ("Table/Table_Mission") as TextAsset;
		TABLE.ITable<INFO.MISSION, INFO.MissionInfo>.Inst.BindFromString (data.text, "Mission");

		TEXT.Bind ();
	}

	/// <summary>
	/// Returns the text of a resource at any Resources path. A missing or non-text asset leaves
	/// data null, so reading text throws.
	/// </summary>
	public static string GetTableString (string path)
	{
		TextAsset data = Resources.Load (path, typeof(TextAsset)) as TextAsset;
		return data.text;
	}
	
	//
	// Scene Management
	//
	public static void SceneToLobby ()
	{
		ChangeScene ("Scene_Lobby");
	}
	
	public static void SceneToPlay ()
	{
		ChangeScene ("Scene_Play");
	}
	
	/// <summary>
	/// The old framework's EndScene runs before the new level is requested. m_current_scene is
	/// recorded first, so IsLobby already reflects the target scene.
	/// </summary>
	public static void ChangeScene (string sceneName)
	{
		if (CurrentFrameWork != null) {
			CurrentFrameWork.EndScene ();
			CurrentFrameWork = null;
		}

		m_current_scene = sceneName;
		Application.LoadLevel (sceneName);
	}
	
	/// <summary>
	/// Compares against the last name given to ChangeScene, so it stays false until a scene change
	/// has gone through this class.
	/// </summary>
	public static bool IsLobby {
		get{
			return m_current_scene == "Scene_Lobby";
		}
	}

	public static void OnInitScene ()
	{
		UI.InitScene ();
	}
	
	public static void OnTerminateScene ()
	{
		UI.TerminateScene ();
	}
	
	/// <summary>
	/// Does nothing after Terminate; otherwise each subsystem is ticked with the same frame delta.
	/// </summary>
	public static void Update ()
	{
		if (!m_isTerminated) {
			float deltaTime = Time.deltaTime;
			PERF.Process (deltaTime);
			EFF.Process (deltaTime);
			UI.Process (deltaTime);
			SOUND.Process (deltaTime);
		}
	}
	
	static void OnConnected (bool isConnected)
	{
		Debug.Log ("==== OnConnected : " + isConnected);
	}

	public static bool IsAvailableNetwork {
		get {
			// Only NotReachable counts as offline. This reports reachability, not a working
			// connection.
			return Application.internetReachability != NetworkReachability.NotReachable;
		}
	}

	/// <summary>
	/// Shows the panel once per run. For example, CheckShowAds(50) opens the panel bound to 50, and
	/// a later CheckShowAds(100) does nothing, even if the panel was closed.
	/// </summary>
	public static void CheckShowAds (int bonus_cell)
	{
		if (!m_is_show_ads) {
			m_is_show_ads = true;
			Panel_AdsBonus pnl = UI.SetVisiblePanel<Panel_AdsBonus> (true);
			pnl.BindInfo (bonus_cell);
		}
	}

	public static void OnApplicationPause (bool isPaused)
	{
	}
	
	public static void OnApplicationFocus (bool isFocused)
	{
	}

	/// <summary>
	/// Ends the current framework when the app quits, so scene cleanup also runs outside
	/// ChangeScene.
	/// </summary>
	public static void OnApplicationQuit ()
	{
		if (CurrentFrameWork != null) {
			CurrentFrameWork.EndScene ();
			CurrentFrameWork = null;
		}
	}

	//
	// System - Android
	//

	static bool m_isInited_android = false;
	/// <summary>
	/// Set when billing setup reports back, whether it succeeded or failed. IsInited_Billing
	/// becomes true only after the products load successfully.
	/// </summary>
	static bool m_isComplete_Module = false;

	static bool m_isInited_billing = false;
	/// <summary>
	/// Only one pending purchase callback and one pending consume callback are kept; each is
	/// cleared after it fires.
	/// </summary>
	static CallbackOnPurchase m_on_purchase = null;
	static CallbackOnConsume m_on_consume = null;

	/// <summary>
	/// Blocks a second purchase while one is pending; it is cleared in OnProductPurchased.
	/// </summary>
	static bool m_is_billing_progress = false;

	public static bool IsInited_Billing {
		get { return m_isInited_billing; }
	}
	public static bool IsComplete_Module {
		get { return m_isComplete_Module; }
	}

	/// <summary>
	/// Runs the Android setup at most once per run. Purchase and consume results reach this class
	/// only after this call has subscribed the billing events.
	/// </summary>
	public static void CheckAndroidModule ()
	{
		if (!m_isInited_android) {
			m_isInited_android = true;
			InitModule_Android ();
		}
	}


	static void InitModule_Android ()
	{
		InitAndroid_Billing ();
		InitAndroid_PlayService ();
		InitAndroid_Analytics ();
	}

	/// <summary>
	/// The handlers are attached before loadStore starts the store connection, so
	/// OnBillingConnected can receive the setup result.
	/// </summary>
	static void InitAndroid_Billing ()
	{
		AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;
		AndroidInAppPurchaseManager.ActionProductConsumed += OnProductConsumed;
		AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;

		AndroidInAppPurchaseManager.instance.loadStore ();
	}

	public delegate void CallbackOnPurchase (BillingResult result);
	public delegate void CallbackOnConsume (BillingResult result);

	/// <summary>
	/// A purchase already in progress is rejected: the wait UI is released, BILLING_FAILED is
	/// shown, and callback is never called. Otherwise an owned copy of SKU is consumed first, and
	/// buying starts only if the consume succeeds. A failed consume hands its result to callback.
	/// </summary>
	public static void purchase (string SKU, CallbackOnPurchase callback)
	{
		if (m_is_billing_progress) {
			UI.ReleaseWait ();
			UI.MessageBox ("BILLING_FAILED");
			return;
		} else
			m_is_billing_progress = true;

		// already purchased case
		bool is_already_bought = false;
		// A match means the inventory still lists the SKU as purchased, so it is consumed before
		// being bought again.
		foreach (GooglePurchaseTemplate item in AndroidInAppPurchaseManager.instance.inventory.purchases) {
			if (item.SKU == SKU) {
				is_already_bought = true;
				break;
			}
		}

		if (is_already_bought) {
			consume (SKU, delegate(BillingResult result) {
				if (result.isSuccess)
					OnPurchase(SKU, callback);
				else
					callback(result);
			});
		} else
			OnPurchase (SKU, callback);
	}

	/// <summary>
	/// Storing the callback replaces any earlier one that was not yet called.
	/// </summary>
	static void OnPurchase (string SKU, CallbackOnPurchase callback)
	{
		m_on_purchase = callback;
		AndroidInAppPurchaseManager.instance.purchase (SKU);
	}

	/// <summary>
	/// The callback fires only on a successful consume; on failure OnProductConsumed shows an error
	/// message instead.
	/// </summary>
	public static void consume (string SKU, CallbackOnConsume callback)
	{
		m_on_consume = callback;
		AndroidInAppPurchaseManager.instance.consume (SKU);
	}

	/// <summary>
	/// Calls and clears the stored callback for every result, success or failure, then releases the
	/// pending-purchase lock.
	/// </summary>
	static void OnProductPurchased (BillingResult result)
	{
		if (m_on_purchase != null) {
			m_on_purchase (result);
			m_on_purchase = null;
		}

		if (result.isSuccess) {
			Debug.Log ("Purchased Responce: " + result.response.ToString() + " " + result.message);
		}

		m_is_billing_progress = false;
	}

	static void OnProductConsumed (BillingResult result)
	{
		if (result.isSuccess) {
			if (m_on_consume != null) {
				m_on_consume (result);
				m_on_consume = null;
			}
		} else {
			UI.MessageBoxString ("Error : Product consume failed");
		}

		Debug.Log ("Cousume Responce: " + result.response.ToString() + " " + result.message);
	}

	/// <summary>
	/// Marks the module complete for any result and detaches itself so it runs only once. Product
	/// details are requested, and listened for, only when the setup succeeded.
	/// </summary>
	static void OnBillingConnected (BillingResult result)
	{
		m_isComplete_Module = true;
		AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;
		if (result.isSuccess) {
			AndroidInAppPurchaseManager.instance.retrieveProducDetails ();
			AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetrieveProductsFinished;
		}

		Debug.Log ("Connection Responce: " + result.response.ToString() + " " + result.message);
	}

	/// <summary>
	/// Billing counts as ready only here, after the product details load. An open shop panel is
	/// invalidated so it can show the loaded products.
	/// </summary>
	static void OnRetrieveProductsFinished (BillingResult result)
	{
		AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetrieveProductsFinished;
		if (result.isSuccess) {
			m_isInited_billing = true;
			
			
			Debug.Log ("Loaded products names");
			foreach (GoogleProductTemplate tpl in AndroidInAppPurchaseManager.instance.inventory.products) {
				Debug.Log (tpl.title);
				Debug.Log (tpl.originalJson);
			}

			if (UI.GetPanel<UIPanel_Lobby_Shop> ())
				UI.GetPanel<UIPanel_Lobby_Shop> ().Invalidate ();
		}
		
		Debug.Log ("Connection Responce: " + result.response.ToString() + " " + result.message);
	}

	/// <summary>
	/// Registers the connection, token, account and saved-game listeners. Then it treats an
	/// existing connection as a fresh sign-in, or reconnects when the config remembers an earlier
	/// Google Play sign-in.
	/// </summary>
	static void InitAndroid_PlayService ()
	{
		SA_Singleton<GooglePlayConnection>.instance.addEventListener ("player_connected", 			OnPlayerConnected);
		SA_Singleton<GooglePlayConnection>.instance.addEventListener ("player_disconnected", 		OnPlayerDisconnected);
		SA_Singleton<GooglePlayConnection>.instance.addEventListener ("connection_result_received", OnConnectionResult);
		GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;


		GooglePlayManager.ActionOAuthTokenLoaded += ActionOAuthTokenLoaded;
		GooglePlayManager.ActionAvailableDeviceAccountsLoaded += ActionAvailableDeviceAccountsLoaded;

		InitAndroid_SavedGame ();

		if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED) {
			OnPlayerConnected ();
		} else if (CFG.LOGIN.is_connected_googleplay) {
			PlayService_Connect ();
		}
	}
	
	/// <summary>
	/// Detaches the Play listeners added at startup, skipping any singleton that is already
	/// destroyed.
	/// </summary>
	static void TerminateAndroid ()
	{
		if (!SA_Singleton<GooglePlayConnection>.IsDestroyed) {
			SA_Singleton<GooglePlayConnection>.instance.removeEventListener ("player_connected", 				OnPlayerConnected);	
			SA_Singleton<GooglePlayConnection>.instance.removeEventListener ("player_disconnected", 			OnPlayerDisconnected);	
			SA_Singleton<GooglePlayConnection>.instance.removeEventListener ("connection_result_received", 	OnConnectionResult);	
		}

		if (!SA_Singleton<GooglePlayManager>.IsDestroyed) {
			GooglePlayManager.ActionAvailableDeviceAccountsLoaded -= ActionAvailableDeviceAccountsLoaded;
			GooglePlayManager.ActionOAuthTokenLoaded -= ActionOAuthTokenLoaded;
		}
	}

	public static void PlayService_Connect ()
	{
		SA_Singleton<GooglePlayConnection>.instance.connect ();
	}

	/// <summary>
	/// Works as a sign-in toggle. When not connected, it starts a connection whose success later
	/// arrives through OnPlayerConnected.
	/// </summary>
	public static void PlayService_ToggleConnect ()
	{
		if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED) {
			// The default account and the saved sign-in are cleared before disconnecting.
			AN_GMSGeneralProxy.clearDefaultAccount ();
			CFG.LOGIN.is_connected_googleplay = false;
			CFG.FILE.SaveConfig ();
			SA_Singleton<GooglePlayConnection>.instance.disconnect ();
		} else {
			PlayService_Connect ();
		}
	}

	static void OnPlayerDisconnected ()
	{
		if (UI.GetPanel<UIPanel_Lobby_Main>())
			UI.GetPanel<UIPanel_Lobby_Main>().Invalidate();

		if (UI.GetPanel<UIPanel_Lobby_Option>())
			UI.GetPanel<UIPanel_Lobby_Option>().Invalidate();
	}

	/// <summary>
	/// Refreshes the lobby main and option panels if they exist.
	/// </summary>
	static void OnPlayerConnected ()
	{
		InitAndroid_Leaderboard ();

		if (UI.GetPanel<UIPanel_Lobby_Main>())
			UI.GetPanel<UIPanel_Lobby_Main>().Invalidate();

		if (UI.GetPanel<UIPanel_Lobby_Option>())
			UI.GetPanel<UIPanel_Lobby_Option>().Invalidate();

		// The signed-in flag is saved only when it changes, so InitAndroid_PlayService reconnects
		// on the next startup.
		if (!CFG.LOGIN.is_connected_googleplay) {
			CFG.LOGIN.is_connected_googleplay = true;
			CFG.FILE.SaveConfig();
		}
	}

	static void OnConnectionResult (CEvent e)
	{

	}

	static void ActionConnectionResultReceived (GooglePlayConnectionResult result)
	{
		if (result.IsSuccess) {
			Debug.Log ("Connected!");
		} else {
			Debug.Log ("Cnnection failed with code : " + result.code.ToString ());
		}
		
		SA_StatusBar.text = "ConnectionResult : " + result.code.ToString ();
	}

	private static void ActionOAuthTokenLoaded (string token)
	{
		AN_PoupsProxy.showMessage ("Token Loaded", SA_Singleton<GooglePlayManager>.instance.loadedAuthToken);
	}


	private static void ActionAvailableDeviceAccountsLoaded (List<string> accounts)
	{
		string message = "Device contains following google accounts:\n";

		foreach (string acc in SA_Singleton<GooglePlayManager>.instance.deviceGoogleAccountList) {
			message += acc + "\n";
		}

		// Choosing Yes signs in with deviceGoogleAccountList[0], so that list must not be empty.
		AndroidDialog dialog = AndroidDialog.Create ("Accounts Loaded", message, "Sign With Fitst one", "Do Nothing");
		dialog.OnComplete += SignDialogComplete;
	}

	private static void SignDialogComplete (AndroidDialogResult res)
	{
		if (res == AndroidDialogResult.YES) {
			SA_Singleton<GooglePlayConnection>.instance.connect (SA_Singleton<GooglePlayManager>.instance.deviceGoogleAccountList [0]);
		}
	}

	//
	// Saved Games - Android
	//
	
	static void InitAndroid_SavedGame ()
	{
		GooglePlaySavedGamesManager.ActionNewGameSaveRequest += ActionNewGameSaveRequest;
		GooglePlaySavedGamesManager.ActionConflict += ActionConflict;
	}
	
	
	//*********** SAVED GAMES API *********
	
	private static void ActionNewGameSaveRequest ()
	{
		AndroidMessage.Create ("Result", "New Game Save Request");
		
	}
	
	private static void ActionConflict (GP_SnapshotConflict result)
	{
		Debug.Log ("Conflict Detected: ");

		// choose the most recently modified snapshot
		GP_Snapshot snapshot = result.Snapshot;
		GP_Snapshot conflictingSnapshot = result.ConflictingSnapshot;
		GP_Snapshot chosen = snapshot;
		// Strict less-than keeps Snapshot when the timestamps are equal. With 100 against 200, the
		// conflicting snapshot is chosen.
		if (snapshot.meta.LastModifiedTimestamp < conflictingSnapshot.meta.LastModifiedTimestamp)
			chosen = conflictingSnapshot;

		// resolve conflict by choosing snapshot from outside
		result.Resolve (chosen);
	}
	
	static void InitAndroid_Leaderboard ()
	{
	}

	static string m_leaderboard_highscore_ID = "YOUR_LEADERBOARD_ID";

	public static void ShowLeaderBoard ()
	{
		SA_Singleton<GooglePlayManager>.instance.ShowLeaderBoardById (m_leaderboard_highscore_ID);
	}

	
	/// <summary>
	/// Submits ACCOUNT.Score only while signed in, then asks for the all-time global player score
	/// to be refreshed. When not connected the score is dropped, not queued.
	/// </summary>
	public static void SubmitScore ()
	{
		if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED) {
			SA_Singleton<GooglePlayManager>.instance.SubmitScoreById (m_leaderboard_highscore_ID, ACCOUNT.Score.Value);
			SA_Singleton<GooglePlayManager>.instance.UpdatePlayerScore (
				m_leaderboard_highscore_ID, 
				GPBoardTimeSpan.ALL_TIME, 
				GPCollectionType.GLOBAL);
		}
	}

	public static void ResetScore ()
	{
	}
	
	static void InitAndroid_Achieve ()
	{

	}

	public static void ShowAchieve ()
	{
		SA_Singleton<GooglePlayManager>.instance.ShowAchievementsUI ();
	}

	public static void UnlockAchieve (string id)
	{
		SA_Singleton<GooglePlayManager>.instance.UnlockAchievementById (id);
	}

	public static void ResetAchieve ()
	{
		SA_Singleton<GooglePlayManager>.instance.ResetAchievement ("YOUR_ACHIEVEMENT_ID");
	}

	/// <summary>
	/// Opens a rate-us popup for the app's store page; OnRatePopUpClose removes its listener when
	/// it completes.
	/// </summary>
	public static void LinkRating ()
	{
		string AppURL = "market://details?id=com.obvetro.dbreaker";
		
		AndroidRateUsPopUp popup = AndroidRateUsPopUp.Create ("Rate Us", "Please check rate", AppURL);
		popup.addEventListener ("complete", OnRatePopUpClose);
	}
	
	static void OnRatePopUpClose (CEvent e)
	{
		(e.dispatcher as AndroidRateUsPopUp).removeEventListener ("complete", OnRatePopUpClose);
	}

	public static void LinkFaceBook ()
	{
	}
	
	//
	// GoogleAnalytics - Android
	//
	static void InitAndroid_Analytics ()
	{
		SA_Singleton<AndroidGoogleAnalytics>.instance.StartTracking ();
		SA_Singleton<AndroidGoogleAnalytics>.instance.SetTrackerID (m_google_analytics_trackingID);
	}

	public static void Analytics_View (string view_name)
	{
		SA_Singleton<AndroidGoogleAnalytics>.instance.SendView (view_name);
	}

	public static void Analytics_Event (string category, string action, string label)
	{
		SA_Singleton<AndroidGoogleAnalytics>.instance.SendEvent (category, action, label);
	}

	/// <summary>
	/// The plugin's SendTiming takes milliseconds before name, the reverse of this method's
	/// parameter order.
	/// </summary>
	public static void Analytics_Timing (string category, string name, long milliseconds)
	{
		SA_Singleton<AndroidGoogleAnalytics>.instance.SendTiming (category, milliseconds, name);
	}

	public static void Analytics_KeyValue (string key, string value)
	{
		SA_Singleton<AndroidGoogleAnalytics>.instance.SetKey (key, value);
	}

	/// <summary>
	/// Reports a cell purchase as one analytics transaction plus one item, priced from the store's
	/// product details. Nothing is sent when the product for info.key is unknown.
	/// </summary>
	public static void Analytics_Purchase (INFO.CellInfo info, BillingResult result)
	{
		GoogleProductTemplate product = AndroidInAppPurchaseManager.instance.inventory.GetProductDetails
			(info.key);
		if (product != null) {
			string transactionID = result.purchase.orderId;
			string currencyCode = product.priceCurrencyCode;
			string itemCode = result.purchase.SKU;
			float price = 0;
			// TryParse leaves price at 0 when the product's price string is not a plain number.
			float.TryParse (product.price, out price);

			SA_Singleton<AndroidGoogleAnalytics>.instance.CreateTransaction
				(transactionID, "In-app Store", price, 0.1f, 0.0f, currencyCode);
			SA_Singleton<AndroidGoogleAnalytics>.instance.CreateItem 
				(transactionID, product.title, itemCode, "Cell Shop", price, 1, currencyCode);
		}
	}
}
