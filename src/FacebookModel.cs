/*
 * Links the game to Facebook login and to a game server that stores per-language levels, coins and
 * an ad-removal flag. Login gets a Facebook access token, either an existing one or one from a
 * read-permission prompt. LoginMyServer then records the user id and sends the current local
 * snapshot with type "login". The reply can raise local levels, replace coins and remove ads
 * before InvokeLoginHanlder refreshes the UI and reports the result. Pausing or quitting calls
 * SynchronizeData, which sends the same snapshot with type "update" and ignores the reply.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using valnoVex;
using Model;
using wordScape.UI;

public class FacebookModel : SingletonMono<FacebookModel>
{
	/// <summary>
	/// Set by LoginMyServer and cleared in InvokeLoginHanlder when it has a callback; while it is
	/// true, Login returns early for a user already signed in to Facebook.
	/// </summary>
	private bool logging;
	
	/// <summary>
	/// Facebook user id of the login in progress, written to GameDataManager only after the server
	/// reports success.
	/// </summary>
	private string loginId;
	
	/// <summary>
	/// SynchronizeData compares the current snapshot with this to skip an update that would change
	/// nothing; while it is null the update is always sent.
	/// </summary>
	private UserInfo _lastUserInfo;

	/// <summary>
	/// JSON field names shared by the request built in GetUserInfo and the parsing of the server
	/// reply.
	/// </summary>
	private readonly string KEY_COINS = "coins";
	private readonly string KEY_IAP = "iap";
	private readonly string KEY_ID = "id";

	/// <summary>
	/// 设置FB初始化
	/// </summary>
	protected override void Init ()
	{
		// The SDK is initialised only once; later calls only log an app activation.
		if (!FB.IsInitialized) {
			FB.Init (OnInitComplete, OnHideUnity);
		} else {
			FB.ActivateApp ();
		}
	}

	private void OnInitComplete ()
	{
		if (FB.IsInitialized) {
			FB.ActivateApp ();
		}
	}

	/// <summary>
	/// Stops game time while the Facebook overlay hides the game and restores normal speed when the
	/// game is shown again.
	/// </summary>
	private void OnHideUnity (bool isGameShown)
	{
		if (!isGameShown) {
			Time.timeScale = 0;
		} else {
			Time.timeScale = 1;
		}
	}

	/// <summary>
	/// 登录FB
	/// </summary>
	/// <param name="loginAction">Login action.</param>
	public void Login (Action<bool> loginAction)
	{
		// Raised while the login runs; InvokeLoginHanlder clears it.
		WaitForAds.IAPing = true;

		if (FB.IsLoggedIn) {
			var aToken = AccessToken.CurrentAccessToken;
			
			// Prevents a second server login while one is pending or the game already holds a
			// stored login.
			if (logging || GameDataManager.getInstance ().IsLogined ()) {
				return;
			}
			
			if (!GameDataManager.getInstance ().IsLogined ()) {
				LoginMyServer (aToken, loginAction);
			}
		} else {
			// Asks for profile, email and friend-list read permissions; the SDK calls back once
			// the dialog closes.
			var perms = new List<string> () {"public_profile", "email", "user_friends"};
			FB.LogInWithReadPermissions (perms, result => {
				AuthCallback (result, loginAction);
			});
		}
	}

	private void AuthCallback (ILoginResult result, Action<bool> loginAction)
	{
		// Goes on to the server login if the SDK reports a session, or else if a token with a user
		// id still exists; otherwise it reports failure at once.
		if (FB.IsLoggedIn) {
			var aToken = AccessToken.CurrentAccessToken;
			
			LoginMyServer (aToken, loginAction);
		} else {
			var aToken = AccessToken.CurrentAccessToken;
			if (aToken != null && !string.IsNullOrEmpty (aToken.UserId)) {
				LoginMyServer (aToken, loginAction);
			} else {
				if (loginAction != null) {
					loginAction.Invoke (false);
				}
			}
		}
	}

	private void LoginMyServer (AccessToken aToken, Action<bool> loginAction)
	{
		// The id is kept here until InvokeLoginHanlder saves it on success.
		loginId = aToken.UserId;
		logging = true;
		
		GetUserInfo (aToken.UserId, GetCurrentUserInfo(), "login", loginAction);
	}

	/// <summary>
	/// get UserInfo
	/// </summary>
	private void GetUserInfo (string userId, UserInfo userInfo, string operatorType, Action<bool> loginAction = null)
	{
		// The request holds the id, one level_<name> field per language from US through DE in enum
		// order, then coins, iap and the operation type.
		var jObject = new JSONObject (JSONObject.Type.OBJECT);

		jObject.AddField (KEY_ID, userId);

		for (var lan = LanguageType.US; lan <= LanguageType.DE; lan++) {
			// LevelDictionary must contain every language in this range or the indexer throws;
			// GetCurrentUserInfo fills exactly this range.
			jObject.AddField (string.Format ("level_{0}", lan.GetName ()), userInfo.LevelDictionary [lan]);
		}

		jObject.AddField (KEY_COINS, userInfo.Coins);
		jObject.AddField (KEY_IAP, userInfo.Iap);

		jObject.AddField ("type", operatorType);

		var jsonString = jObject.ToString ();

		// The result is already URL-escaped, so it is appended to the query string as is.
		var info = encrypt (jsonString);
		
		StartCoroutine (HttpGet (ServerSetting.Address + "/cgi-bin/WordServer/cross.py?info=" + info, result => {
			// Update requests run without a callback: the reply is dropped and nothing is
			// reported.
			if (operatorType == "update") {
				return;
			}

			if (result.Sucess) {
				// An empty reply counts as success with nothing to merge.
				if (string.IsNullOrEmpty (result.Text)) {
					InvokeLoginHanlder (loginAction, true);
					return;
				}
				
				string text = decrypt (result.Text);
				
				var jObject2 = new JSONObject (text);

				if (!jObject2.IsObject) {
					InvokeLoginHanlder(loginAction, false);
					return;
				}
				
				// An error field does not stop the level and iap merge below, but the login is
				// then reported as failed.
				var containsError = jObject2.HasField ("error");

				var changed = false;

				for (var lan = LanguageType.US; lan <= LanguageType.DE; lan++) {
					var key = string.Format ("level_{0}", lan.GetName ());

					if (jObject2.HasField (key)) {
						var levelJObj = jObject2.GetField (key);
						
						if (!levelJObj.IsNumber) {
							continue;
						}

						var level = GameDataManager.getInstance ().GetLatestLevel (lan);
						// Server levels only raise local progress. For example, local US 5 with
						// server US 8 stores 8, while a server value of 3 is ignored.
						if (level >= levelJObj.i) {
							continue;
						}
						GameDataManager.getInstance ().SetLatestLevel ((int)levelJObj.i, lan);
						
						// Server coins are applied at most once, on the first language whose level
						// went up; if no level rose, local coins stay as they are.
						if (changed) {
							continue;
						}

						changed = true;

						if (jObject2.HasField (KEY_COINS)) {
							var coinsJObj = jObject2.GetField (KEY_COINS);
						
							if (coinsJObj.IsNumber) {
								var coins = (int)coinsJObj.i;
								GameDataManager.getInstance ().SetCoins (coins);
							}
						}
					}
				}

				if (jObject2.HasField (KEY_IAP)) {
					var iapJObj = jObject2.GetField (KEY_IAP);
					// An iap value of 1 turns ad removal on locally; other values never turn it
					// off.
					if (iapJObj.IsNumber && iapJObj.i == 1) {
						GameDataManager.getInstance ().SetRemoveAd ();
						ADManager.Instance.remove ();
					}
				}

				InvokeLoginHanlder (loginAction, !containsError);
			} else {
				InvokeLoginHanlder (loginAction, false);
			}
		}));
	}

	/// <summary>
	/// Encodes the text as UTF-8 Base64, reverses the characters before the first '=' while keeping
	/// the padding in place, then URL-escapes the result. For example, Base64 "abcd==" becomes
	/// "dcba==". decrypt undoes these steps in reverse order.
	/// </summary>
	private string encrypt (string text)
	{
		var bytes = System.Text.Encoding.UTF8.GetBytes (text);
		var base64String = Convert.ToBase64String (bytes);
			
		int index = base64String.IndexOf ("=", StringComparison.Ordinal);
		string result;
		if (index == -1) {
			result = Reverse (base64String);
		} else {
			result = Reverse (base64String.Substring (0, index)) + base64String.Substring (index);
		}
		
		result = WWW.EscapeURL (result);
		
		return result;
	}

	/// <summary>
	/// Undoes encrypt: it unescapes, reverses the part before the padding back, then Base64-decodes
	/// it as UTF-8. Text that is not valid Base64 after these steps makes Convert.FromBase64String
	/// throw FormatException.
	/// </summary>
	private string decrypt (string text)
	{
		var text1 = WWW.UnEscapeURL (text);
		int index = text1.IndexOf ("=", StringComparison.Ordinal);
		string text2;
		if (index == -1) {
			text2 = Reverse (text1);
		} else {
			text2 = Reverse (text1.Substring (0, index)) + text1.Substring (index);
		}
		return System.Text.Encoding.UTF8.GetString (Convert.FromBase64String (text2));
	}

	/// <summary>
	/// 用户登录回调
	/// </summary>
	/// <param name="action">Action.</param>
	/// <param name="success">If set to <c>true</c> success.</param>
	private void InvokeLoginHanlder (Action<bool> action, bool success)
	{
		WaitForAds.IAPing = false;
		
		// On success, refreshes each coin and tree widget that currently exists, then stores the
		// pending login id.
		if (success) {
			if (CoinRecorder.single != null) {
				CoinRecorder.single.UpdateCoins ();
			}

			if (TreeGrowth.single != null) {
				TreeGrowth.single.UpdateTreeGrowth ();
			}

			if (TreeGrowProgress.INSTANCE != null) {
				TreeGrowProgress.INSTANCE.UpdateGrowth ();
			}

			if (TreeImage.INSTANCE != null) {
				TreeImage.INSTANCE.UpdateImage ();
			}

			if (!string.IsNullOrEmpty (loginId)) {
				GameDataManager.getInstance ().SetLoginId (loginId);
			}
		}

		if (action == null) {
			return;
		}
		
		// Clearing the flag here lets a later Login call go through.
		logging = false;
		action.Invoke (success);
	}

	
	/// <summary>
	/// Result passed from HttpGet to its handler; Text is filled only when Sucess is true.
	/// </summary>
	private class MyServerHttpResponse
	{
		public bool Sucess;
		public string Text;
	}

	/// <summary>
	/// http请求
	/// </summary>
	/// <param name="url">URL.</param>
	/// <param name="handler">Handler.</param>
	private IEnumerator HttpGet (string url, Action<MyServerHttpResponse> handler)
	{
		// Sends a GET with Unity's WWW and wraps the outcome reported by DoHttpRequest into a
		// MyServerHttpResponse for the handler.
		var www = new WWW (url);

		yield return this.DoHttpRequest (www, requstSuccess => {
			MyServerHttpResponse response;
			
			if (requstSuccess) {
				response = new MyServerHttpResponse ();
				response.Sucess = true;
				response.Text = www.text;
			} else {
				response = new MyServerHttpResponse ();
				response.Sucess = false;
			}

			handler.Invoke (response);
		});
	}


	/// <summary>
	/// Snapshot of local progress that is sent to the server and compared between syncs.
	/// </summary>
	private class UserInfo
	{
		public int Coins;
			
		public Dictionary<LanguageType, int> LevelDictionary = new Dictionary<LanguageType, int> (new MyEnumComparer ());

		public int Iap = 0;

		public override int GetHashCode ()
		{
			return base.GetHashCode ();
		}

		/// <summary>
		/// Equal when every level in this instance matches the other's and coins match; Iap is not
		/// compared, and extra keys in the other object are ignored.
		/// </summary>
		public override bool Equals (object obj)
		{
			if (!(obj is UserInfo)) {
				return false;
			}
			var info = (UserInfo)obj;

			foreach (var levelPair in LevelDictionary) {
				if (!info.LevelDictionary.ContainsKey (levelPair.Key) || info.LevelDictionary [levelPair.Key] != levelPair.Value) {
					return false;
				}
			}

			return Coins == info.Coins;
		}
	}

	
	/// <summary>
	/// 数据同步
	/// </summary>
	public void SynchronizeData ()
	{
		try {
			// Syncs only when the strategy enables Facebook and a login exists; any exception in
			// here is caught and dropped, so pause or quit continue.
			if (!GameStrady.getInstance ().IsFacebookEnable ()) {
				return;
			}

			if (!GameDataManager.getInstance ().IsLogined ()) {
				return;
			}

			UserInfo info = GetCurrentUserInfo ();

			if (_lastUserInfo != null && _lastUserInfo.Equals (info)) {
				return;
			}

			GetUserInfo (GameDataManager.getInstance ().GetLoginId (), info, "update");
		} catch (Exception) {
		}
	}

	/// <summary>
	/// 获取当前用户数据
	/// </summary>
	private UserInfo GetCurrentUserInfo ()
	{
		// Reads coins, each language level from US to DE, and the ad-removal flag as 1 or 0 from
		// GameDataManager.
		var info = new UserInfo ();
		info.Coins = GameDataManager.getInstance ().GetCoins ();
		for (var lan = LanguageType.US; lan <= LanguageType.DE; lan++) {
			info.LevelDictionary.Add (lan, GameDataManager.getInstance ().GetLatestLevel (lan));
		}
		info.Iap = GameDataManager.getInstance ().RemoveAd ? 1 : 0;

		return info;
	}

	/// <summary>
	/// 触发暂停
	/// </summary>
	/// <param name="pauseStatus">If set to <c>true</c> pause status.</param>
	void OnApplicationPause (bool pauseStatus)
	{
		// Syncs only when the app goes to the background, not when it resumes.
		if (pauseStatus) {
			SynchronizeData ();
		}
	}

	/// <summary>
	/// 触发退出
	/// </summary>
	void OnApplicationQuit ()
	{
		SynchronizeData ();
	}

	/// <summary>
	/// 反转
	/// </summary>
	/// <returns>The reversed string.</returns>
	/// <param name="s">S.</param>
	public static string Reverse (string s)
	{
		// Reverses by UTF-16 code unit, which is enough for Base64 text.
		char[] charArray = s.ToCharArray ();
		Array.Reverse (charArray);
		return new string (charArray);
	}

	public bool IsLogin {
		// True if either the game has a stored login or the SDK has a session, so it can be true
		// before the server login finishes.
		get { return GameDataManager.getInstance ().IsLogined () || FB.IsLoggedIn;}
	}

	// logout
	public void Logout ()
	{
		// Ends the Facebook session and also clears the stored login id.
		FB.LogOut ();
		GameDataManager.getInstance ().ClearLoginId ();
	}

	/// <summary>
	/// 获取FB登录获得的金币
	/// </summary>
	/// <returns>The facebook login reward coin.</returns>
	public static int GetFacebookLoginRewardCoin ()
	{
		// The reward comes from the strategy config and differs by whether the player is marked as
		// willing to pay.
		if (GameStrady.getInstance ().IsWillingPayUser ()) {
			return GameStrady.getInstance()._strategy.pay_user.facebook_reward_coin;
		}
		
		return GameStrady.getInstance()._strategy.nopay_user.facebook_reward_coin;
	}
}
