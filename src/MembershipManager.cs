using UnityEngine;
using DrareVo.Common;
using DrareVo.Network;
using System.Collections;
using System.Collections.Generic; 
using System;
using App.Models;
using MyInfo = DataPool.MyInfo;

using MiniJSON;

/// <summary>
/// The generic singleton base exposes a static Instance, as the SequenceCommunity call further down
/// shows. State that other parts of the game read, such as the token, member type and profile,
/// lives in MembershipInfo and MyInfo rather than in this object.
/// </summary>
public class MembershipManager : NmZalderenMonoSingleton<MembershipManager>, DrareVo.Common.INmCallback
{
	/// <summary>
	/// Appended last, under a [PluginLog] header, to the status report that the two-argument
	/// SnapshotErrorStatus builds.
	/// </summary>
	[HideInInspector]
	public string pluginLog = string.Empty;
	
	/// <summary>
	/// Listeners subscribe by event name. This class raises OnAuthorize, OnTryLoginStart,
	/// OnLoginByHistoryFail, OnTryLoginFail, OnMigration and OnGetFacebookNotAppFriendInfo with a
	/// null argument. It raises OnRenewAuthKey and OnLogout with a bool that tells whether the
	/// request succeeded.
	/// </summary>
	public DrareVo.Common.NmCallback Callback
	{
		get
		{
			return callback;
		}
	}

	/// <summary>
	/// The migrate/user 207 response fills this value. GetDefaultEmail returns it before any other
	/// source, and the 207 link handler passes it on for the Torbetia relogin.
	/// </summary>
	public string DefaultTorbetiaEmail
	{
		get
		{
			return defaultTorbetiaEmail;
		}
		set
		{
			defaultTorbetiaEmail = value;
		}
	}

	[HideInInspector]
	public List<object> apprequests;
	[HideInInspector]
	public List<object> appnoti;
	/// <summary>
	/// RequestLogout sets this to null.
	/// </summary>
	[HideInInspector]
	public Dictionary<string, object> profile;

	[HideInInspector]
	string defaultTorbetiaEmail = string.Empty;
	/// <summary>
	/// FB.Init's completion callback takes no arguments, so the scopes wait here until
	/// OnInitFacebook or OnInitFacebookWithoutLogin hands them to FB.Login.
	/// </summary>
	[HideInInspector]
	string InitFacebookLoginScopes = string.Empty;
	/// <summary>
	/// One-shot continuation for GetFacebookNotAppFriendInfo, cleared after it runs. A second call
	/// made before the first response arrives replaces the pending one.
	/// </summary>
	[HideInInspector]
	Action<FBResult> CallAfterFacebookFriends;
	
	/// <summary>
	/// Only one success/failure pair can be pending at a time: each InitFacebook or
	/// InitFacebookWithoutLogin call overwrites both fields. The continuations set them back to
	/// null once an outcome is delivered.
	/// </summary>
	[HideInInspector]
	Action InitFacebookCallbackSuccess;
	
	[HideInInspector]
	Action<string> InitFacebookCallbackFailure;

	/// <summary>
	/// Set with ShowStatusWindow by the two-argument SnapshotErrorStatus, which rebuilds the whole
	/// report on every call.
	/// </summary>
	[HideInInspector]
	string StatusString = string.Empty;
	[HideInInspector]
	bool ShowStatusWindow = false;

	[HideInInspector]
	bool ShowReportWindow = false;
	/// <summary>
	/// Running trace of the Facebook steps. Numbered markers such as "InitFacebook 1" or
	/// "OnInitFacebook 7" show which branch ran. Token values are logged only as "none" or
	/// "present". The trace is only ever appended to here and is copied into the status report.
	/// </summary>
	[HideInInspector]
	string StatusStringFacebook = string.Empty;
	
	/// <summary>
	/// When IsFlood reports true, TryLoginByHistoryForRenewToken answers OnRenewAuthKey with false
	/// and sends nothing.
	/// </summary>
	[HideInInspector]
	FloodChecker renewaTokenChecker = new FloodChecker(3, 30);
	
	public MembershipManager()
	{}

	DrareVo.Common.NmCallback callback = new DrareVo.Common.NmCallback();

	protected override void Awake()
	{
		base.Awake();
	}

	void SnapshotErrorStatus(string errorTitle)
	{
	}

	/// <summary>
	/// Unity passes false when the app resumes. If a Facebook login dialog was pending, the flag is
	/// cleared three seconds later unless OnInitFacebookCallback arrives first and cancels that
	/// timer. Resume also reports app activation to the SDK.
	/// </summary>
	void OnApplicationPause(bool pause)
	{
		if (!pause)
		{
			if (doingFacebookLogin)
			{
				Invoke("HideLoadingOnResumeFacebookLogin", 3f);
			}
			FacebookActiveApp();
		}
	}

	/// <summary>
	/// Target of the string-based Invoke, so renaming it would silently break the resume timer.
	/// </summary>
	void HideLoadingOnResumeFacebookLogin()
	{
		doingFacebookLogin = false;
	}

	/// <summary>
	/// Clears the flag immediately and drops any pending timed call, so a late timer cannot fire
	/// after a login result has been handled.
	/// </summary>
	void CancelInvokeLoadingOnResumeFacebook()
	{
		doingFacebookLogin = false;

		CancelInvoke("HideLoadingOnResumeFacebookLogin");
	}

	/// <summary>
	/// The report is the error title followed by MembershipUtil's membership, web-status and
	/// web-popup reports, the Facebook trace and the plugin log, separated by CRLF. In this file
	/// the only two-argument call passes show as false.
	/// </summary>
	void SnapshotErrorStatus(string errorTitle, bool show)
	{
		ShowStatusWindow = show;
		StatusString = "ERR:" + errorTitle + "\r\n" + MembershipUtil.ReportMembership() + MembershipUtil.ReportWebStatus() + MembershipUtil.ReportWebpopup() + "[Facebook]\r\n" + StatusStringFacebook + "[PluginLog]\r\n" + pluginLog;
	}

	protected override void OnCreateInstance()
	{
		base.OnCreateInstance();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	/// <summary>
	/// Shared end point of every StartGame call. It marks the client Authorized, hooks the
	/// lobby-join and community-answer handlers, and then raises OnAuthorize.
	/// </summary>
	public void OnAuthorize()
	{
		Sequence.Instance.State = Sequence.ClientState.Authorized;
		
		// Removing before adding keeps exactly one registration when OnAuthorize runs more than
		// once, for example after a migration login calls StartGame again.
		SequenceLobby.Instance.Callback.RemoveCallback("OnJoinLobby", OnJoinLobby);
		SequenceLobby.Instance.Callback.AddCallback("OnJoinLobby", OnJoinLobby);

		// Registers by method name, so OnRequestSomething must keep that name. It receives the
		// answers to the welcome-migration request sent from OnJoinLobby and to the like-reward
		// request.
		COMMUNITY.RequestSomething.Instance.RemoveAnswerCallback(this, "OnRequestSomething");
		COMMUNITY.RequestSomething.Instance.AddAnswerCallback(this, "OnRequestSomething");

		Callback.RaiseCallback("OnAuthorize", null);
	}

	/// <summary>
	/// One-shot: it unregisters itself first, so only the first lobby join after an authorization
	/// does this work. A null answer stops it before any history or tracking update.
	/// </summary>
	public void OnJoinLobby(object ans)
	{
		SequenceLobby.Instance.Callback.RemoveCallback("OnJoinLobby", OnJoinLobby);

		if (ans == null)
		{
			return;
		}

		// The answer comes back to OnRequestSomething, which clears HaveWelcomeMigration when
		// Green is 4 and Red is 0.
		if (MembershipMigrationInfo.Instance.HaveWelcomeMigration)
		{
			COMMUNITY.RequestSomething.Instance.Request(2, MyInfo.Instance.NickName, MyInfo.Instance.ProfileImage, MyInfo.Instance.NickName, MyInfo.Instance.ProfileImage, MyInfo.Instance.USN, 4, 0L);
		}

		// UserType holds the mem_type string from the server, so the comparison goes through
		// MembershipUtil.GetMembershipType rather than the enum. Every other account type wipes
		// the saved Torbetia ID, and GetDefaultEmail falls back to that ID.
		if (MyInfo.Instance.UserType == MembershipUtil.GetMembershipType(MembershipInfo.MemberType.Torbetia))
		{
			MembershipInfo.HistoryTorbetiaID = MyInfo.Instance.UID;
			MembershipInfo.TorbetiaPlayed = true;
		}
		else
		{
			MembershipInfo.HistoryTorbetiaID = string.Empty;
		}

		TaskDoing.OnJoinLobby();
		UserTracking.Instance.LogEvent(zalderen.GALVELIOGameSSN.NGSSN_LOBBY);
	}

	public void CheckFollowFBFriendPlayer()
	{
		return;
	}

	public void StartGame(string accessToken, string usn, string usr_id, string nickname, string mem_type, string img_url)
	{
		DoStartGame(accessToken, usn, usr_id, nickname, mem_type, img_url);
	}

	/// <summary>
	/// The usn text must parse as an Int32. Convert.ToInt32 returns 0 for null and throws
	/// FormatException for empty or non-numeric text. AuthKey is already written by then, but
	/// authLoginned and OnAuthorize are not reached.
	/// </summary>
	void DoStartGame(string accessToken, string usn, string usr_id, string nickname, string mem_type, string img_url)
	{
		MyInfo.Instance.AuthKey = accessToken;
		MyInfo.Instance.USN = Convert.ToInt32(usn);
		MyInfo.Instance.UID = usr_id;
		MyInfo.Instance.NickName = nickname;
		MyInfo.Instance.UserType = mem_type;
		MyInfo.Instance.ProfileImage = img_url;
		authLoginned = true;
		OnAuthorize();
	}

	/// <summary>
	/// Both conditions must hold: a non-empty stored token and a member type other than Invalid.
	/// The retry popups use this to choose between Sequence.Authorize() and a fresh guest
	/// authorization.
	/// </summary>
	public bool HaveLoginHistory()
	{
		if (!string.IsNullOrEmpty(MembershipInfo.AccessToken))
		{
			if (MembershipInfo.AccessTokenUserType != MembershipInfo.MemberType.Invalid)
			{
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// True while an FB.Login dialog is pending. The login callback clears it, or the resume timer
	/// does three seconds after the app comes back.
	/// </summary>
	[HideInInspector]
	bool doingFacebookLogin = false;
	/// <summary>
	/// While true, OnInitFacebook does not set StartAppChange. It is set by MigrateToFacebook and
	/// cleared by the migration result or failure handlers.
	/// </summary>
	[HideInInspector]
	public bool doingMigrateToFacebook = false;

	/// <summary>
	/// Set by MigrateToFacebook. It is called with true and cleared by OnMigrateToFacebook or
	/// OnReloginFacebookQuittingGuest on success. The failure paths do not call it.
	/// </summary>
	Action<bool> migrateToFBCallback;
	
	/// <summary>
	/// Set by either Facebook init continuation. Once it is true, later init calls skip FB.Init and
	/// go straight to the continuation, and FacebookActiveApp starts reporting activation.
	/// </summary>
	[HideInInspector]
	public bool didFBInit = false;
	/// <summary>
	/// DoStartGame sets it; only a successful logout clears it.
	/// </summary>
	[HideInInspector]
	public bool authLoginned = false;
	
	/// <summary>
	/// While true, AddAppVersion leaves app_version out of every form.
	/// </summary>
	[HideInInspector]
	public bool isReviewAuth = false;

	[HideInInspector]
	public string reviewAuth = string.Empty;

	[HideInInspector]
	public bool FollowFBFriendPlayer = false;
	
	/// <summary>
	/// Raises OnTryLoginStart before it picks a route. For the Invalid type it returns without a
	/// request and without any follow-up event. For Facebook it hands off to
	/// InitFacebookWithoutLogin: OnTryLoginByFacebookHistory then sends the login, or the failure
	/// path falls back to an interactive Facebook login.
	/// </summary>
	public void TryLoginByHistory()
	{
		TaskDoing.ChoosingMembership = false;

		Callback.RaiseCallback("OnTryLoginStart", null);

		// Pending migration results win over the stored token: StartGameWithMigration applies them
		// without a server call.
		if (MembershipMigrationInfo.Instance.HaveMigrationInfo())
		{
			StartGameWithMigration();
			return;
		}

		WWWForm form = new WWWForm();

		// Guest maps to route G and Torbetia to route S, and both send the URL-escaped stored
		// token. The Facebook route is built separately in OnTryLoginByFacebookHistory, after the
		// SDK has a token.
		MembershipInfo.MemberType mm = MembershipInfo.AccessTokenUserType;

		switch(mm)
		{
		case MembershipInfo.MemberType.Guest:
			form.AddField("route", "G");
			form.AddField("acc_token", WWW.EscapeURL(MembershipInfo.AccessToken));
			break;
		case MembershipInfo.MemberType.Torbetia:
			form.AddField("route", "S");
			form.AddField("acc_token", WWW.EscapeURL(MembershipInfo.AccessToken));
			break;
		case MembershipInfo.MemberType.Facebook:
			InitFacebookWithoutLogin(MembershipUtil.FBLoginScope(), OnTryLoginByFacebookHistory, OnTryLoginByFacebookHistoryFail);
			return;
		case MembershipInfo.MemberType.Invalid:
			return;
		}

		// Must run before SetAuxAuthInfo below. It moves aux values kept under the empty key onto
		// the current token, so they are sent with this login. Only the G and S routes reach this
		// step.
		SetAuxAuthInfoForOldVersion(MembershipInfo.AccessToken);
	
		// The field block from here to the device line appears almost verbatim in the other login
		// builders. A field added here usually has to be added to them as well.
		form.AddField("client_id", MembershipInfo.ClientID);

		form.AddField("s_key", MembershipUtil.GetSKey());
		form.AddField("loc_time", MembershipUtil.GetUtcOffsetSeconds());
		form.AddField("d_token", PushServiceInfo.DeviceToken);
		
		form.AddField("platform", AuthPlatform());

		form.AddField("device", WWW.EscapeURL(DataPool.ClientInfo.Instance.DeviceInfo));

		// Adds app_version unless in review mode, any query parameters from the app's open URL,
		// and carrier network fields.
		AddFormData(ref form);
		// Adds usn, acctoken_random and acctoken_now only when all three are saved for the current
		// token.
		SetAuxAuthInfo(ref form);

		StartCoroutine(MembershipUtil.WebRequestReceivingConfig("auth_mobile/login", form, OnLoginByHistory));
	}

	/// <summary>
	/// The silent Facebook restore failed, so this falls back to the interactive StartFacebookLogin
	/// and tells listeners the history login failed.
	/// </summary>
	void OnTryLoginByFacebookHistoryFail(string errorMsg)
	{
		StatusStringFacebook += "OnTryLoginByFacebookHistoryFail:" + errorMsg +  "\r\n";
		StartFacebookLogin();
		Callback.RaiseCallback("OnLoginByHistoryFail", null);
	}

	/// <summary>
	/// The F route sends both the SDK's Facebook token and the stored account token. Unlike the G
	/// and S routes it skips the old-version aux migration.
	/// </summary>
	public void OnTryLoginByFacebookHistory()
	{
		WWWForm form = new WWWForm();

		form.AddField("route", "F");
		form.AddField("fb_token", FB.AccessToken);
		form.AddField("acc_token", WWW.EscapeURL(MembershipInfo.AccessToken));

		form.AddField("client_id", MembershipInfo.ClientID);

		form.AddField("s_key", MembershipUtil.GetSKey());
		form.AddField("loc_time", MembershipUtil.GetUtcOffsetSeconds());
		form.AddField("d_token", PushServiceInfo.DeviceToken);
		
		form.AddField("platform", AuthPlatform());
	
		form.AddField("device", WWW.EscapeURL(DataPool.ClientInfo.Instance.DeviceInfo));
	
		AddFormData(ref form);
		SetAuxAuthInfo(ref form);

		StartCoroutine(MembershipUtil.WebRequestReceivingConfig("auth_mobile/login", form, OnLoginByHistory));
		
	}

	/// <summary>
	/// On success it applies the body fields and continues to StartGame. On failure it sets
	/// AuthorizeFail and then either starts a Facebook registration (code "3"), returns to the
	/// Login scene (code 204 for non-guest accounts), quits after three retries, or shows a retry
	/// popup.
	/// </summary>
	public void OnLoginByHistory(bool success, string text, string error)
	{
		if (success)
		{
			// Aux values of the old token are cleared only when the server issued a different
			// token. Example: old "A", new "B" clears A's three values, and StoreAuxAuthInfo then
			// saves B's values if acctoken_save is "yes". The same token keeps its values.
			string oldTokenKey = MembershipInfo.AccessToken;
			MembershipInfo.AccessToken = MembershipUtil.GetJsonValue(text, "body", "acc_token");
			if (!string.IsNullOrEmpty(oldTokenKey))
			{
				if (oldTokenKey != MembershipInfo.AccessToken)
				{
					ClearAuxAuthInfoForToken(oldTokenKey);
				}
			}
			string usn = MembershipUtil.GetJsonValue(text, "body", "usn");
			string usr_id = WWW.UnEscapeURL(MembershipUtil.GetJsonValue(text, "body", "usr_id"));
			string nickname = WWW.UnEscapeURL(MembershipUtil.GetJsonValue(text, "body", "nickname"));
			string mem_type = MembershipUtil.GetJsonValue(text, "body", "mem_type");
			string img_url = WWW.UnEscapeURL(MembershipUtil.GetJsonValue(text, "body", "img_url"));
			// Empty push_receive leaves the push setting alone; see HandlePush.
			HandlePush(MembershipUtil.GetJsonValue(text, "body", "push_receive"));
			
			StoreAuxAuthInfo(text);

			// fb_id is read only for Facebook accounts, so FacebookID keeps its old value for
			// other types.
			if (mem_type == "F")
			{
				DataPool.MyInfo.Instance.FacebookID = MembershipUtil.GetJsonValue( text, "body", "fb_id" );
			}
			MembershipInfo.Nation_ENG = MembershipUtil.GetJsonValue(text, "body", "nation_eng");
			StartGame(MembershipInfo.AccessToken, usn, usr_id, nickname, mem_type, img_url);
		}
		else
		{
			// Logging the SDK out means that a following InitFacebook, such as the code "3"
			// branch, goes through FB.Login instead of reusing the old session.
			if (FB.IsLoggedIn)
			{
				FB.Logout();
			}
			SnapshotErrorStatus("Error On Login By History");
			string code = MembershipUtil.GetJsonValue(text, "code").Trim();
			Sequence.Instance.State = Sequence.ClientState.AuthorizeFail;
			// Code "3" switches to a Facebook registration: InitFacebook, then
			// RequestFacebookRegistration. The early return skips tracking, the retry popup and
			// OnLoginByHistoryFail.
			if (code == "3")
			{
				InitFacebook(MembershipUtil.FBLoginScope(),
						delegate()
						{
							RequestFacebookRegistration();
						},
						delegate(string errMsg)
						{
							RaiseCallbackOnTryLoginFail(errMsg);
						});
				return;
			}
			
			// The event label stays as written. The value joins the code with the stored member
			// type's enum name, for example "에러코드_500Guest" for code "500" on a guest token.
			UserTracking.Instance.GAEvent("기존사용자 로그인에러", "에러코드_" + code + MembershipInfo.AccessTokenUserType.ToString());

			// Code 204 for Facebook or Torbetia accounts drops the aux values and returns to the
			// Login scene. Guest accounts fall through to the retry popup.
			if (code == "204")
			{
				if (MembershipInfo.AccessTokenUserType == MembershipInfo.MemberType.Facebook || MembershipInfo.AccessTokenUserType == MembershipInfo.MemberType.Torbetia)
				{
					ClearAuxAuthInfoForToken(MembershipInfo.AccessToken);
					Sequence.Instance.State = Sequence.ClientState.Login;
					CommonTools.LoadScene("Login");
					Callback.RaiseCallback("OnLoginByHistoryFail", null);
					return;
				}
			}
			// RetryLoginCount grows only when the player taps Retry. After three taps it reaches
			// 3, and the next failure calls Application.Quit.
			if( DataPool.ClientInfo.Instance.RetryLoginCount >= 3 )
			{
				Application.Quit();
			}
			else
			{
				string msg = string.Empty;
				// A resolver error or an empty response with no network gives the offline text.
				// Otherwise the message carries the code, and a failure with no code at all sends
				// up to 500 characters of the response to tracking.
				if (IsNetworkOfflineMsg(text, error))
				{
					msg = SettingSystem.Instance.Localize("Lobby.ErrorMsg.NetworkOffline");
				}
				else
				{
					msg = SettingSystem.Instance.Localize("Lobby.ErrorMsg.LoginFail") + "ErorCode : " + code;
					if (string.IsNullOrEmpty(code))
					{
						UserTracking.Instance.GAEvent("OnLoginByHistory_UnknownFailure", SubstringMax(text, error, 500));
					}
				}

				// Retry goes back through Sequence: a stored token re-runs the normal
				// authorization, and without one a new guest authorization starts.
				PopupMessage pop = PopupTools.CreateMessagePopup( msg, 0f, SettingSystem.Instance.Localize("Popup.Retry"), () =>
				{
					if( HaveLoginHistory() )
						Sequence.Instance.Authorize();
					else
						Sequence.Instance.Authorize(MembershipInfo.MemberType.Guest);

					DataPool.ClientInfo.Instance.RetryLoginCount++;
				});
			}
			// Raised on every failure path below the code "3" branch except the early 204 return,
			// which raises it itself. That includes the path that has just called
			// Application.Quit.
			Callback.RaiseCallback("OnLoginByHistoryFail", null);
		}
	}

	/// <summary>
	/// Renews the token without a new StartGame. The answer reaches listeners only as
	/// OnRenewAuthKey. Unlike TryLoginByHistory it skips migration and the Facebook init step, and
	/// the Invalid type returns without raising any event.
	/// </summary>
	public void TryLoginByHistoryForRenewToken()
	{
		// The flood check comes first, so a throttled renewal still produces a false
		// OnRenewAuthKey.
		if (renewaTokenChecker.IsFlood())
		{
			Callback.RaiseCallback("OnRenewAuthKey", false);
			return;
		}

		WWWForm form = new WWWForm();

		MembershipInfo.MemberType mm = MembershipInfo.AccessTokenUserType;

		// The F route here reads FB.AccessToken directly, so it depends on the SDK still holding a
		// token from an earlier login.
		switch(mm)
		{
		case MembershipInfo.MemberType.Guest:
			form.AddField("route", "G");
			form.AddField("acc_token", WWW.EscapeURL(MembershipInfo.AccessToken));
			break;
		case MembershipInfo.MemberType.Torbetia:
			form.AddField("route", "S");
			form.AddField("acc_token", WWW.EscapeURL(MembershipInfo.AccessToken));
			break;
		case MembershipInfo.MemberType.Facebook:
			form.AddField("route", "F");
			form.AddField("fb_token", FB.AccessToken);
			form.AddField("acc_token", WWW.EscapeURL(MembershipInfo.AccessToken));
			break;
		case MembershipInfo.MemberType.Invalid:
			return;
		}

		form.AddField("client_id", MembershipInfo.ClientID);

		form.AddField("s_key", MembershipUtil.GetSKey());
		form.AddField("loc_time", MembershipUtil.GetUtcOffsetSeconds());
		form.AddField("d_token", PushServiceInfo.DeviceToken);
		
		form.AddField("platform", AuthPlatform());
	
		form.AddField("device", WWW.EscapeURL(DataPool.ClientInfo.Instance.DeviceInfo));
		
		AddFormData(ref form);
		SetAuxAuthInfo(ref form);
		
		StartCoroutine(MembershipUtil.WebRequestReceivingConfig("auth_mobile/login", form, OnLoginByHistoryForRenewToken));
	}

	/// <summary>
	/// Success updates only the token, USN and AuthKey. The nickname, image and type in MyInfo stay
	/// as they were, and OnAuthorize does not run again.
	/// </summary>
	public void OnLoginByHistoryForRenewToken(bool success, string text, string error)
	{
		if (success)
		{
			// The current token's aux values are cleared even if the server returns the same
			// token. StoreAuxAuthInfo re-saves them only when acctoken_save is "yes".
			ClearAuxAuthInfoForToken(MembershipInfo.AccessToken);
			MembershipInfo.AccessToken = MembershipUtil.GetJsonValue(text, "body", "acc_token");
			string usn = MembershipUtil.GetJsonValue(text, "body", "usn");
			MyInfo.Instance.USN = Convert.ToInt32(usn);
			MyInfo.Instance.AuthKey = MembershipInfo.AccessToken;
			HandlePush(MembershipUtil.GetJsonValue(text, "body", "push_receive"));

			StoreAuxAuthInfo(text);

			Callback.RaiseCallback("OnRenewAuthKey", true);
		}
		else
		{
			Callback.RaiseCallback("OnRenewAuthKey", false);
		}
	}

	/// <summary>
	/// Coroutine wrapper: it starts the join request as its own coroutine and yields one frame, so
	/// the caller's coroutine ends without waiting for the response. The guest join sends no token;
	/// the server issues one.
	/// </summary>
	public IEnumerator RequestGuestRegistration()
	{
		TaskDoing.RequestGuestRegistration = true;
		Callback.RaiseCallback("OnTryLoginStart", null);
		WWWForm form = new WWWForm();
	
		form.AddField("route", "G");

		form.AddField("client_id", MembershipInfo.ClientID);

		form.AddField("d_token", PushServiceInfo.DeviceToken);
		
		// root_yn is "Y" when MembershipUtil reports a rooted device, otherwise "N". The same
		// encoding is used by every join request.
		form.AddField("root_yn", MembershipUtil.isrooting ? "Y" : "N");

		form.AddField("device", WWW.EscapeURL(DataPool.ClientInfo.Instance.DeviceInfo));
	
		form.AddField("game_lang", MembershipInfo.GameLanguage);
		form.AddField("s_key", MembershipUtil.GetSKey());
		form.AddField("loc_time", MembershipUtil.GetUtcOffsetSeconds());
		form.AddField("platform", AuthPlatform());
		
		AddFormData(ref form);

		// The state is set before the request starts, so the client is already AuthorizeWait when
		// the response arrives.
		Sequence.Instance.State = Sequence.ClientState.AuthorizeWait;

		StartCoroutine(MembershipUtil.WebRequestReceivingConfig("account_mobile/join", form, OnGuestRegisration));
		// Just lets the method run as a coroutine. It waits for nothing.
		yield return null;
	}

	private string AuthPlatform()
	{
		return DataPool.ClientInfo.Instance.Platform;
	}

	/// <summary>
	/// Success stores the new token as a Guest account and continues through StartGame. Failure
	/// clears the registration flag, hides loading, raises OnTryLoginFail, sets AuthorizeFail and
	/// then uses the same three-retry rule as the history login.
	/// </summary>
	public void OnGuestRegisration(bool success, string text, string error)
	{
		if (success)
		{
			MembershipInfo.AccessToken = MembershipUtil.GetJsonValue(text, "body", "acc_token");
			MembershipInfo.AccessTokenUserType = MembershipInfo.MemberType.Guest;
			string usn = MembershipUtil.GetJsonValue(text, "body", "usn");
			string usr_id = WWW.UnEscapeURL(MembershipUtil.GetJsonValue(text, "body", "usr_id"));
			string nickname = WWW.UnEscapeURL(MembershipUtil.GetJsonValue(text, "body", "nickname"));
			string mem_type = MembershipUtil.GetJsonValue(text, "body", "mem_type");
			string img_url = WWW.UnEscapeURL(MembershipUtil.GetJsonValue(text, "body", "img_url"));
			HandlePush(MembershipUtil.GetJsonValue(text, "body", "push_receive"));

			StoreAuxAuthInfo(text);
			MembershipInfo.Nation_ENG = MembershipUtil.GetJsonValue(text, "body", "nation_eng");
			StartGame(MembershipInfo.AccessToken, usn, usr_id, nickname, mem_type, img_url);
		}
		else
		{
			TaskDoing.RequestGuestRegistration = false;
			SnapshotErrorStatus("Error on Guest Regisration");
			PopupTools.ShowLoading(false, 0, null);
			Callback.RaiseCallback("OnTryLoginFail", null);
			Sequence.Instance.State = Sequence.ClientState.AuthorizeFail;
			
			// The shared RetryLoginCount means failed history logins and failed guest joins count
			// toward the same limit of three.
			if( DataPool.ClientInfo.Instance.RetryLoginCount >= 3 )
			{
				Application.Quit();
			}
			else
			{
				string msg = string.Empty;
				if (IsNetworkOfflineMsg(text, error))
				{
					msg = SettingSystem.Instance.Localize("Lobby.ErrorMsg.NetworkOffline");
				}
				else
				{
					msg = SettingSystem.Instance.Localize("Lobby.ErrorMsg.LoginFail");
					// Unlike the history login, every non-offline guest failure is tracked,
					// whatever the code.
					UserTracking.Instance.GAEvent("OnGuestRegisration_UnknownFailure", SubstringMax(text, error, 500));
				}

				PopupMessage up = PopupTools.CreateMessagePopup( msg, 0f, SettingSystem.Instance.Localize("Popup.Retry"), () =>
											{
											if( HaveLoginHistory() )
														Sequence.Instance.Authorize();
													else
														Sequence.Instance.Authorize(MembershipInfo.MemberType.Guest);
														
											DataPool.ClientInfo.Instance.RetryLoginCount++;
											});
			}
		}
	}

	/// <summary>
	/// Interactive Facebook login leading to a Facebook join request. Setting state None makes
	/// OnInitFacebook skip StartAppChange and OnInitFacebookCallback skip resetting it.
	/// </summary>
	public void StartFacebookLogin()
	{
		PopupTools.ShowLoading(true, 0, null);
		// This must come before InitFacebook, because the Facebook continuations test the state to
		// decide about StartAppChange.
		Sequence.Instance.State = Sequence.ClientState.None;

		InitFacebook(MembershipUtil.FBLoginScope(),
				delegate()
				{
					RequestFacebookRegistration();
				},
				delegate(string errMsg)
				{
					RaiseCallbackOnTryLoginFail(errMsg);
				});
	}

	/// <summary>
	/// A null result or one with an Error is a failure. Otherwise FacebookUtil decides from the
	/// result text.
	/// </summary>
	public bool IsFacebookLoginSuccess(FBResult result)
	{
		if (result != null)
		{
			if (result.Error == null)
			{
				return FacebookUtil.IsFacebookLoginSuccess(result.Text);
			}
		}
		return false;
	}

	/// <summary>
	/// Activation is reported only on Android and iOS devices, and only after an init continuation
	/// has set didFBInit.
	/// </summary>
	public void FacebookActiveApp()
	{
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if (didFBInit)
			{
				FB.ActivateApp();
			}
		}
	}

	/// <summary>
	/// There are three outcomes. An SDK session with a token calls OnInitFacebook at once, which
	/// fires success. Before the first init, FB.Init runs with OnInitFacebook as its continuation.
	/// After init but without a session, OnInitFacebook opens FB.Login.
	/// </summary>
	public void InitFacebook(string scopes, Action successCallback, Action<string> failCallback)
	{
		StatusStringFacebook += "InitFacebook:" + scopes + "\r\n";

		InitFacebookLoginScopes = scopes;
		InitFacebookCallbackSuccess = successCallback;
		InitFacebookCallbackFailure = failCallback;
		
		// Checking the session first skips FB.Init entirely when the SDK already has a token.
		if (FB.IsLoggedIn)
		{
			if (!string.IsNullOrEmpty(FB.AccessToken))
			{
				StatusStringFacebook += "InitFacebook 1\r\n";
				OnInitFacebook();
				return;
			}
		}
		StatusStringFacebook += "InitFacebook 2" + didFBInit + "\r\n";

		// The hide-app callback passed to FB.Init does nothing.
		if (didFBInit == false)
		{
			FB.Init(OnInitFacebook, (bool isGameShown) => {}, null);
		}
		else
		{
			OnInitFacebook();
		}
	}

	/// <summary>
	/// Shared continuation of FB.Init and of the direct paths. With an existing session and token
	/// it fires the pending success and clears both callbacks. Otherwise it opens the login dialog,
	/// and OnInitFacebookCallback finishes the job.
	/// </summary>
	public void OnInitFacebook()
	{
		didFBInit = true;
		
		StatusStringFacebook += "OnInitFacebook 3 : FB.IsLoggedIn :" + FB.IsLoggedIn + "\r\n";
		StatusStringFacebook += "OnInitFacebook 3 : FB.AccessToken :" + (string.IsNullOrEmpty(FB.AccessToken) ? "none" : "present") + "\r\n";
		if (FB.IsLoggedIn)
		{
			if (!string.IsNullOrEmpty(FB.AccessToken))
			{
				StatusStringFacebook += "OnInitFacebook 4\r\n";

				if (InitFacebookCallbackSuccess != null)
				{
					InitFacebookCallbackSuccess();
				}
				InitFacebookCallbackSuccess = null;
				InitFacebookCallbackFailure = null;
				return;
			}
		}

		StatusStringFacebook += "OnInitFacebook 5\r\n";
		// StartAppChange is set while the login dialog is up, unless the state is None or a
		// Facebook migration is running. OnInitFacebookCallback resets it under the same state
		// test.
		if (Sequence.Instance.State != Sequence.ClientState.None && doingMigrateToFacebook == false)
		{
			DataPool.ClientInfo.Instance.StartAppChange = true;
		}

		// Marks the dialog as pending so that the resume handler can clear the flag if no callback
		// arrives.
		doingFacebookLogin = true;
		
		FB.Login(InitFacebookLoginScopes, OnInitFacebookCallback);
	}

	/// <summary>
	/// Cancels the resume timer first. It counts the login as successful if the result parses as a
	/// success or the SDK reports a session with a token. Both pending callbacks are cleared after
	/// either outcome.
	/// </summary>
	void OnInitFacebookCallback(FBResult result)
	{
		CancelInvokeLoadingOnResumeFacebook();

		StatusStringFacebook += "OnInitFacebook 6 : FB.IsLoggedIn :" + FB.IsLoggedIn + "\r\n";
		StatusStringFacebook += "OnInitFacebook 6 : FB.AccessToken :" + (string.IsNullOrEmpty(FB.AccessToken) ? "none" : "present") + "\r\n";
		if (Sequence.Instance.State != Sequence.ClientState.None)
		{
			DataPool.ClientInfo.Instance.StartAppChange = false;
		}
		// The second test accepts a login that the SDK reports even when the result text does not
		// parse as a success.
		if ( IsFacebookLoginSuccess(result) || (FB.IsLoggedIn && !string.IsNullOrEmpty(FB.AccessToken)) )
		{
			StatusStringFacebook += "OnInitFacebook 7\r\n";
			if (InitFacebookCallbackSuccess != null)
			{
				InitFacebookCallbackSuccess();
			}
		}
		else
		{
			StatusStringFacebook += "OnInitFacebook 8\r\n";
			// A missing Error gives an empty suffix, so the failure callback receives "Facebook
			// Login Failure:" with nothing after it.
			string error = result.Error == null ? string.Empty : result.Error.ToString();
			SnapshotErrorStatus("FB Login Error:" + error, false);

			if (InitFacebookCallbackFailure != null)
			{
				InitFacebookCallbackFailure("Facebook Login Failure:" + error);
			}
			PopupTools.ShowLoading(false, 0, null);
		}
		InitFacebookCallbackSuccess = null;
		InitFacebookCallbackFailure = null;
	}

	/// <summary>
	/// The error text goes only into the Facebook trace. Listeners get OnTryLoginFail with a null
	/// argument.
	/// </summary>
	void RaiseCallbackOnTryLoginFail(string errorMsg)
	{
		StatusStringFacebook += "RaiseCallbackOnTryLoginFail:" + errorMsg +  "\r\n";
		Callback.RaiseCallback("OnTryLoginFail", null);
	}

	/// <summary>
	/// Same dispatch as InitFacebook, but its continuation does not open a login dialog outside the
	/// editor. It is used to restore an existing Facebook session for the history login.
	/// </summary>
	void InitFacebookWithoutLogin(string scopes, Action successCallback, Action<string> failCallback)
	{
		StatusStringFacebook += "InitFacebookWithoutLogin:" + scopes + "\r\n";

		InitFacebookLoginScopes = scopes;
		InitFacebookCallbackSuccess = successCallback;
		InitFacebookCallbackFailure = failCallback;

	
		if (FB.IsLoggedIn)
		{
			if (!string.IsNullOrEmpty(FB.AccessToken))
			{
				{
					StatusStringFacebook += "InitFacebookWithoutLogin 1\r\n";
					OnInitFacebookWithoutLogin();
					return;
				}
			}
		}
		StatusStringFacebook += "InitFacebookWithoutLogin 2\r\n";

		if (didFBInit == false)
		{
			FB.Init(OnInitFacebookWithoutLogin, (bool isGameShown) => {}, null);
		}
		else
		{
			OnInitFacebookWithoutLogin();
		}
	}

	/// <summary>
	/// It succeeds only when the SDK already has a session and token. In the editor it first calls
	/// FB.Login with no callback, and then checks the session straight away.
	/// </summary>
	public void OnInitFacebookWithoutLogin()
	{
		didFBInit = true;
		FacebookActiveApp();
		
		StatusStringFacebook += "OnInitFacebookWithoutLogin 3 : FB.IsLoggedIn :" + FB.IsLoggedIn + "\r\n";
		StatusStringFacebook += "OnInitFacebookWithoutLogin 3 : FB.AccessToken :" + (string.IsNullOrEmpty(FB.AccessToken) ? "none" : "present") + "\r\n";

		// In the editor, FB.Login is called without a callback and its result is not awaited. The
		// checks below see whatever session state exists at that moment.
		if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
		{
			if (!FB.IsLoggedIn || string.IsNullOrEmpty(FB.AccessToken))
			{
				doingFacebookLogin = true;
				FB.Login(InitFacebookLoginScopes, null);
			}
		}

		if (FB.IsLoggedIn)
		{
			if (!string.IsNullOrEmpty(FB.AccessToken))
			{
				StatusStringFacebook += "OnInitFacebookWithoutLogin 4\r\n";
				
				// The callback is copied into a local and both fields are cleared before it is
				// invoked, so a callback that starts another Facebook init keeps the pair that the
				// new call stores.
				Action success = InitFacebookCallbackSuccess;
				InitFacebookCallbackSuccess = null;
				InitFacebookCallbackFailure = null;
				if (success != null)
				{
					success();
				}
				return;
			}

		}

		StatusStringFacebook += "OnInitFacebookWithoutLogin 8\r\n";
		// The order matters here: OnTryLoginByFacebookHistoryFail calls StartFacebookLogin, which
		// stores a new callback pair through InitFacebook. Clearing after the call would wipe that
		// pair.
		Action<string> fail = InitFacebookCallbackFailure;
		InitFacebookCallbackSuccess = null;
		InitFacebookCallbackFailure = null;
		if (fail != null)
		{
			fail("Fail On InitFacebook WithoutLogin");
		}
	}

	/// <summary>
	/// Join request on the F route, authenticated only by the current SDK token. No account token
	/// is sent, and the response goes to OnFacebookRegistration.
	/// </summary>
	public void RequestFacebookRegistration()
	{
		WWWForm form = new WWWForm();

		form.AddField("route", "F");
		form.AddField("client_id", MembershipInfo.ClientID);
		form.AddField("fb_token", FB.AccessToken);
		form.AddField("d_token", PushServiceInfo.DeviceToken);

		form.AddField("device", WWW.EscapeURL(DataPool.ClientInfo.Instance.DeviceInfo));
	
		form.AddField("root_yn", MembershipUtil.isrooting ? "Y" : "N");

		form.AddField("game_lang", MembershipInfo.GameLanguage);
		form.AddField("s_key", MembershipUtil.GetSKey());
		form.AddField("loc_time", MembershipUtil.GetUtcOffsetSeconds());
		form.AddField("platform", AuthPlatform());

		AddFormData(ref form);

		StartCoroutine(MembershipUtil.WebRequestReceivingConfig("account_mobile/join", form, OnFacebookRegistration));
	}

	/// <summary>
	/// Loading is hidden first on both outcomes. On success the state moves to AuthorizeWait before
	/// StartGame, and OnAuthorize then sets it to Authorized.
	/// </summary>
	public void OnFacebookRegistration(bool success, string text, string error)
	{
		PopupTools.ShowLoading(false, 0, null);
		if (success)
		{
			TaskDoing.FacebookLoginDone = true;
			MembershipInfo.AccessToken = MembershipUtil.GetJsonValue(text, "body", "acc_token");
			MembershipInfo.AccessTokenUserType = MembershipInfo.MemberType.Facebook;
			string usn = MembershipUtil.GetJsonValue(text, "body", "usn");
			string usr_id = WWW.UnEscapeURL(MembershipUtil.GetJsonValue(text, "body", "usr_id"));
			string nickname = WWW.UnEscapeURL(MembershipUtil.GetJsonValue(text, "body", "nickname"));
			string mem_type = MembershipUtil.GetJsonValue(text, "body", "mem_type");
			string img_url = WWW.UnEscapeURL(MembershipUtil.GetJsonValue(text, "body", "img_url"));
			HandlePush(MembershipUtil.GetJsonValue(text, "body", "push_receive"));
			
			StoreAuxAuthInfo(text);

			if (mem_type == "F")
			{
				DataPool.MyInfo.Instance.FacebookID = MembershipUtil.GetJsonValue( text, "body", "fb_id" );
			}
			MembershipInfo.Nation_ENG = MembershipUtil.GetJsonValue(text, "body", "nation_eng");
			// Set here because the Facebook path entered with state None from StartFacebookLogin.
			Sequence.Instance.State = Sequence.ClientState.AuthorizeWait;
			StartGame(MembershipInfo.AccessToken, usn, usr_id, nickname, mem_type, img_url);
		}
		else
		{
			string code = MembershipUtil.GetJsonValue(text, "code").Trim();
			// Code 207 only logs the SDK out and shows its localized message. It raises no
			// OnTryLoginFail and changes no state, unlike the other failures below.
			if (code == "207")
			{
				if (FB.IsLoggedIn)
				{
					FB.Logout();
				}
				
				string msg = SettingSystem.Instance.Localize("Lobby.ErrorMsg.LoginFail.207");
				CreateMessagePopup(msg);
			}
			else
			{
				// For non-offline failures the popup text includes the code and the server's
				// body.msg, for example "... errorcode : 500msg : ...".
				SnapshotErrorStatus("Error Facebook Registration");
				Callback.RaiseCallback("OnTryLoginFail", null);
				string error_msg = MembershipUtil.GetJsonValue(text, "body", "msg");
				string msg = string.Empty;
				if (IsNetworkOfflineMsg(text, error))
				{
					msg = SettingSystem.Instance.Localize("Lobby.ErrorMsg.NetworkOffline");
				}
				else
				{
					msg = "OnFacebookRegistration " + SettingSystem.Instance.Localize("Lobby.ErrorMsg.LoginFail") + " errorcode : " + code + "msg : " + error_msg;
					if (string.IsNullOrEmpty(code))
					{
						UserTracking.Instance.GAEvent("OnFacebookRegistration_UnknownFailure", SubstringMax(text, error, 500));
					}
				}
				CreateMessagePopup(msg);
				Sequence.Instance.State = Sequence.ClientState.AuthorizeFail;
			}
		}
	}

	/// <summary>
	/// Handles links from the 207 page. MembershipUtil.GetCommandLinkInfo splits the URL into a
	/// command and parameters. Commands other than "/207/login" and "/cancel" are ignored.
	/// </summary>
	public void OnClickLinkFacebookRegistrationError207(string url)
	{
		string command = string.Empty;
		Hashtable ht = null;

		MembershipUtil.GetCommandLinkInfo(url, out command, out ht);

		if (command == "/207/login")
		{
			ReloginTorbetiaQuittingFacebook(defaultTorbetiaEmail);
		}
		else if (command == "/cancel")
		{
			Callback.RaiseCallback("OnTryLoginFail", null);
		}
	}

	public void ReloginTorbetiaQuittingFacebook(string torbetiaEmail)
	{
	}

	/// <summary>
	/// Handles links from the Torbetia relogin page. "/login/done" needs acc_token and usn, reads
	/// the profile keys and starts the game as a Torbetia account without saving aux values or the
	/// push flag. The other known commands raise OnTryLoginFail.
	/// </summary>
	public void OnReloginTorbetiaQuittingFacebook(string url)
	{
		string command = string.Empty;
		Hashtable ht = null;

		MembershipUtil.GetCommandLinkInfo(url, out command, out ht);

		if (command == "/login/done")
		{
			// Only these two keys are checked before the profile keys are read.
			if (ht.ContainsKey("acc_token") && ht.ContainsKey("usn"))
			{
				MembershipInfo.AccessToken = WWW.UnEscapeURL(ht["acc_token"].ToString());
				MembershipInfo.AccessTokenUserType = MembershipInfo.MemberType.Torbetia;
				string usn = ht["usn"].ToString();
				string usr_id = WWW.UnEscapeURL(ht["usr_id"].ToString());
				string nickname = WWW.UnEscapeURL(ht["nickname"].ToString());
				string mem_type = ht["mem_type"].ToString();
				string img_url = WWW.UnEscapeURL(ht["img_url"].ToString());

				StartGame(MembershipInfo.AccessToken, usn, usr_id, nickname, mem_type, img_url);
			}
			else
			{
				Callback.RaiseCallback("OnTryLoginFail", null);
			}
		}
		else if (command == "/find_passwd/done")
		{
			Callback.RaiseCallback("OnTryLoginFail", null);
		}
		else if (command == "/cancel")
		{
			Callback.RaiseCallback("OnTryLoginFail", null);
		}
	}

	/// <summary>
	/// The first non-empty source wins: DefaultTorbetiaEmail, then the Torbetia ID saved by
	/// OnJoinLobby, then, on Android only, the market account email from GalvelioPlugin. If all are
	/// empty the result is an empty string.
	/// </summary>
	public string GetDefaultEmail()
	{
		string email = string.Empty;
		if (!string.IsNullOrEmpty(defaultTorbetiaEmail))
		{
			return defaultTorbetiaEmail;
		}
		if (string.IsNullOrEmpty(email))
		{
			email = MembershipInfo.HistoryTorbetiaID;
		}
		if (Application.platform == RuntimePlatform.Android)
		{
			if (string.IsNullOrEmpty(email))
			{
				email = GalvelioPlugin.GetDefaultMarketEmail();
			}
		}
		return email;
	}

	/// <summary>
	/// Email-and-password join on the S route. The flag is set before sending and cleared by the
	/// failure handler. The state becomes AuthorizeWait until the response arrives.
	/// </summary>
	public void RequestTorbetiaRegistration(string email, string password)
	{
		TaskDoing.RequestTorbetiaRegistration = true;
		WWWForm form = new WWWForm();

		form.AddField("route", "S");
		form.AddField("client_id", MembershipInfo.ClientID);
		form.AddField("d_token", PushServiceInfo.DeviceToken);
		
		form.AddField("root_yn", MembershipUtil.isrooting ? "Y" : "N");
		form.AddField("device", WWW.EscapeURL(DataPool.ClientInfo.Instance.DeviceInfo));
		// The email is sent Base64-encoded through MembershipUtil. The password goes into the form
		// unchanged, as in the other email requests.
		form.AddField("email", MembershipUtil.Base64Encode(email));
		form.AddField("passwd", password);
		form.AddField("game_lang", MembershipInfo.GameLanguage);
		form.AddField("s_key", MembershipUtil.GetSKey());
		form.AddField("loc_time", MembershipUtil.GetUtcOffsetSeconds());
		form.AddField("platform", AuthPlatform());

		AddFormData(ref form);

		Sequence.Instance.State = Sequence.ClientState.AuthorizeWait;

		StartCoroutine(MembershipUtil.WebRequestReceivingConfig("account_mobile/join", form, OnTorbetiaRegisration));
	}

	/// <summary>
	/// Success stores the token as a Torbetia account and continues through StartGame. Failure
	/// shows an offline or generic popup, hides loading and sets AuthorizeFail, but does not raise
	/// OnTryLoginFail.
	/// </summary>
	private void OnTorbetiaRegisration(bool success, string text, string error)
	{
		if (success)
		{
			MembershipInfo.AccessToken = MembershipUtil.GetJsonValue(text, "body", "acc_token");
			MembershipInfo.AccessTokenUserType = MembershipInfo.MemberType.Torbetia;
			string usn = MembershipUtil.GetJsonValue(text, "body", "usn");
			string usr_id = WWW.UnEscapeURL(MembershipUtil.GetJsonValue(text, "body", "usr_id"));
			string nickname = WWW.UnEscapeURL(MembershipUtil.GetJsonValue(text, "body", "nickname"));
			string mem_type = MembershipUtil.GetJsonValue(text, "body", "mem_type");
			string img_url = WWW.UnEscapeURL(MembershipUtil.GetJsonValue(text, "body", "img_url"));
			HandlePush(MembershipUtil.GetJsonValue(text, "body", "push_receive"));

			StoreAuxAuthInfo(text);
			MembershipInfo.Nation_ENG = MembershipUtil.GetJsonValue(text, "body", "nation_eng");
			StartGame(MembershipInfo.AccessToken, usn, usr_id, nickname, mem_type, img_url);
		}
		else
		{
			TaskDoing.RequestTorbetiaRegistration = false;
			SnapshotErrorStatus("Error on Torbetia Regisration");
			string msg = string.Empty;
			if (IsNetworkOfflineMsg(text, error))
			{
				msg = SettingSystem.Instance.Localize("Lobby.ErrorMsg.NetworkOffline");
			}
			else
			{
				msg = SettingSystem.Instance.Localize("Lobby.ErrorMsg.LoginFail");
				UserTracking.Instance.GAEvent("OnTorbetiaRegisration_UnknownFailure", SubstringMax(text, error, 500));
			}
			CreateMessagePopup(msg);
			PopupTools.ShowLoading(false, 0, null);
			Sequence.Instance.State = Sequence.ClientState.AuthorizeFail;
		}
	}

	/// <summary>
	/// Same valid/account request as RequestTorbetiaLogin, but the raw result goes only to the
	/// caller's callback and no flags or states change.
	/// </summary>
	public void IsValidAccount(string email, string password, Action<bool, string, string> callback)
	{
		WWWForm form = new WWWForm();
		form.AddField("email", MembershipUtil.Base64Encode(email));
		form.AddField("passwd", password);
		form.AddField("client_id", MembershipInfo.ClientID);
		form.AddField("s_key", MembershipUtil.GetSKey());
		StartCoroutine(MembershipUtil.WebRequest("valid/account", form, callback));
	}

	/// <summary>
	/// Credential check that, on success, continues into the normal token login through
	/// TryLoginByHistory.
	/// </summary>
	public void RequestTorbetiaLogin(string email, string password)
	{
		TaskDoing.RequestTorbetiaLogin = true;
		
		WWWForm form = new WWWForm();
		form.AddField("email", MembershipUtil.Base64Encode(email));
		form.AddField("passwd", password);
		form.AddField("client_id", MembershipInfo.ClientID);
		form.AddField("s_key", MembershipUtil.GetSKey());

		LoginStatus.migrateTorbetia = false;
		Sequence.Instance.MigrationStart();

		StartCoroutine(MembershipUtil.WebRequest("valid/account", form, OnRequestTorbetiaLogin));
	}

	/// <summary>
	/// On success the token returned by valid/account is saved as a Torbetia account, and
	/// TryLoginByHistory performs the actual login with it.
	/// </summary>
	void OnRequestTorbetiaLogin(bool success, string text, string error)
	{
		if (success)
		{
			Sequence.Instance.State = Sequence.ClientState.None;
			
			MembershipInfo.AccessToken = MembershipUtil.GetJsonValue(text, "body", "acc_token");
			MembershipInfo.AccessTokenUserType = MembershipInfo.MemberType.Torbetia;
			HandlePush(MembershipUtil.GetJsonValue(text, "body", "push_receive"));

			StoreAuxAuthInfo(text);
			// Sends the S-route login with the token just stored, so the profile and StartGame
			// come from that second response. If migration info is pending, it takes the migration
			// path instead.
			TryLoginByHistory();

			// 시스타 로그인 창 닫고, AuthorizeWait으로 돌아간다.
			LoginStatus.loginTorbetia = false;
			Sequence.Instance.State = Sequence.ClientState.AuthorizeWait;
		}
		else
		{
			string code = MembershipUtil.GetJsonValue(text, "code").Trim();
			string msg;

			// The listed codes use the localization key "Lobby.ErrorMsg.LoginFail." followed by
			// the code, for example "Lobby.ErrorMsg.LoginFail.204". Any other code shows the
			// server's body.msg.
			switch (code)
			{
				case "201":
				case "203":
				case "204":
				case "205":
				case "206":
				case "207":
					msg = SettingSystem.Instance.Localize("Lobby.ErrorMsg.LoginFail." + code);
					break;
				default:
					// The offline text replaces the message only when both the code and body.msg
					// are empty. That case breaks out early and skips tracking.
					msg = MembershipUtil.GetJsonValue(text, "body", "msg").Trim();
					if (string.IsNullOrEmpty(code))
					{
						if (string.IsNullOrEmpty(msg))
						{
							if (IsNetworkOfflineMsg(text, error))
							{
								msg = SettingSystem.Instance.Localize("Lobby.ErrorMsg.NetworkOffline");
								break;
							}
						}
					}

					string reason = "OnRequestTorbetiaLogin_UnknownFailure";
					// The code is appended to the event name. For example, code "500" gives
					// "OnRequestTorbetiaLogin_UnknownFailure500" and an empty code gives the plain
					// name.
					UserTracking.Instance.GAEvent(null == code ? reason : reason + code, SubstringMax(text, error, 500));
					break;
			}

			PopupTools.ShowLoading(false, 0, null);

			CreateMessagePopup(msg);
		}
	}

	//비밀번호 변경
	public void RequestChangePassword(string password, Action<bool, string, string> callback)
	{
		// Only the current token, the new password and the client id are sent. There is no s_key,
		// unlike the other password requests.
		WWWForm form = new WWWForm();

		form.AddField("acc_token", WWW.EscapeURL(MembershipInfo.AccessToken));
		form.AddField("passwd", password);
		form.AddField("client_id", MembershipInfo.ClientID);

		// A caller-supplied callback replaces the default handler completely, so it must show any
		// result popup itself.
		if (callback == null)
		{
			callback = OnRequestChangePassword;
		}
		StartCoroutine(MembershipUtil.WebRequest("passwd/change", form, callback));
	}

	/// <summary>
	/// Success shows the localized confirmation. Failure shows the server's body.msg as it is.
	/// </summary>
	void OnRequestChangePassword(bool success, string text, string error)
	{
		string msg;
		if (success)
		{
			msg = SettingSystem.Instance.Localize("Popup.ChangePassword.Success");
		}
		else
		{
			msg = MembershipUtil.GetJsonValue(text, "body", "msg");
		}
		CreateMessagePopup(msg);
	}
	
	/// <summary>
	/// A null callback selects the default handler, which reacts only to failures.
	/// </summary>
	public void RequestAccountExists(string email, Action<bool, string, string> callback)
	{
		WWWForm form = new WWWForm();
		
		form.AddField("email", MembershipUtil.Base64Encode(email));
		form.AddField("client_id", MembershipInfo.ClientID);
		form.AddField("s_key", MembershipUtil.GetSKey());
		
		if (callback == null)
		{
			callback = OnRequestAccountExists;
		}
		StartCoroutine(MembershipUtil.WebRequest("account/exists", form, callback));
	}

	/// <summary>
	/// Success does nothing here. On failure, code 204 uses its localized message and any other
	/// code shows body.msg.
	/// </summary>
	void OnRequestAccountExists(bool success, string text, string error)
	{
		string msg;
		if (success)
		{
		}
		else
		{
			string code = MembershipUtil.GetJsonValue(text, "code").Trim();
			switch (code)
			{
				case "204":
					msg = SettingSystem.Instance.Localize("Lobby.ErrorMsg.LoginFail." + code);
					break;
					
				default:
					msg = MembershipUtil.GetJsonValue(text, "body", "msg");
					break;
			}
			CreateMessagePopup(msg);
		}
	}

	/// <summary>
	/// Requests a temporary password mail. The default handler reports only failures.
	/// </summary>
	public void RequestTempPassword(string email, Action<bool, string, string> callback)
	{
		WWWForm form = new WWWForm();
		
		form.AddField("email", MembershipUtil.Base64Encode(email));
		form.AddField("client_id", MembershipInfo.ClientID);
		form.AddField("s_key", MembershipUtil.GetSKey());
		
		if (callback == null)
		{
			callback = OnRequestTempPassword;
		}

		StartCoroutine(MembershipUtil.WebRequest("passwd/mail", form, callback));
	}

	/// <summary>
	/// Success produces no popup, so any confirmation has to come from a caller-supplied callback.
	/// </summary>
	void OnRequestTempPassword(bool success, string text, string error)
	{
		if (!success)
		{
			string msg = MembershipUtil.GetJsonValue(text, "body", "msg");
			CreateMessagePopup(msg);
		}
	}

	/// <summary>
	/// Closing the Torbetia page counts as a failed login attempt for listeners.
	/// </summary>
	public void OnBackCloseTorbetiaLogin()
	{
		Callback.RaiseCallback("OnTryLoginFail", null);
	}

	/// <summary>
	/// Both "/login/done" and "/join/done" start the game as a Torbetia account, but only the login
	/// sets TorbetiaLoginDone. Missing acc_token or usn, "/find_passwd/done" and "/cancel" raise
	/// OnTryLoginFail.
	/// </summary>
	public void OnClickLinkTorbetiaPage(string url)
	{
		string command = string.Empty;
		Hashtable ht = null;
		
		MembershipUtil.GetCommandLinkInfo(url, out command, out ht);
		
		if (command == "/login/done" || command == "/join/done")
		{
			if (ht.ContainsKey("acc_token") && ht.ContainsKey("usn"))
			{
				string usn = ht["usn"].ToString();

				MembershipInfo.AccessToken = WWW.UnEscapeURL(ht["acc_token"].ToString());
				MembershipInfo.AccessTokenUserType = MembershipInfo.MemberType.Torbetia;

				if(command == "/join/done")
				{
				}
				else
				{
					TaskDoing.TorbetiaLoginDone = true;
				}

				string usr_id = WWW.UnEscapeURL(ht["usr_id"].ToString());
				string nickname = WWW.UnEscapeURL(ht["nickname"].ToString());
				string mem_type = ht["mem_type"].ToString();
				string img_url = WWW.UnEscapeURL(ht["img_url"].ToString());

				StartGame(MembershipInfo.AccessToken, usn, usr_id, nickname, mem_type, img_url);
			}
			else
			{
				Callback.RaiseCallback("OnTryLoginFail", null);
			}
		}
		else if (command == "/find_passwd/done")
		{
			Callback.RaiseCallback("OnTryLoginFail", null);
		}
		else if (command == "/cancel")
		{
			Callback.RaiseCallback("OnTryLoginFail", null);
		}
	}

	/// <summary>
	/// Local state is cleared first: the Facebook session, profile, migration info and friends.
	/// </summary>
	public void RequestLogout()
	{
		if (FB.IsLoggedIn)
		{
			FB.Logout();
		}
		profile = null;
		MembershipMigrationInfo.Instance.ResetMigrationInfo();

		FriendsInfo.Instance.Clear();
		WWWForm form = new WWWForm();
		// The form picks up the token before MembershipInfo.Reset runs, so the logout request
		// carries the token that was in use when logout began.
		form.AddField("acc_token", WWW.EscapeURL(MembershipInfo.AccessToken));
		form.AddField("client_id", MembershipInfo.ClientID);
		form.AddField("s_key", MembershipUtil.GetSKey());

		MembershipInfo.Reset();
		StartCoroutine(MembershipUtil.WebRequest("logout/user", form, OnLogout));
	}

	/// <summary>
	/// Loading is hidden for both outcomes. Only success clears the stored token, type and
	/// authLoginned. Listeners get the success flag through OnLogout.
	/// </summary>
	public void OnLogout(bool success, string text, string error)
	{
		PopupTools.ShowLoading(false, 0, null);
		if (success)
		{
			MembershipInfo.AccessToken = string.Empty;
			MembershipInfo.AccessTokenUserType = MembershipInfo.MemberType.Invalid;
			authLoginned = false;
		}
		else
		{
			string err_msg = MembershipUtil.GetJsonValue(text, "body", "msg");
		}
		Callback.RaiseCallback("OnLogout", success);
	}
	
	/// <summary>
	/// Checks the stored token with valid/token. The F route sends only the Facebook token, and an
	/// Invalid type adds no route fields. No platform, device or AddFormData fields are sent.
	/// </summary>
	public void ReAuth()
	{
		WWWForm form = new WWWForm();
		
		switch (MembershipInfo.AccessTokenUserType)
		{
			case MembershipInfo.MemberType.Guest:
				form.AddField("route", "G");
				form.AddField("acc_token", WWW.EscapeURL(MembershipInfo.AccessToken));
				break;
			// Unlike the login routes, no account token is sent for Facebook here.
			case MembershipInfo.MemberType.Facebook:
				form.AddField("route", "F");
				form.AddField("fb_token", FB.AccessToken);
				break;
			case MembershipInfo.MemberType.Torbetia:
				form.AddField("route", "S");
				form.AddField("acc_token", WWW.EscapeURL(MembershipInfo.AccessToken));
				break;
		}

		form.AddField("client_id", MembershipInfo.ClientID);

		form.AddField("s_key", MembershipUtil.GetSKey());
		form.AddField("loc_time", MembershipUtil.GetUtcOffsetSeconds());
		form.AddField("d_token", PushServiceInfo.DeviceToken);


		StartCoroutine(MembershipUtil.WebRequest("valid/token", form, OnReAuth));
	}
	
	/// <summary>
	/// Success refreshes the token, push flag and aux values without touching MyInfo or raising any
	/// event. Failure sets AuthorizeFail and shows the raw response text.
	/// </summary>
	public void OnReAuth(bool success, string text, string error)
	{
		if (success)
		{
			MembershipInfo.AccessToken = MembershipUtil.GetJsonValue(text, "body", "acc_token");
			HandlePush(MembershipUtil.GetJsonValue(text, "body", "push_receive"));

			StoreAuxAuthInfo(text);
		}
		else
		{
			SnapshotErrorStatus("Error on ReAuth");
			Sequence.Instance.State = Sequence.ClientState.AuthorizeFail;
			
			CreateMessagePopup("Error on ReAuth:" + text);
		}
	}

	/// <summary>
	/// Sends a single-recipient app request. The callback runs only when the SDK reports no error,
	/// so a failure is silent to the caller.
	/// </summary>
	public void RequestAppRequest(string fbusn, string title, string msg, string data, Action callback)
	{
		string[] usns = { fbusn };
		FB.AppRequest(msg, usns, null, null, null, data, title, (result) => {
			if (result.Error == null)
			{
				if (callback != null)
				{
					callback();
				}
			}
		} );
	}
	
	/// <summary>
	/// Cached valid data is processed at once. Otherwise the handler subscribes and the data is
	/// requested, and the handler unsubscribes itself when it runs.
	/// </summary>
	public void FindAndFollowFBFriendsHavingUSN()
	{
		if (FBFriendPlayerInfo.Instance.HaveValidData())
		{
			OnAssignFBFriendPlayerInfo(FBFriendPlayerInfo.Instance.Data);
		}
		else
		{
			// Subscribing before RequestData means a synchronous reply still reaches the handler.
			FBFriendPlayerInfo.Instance.OnAssignFBFriendPlayerInfo += OnAssignFBFriendPlayerInfo;
			FBFriendPlayerInfo.Instance.RequestData();
		}
	}

	/// <summary>
	/// The handler removes itself, so it runs once per RequestData. Players already in the Torbetia
	/// friend list are removed from the Facebook data, which is the shared FBFriendPlayerInfo
	/// dictionary, not a copy.
	/// </summary>
	void OnAssignFBFriendPlayerInfo(Dictionary<int, FacebookFriendInfo> data)
	{
		FBFriendPlayerInfo.Instance.OnAssignFBFriendPlayerInfo -= OnAssignFBFriendPlayerInfo;

		Dictionary<int, TorbetiaFriendInfo> torbetiaData = FriendsInfo.Instance.TorbetiaFriendsData;
		Dictionary<int, FacebookFriendInfo> facebookData = FBFriendPlayerInfo.Instance.Data;
		// Example: Torbetia friends {10, 20} and Facebook data {10, 30} leave {30}, and one friend
		// goes to AddAllFBFriends. The data argument is not used; the shared instance data is read
		// instead.
		if (torbetiaData != null && facebookData != null && torbetiaData.Count > 0)
		{
			foreach(int usn in torbetiaData.Keys)
			{
				facebookData.Remove(usn);
			}
		}
		
		// Nothing is sent when the filtered dictionary is empty.
		if (facebookData != null)
		{
			if (0 < facebookData.Count)
			{
				NmZalderenMonoSingleton<SequenceCommunity>.Instance.AddAllFBFriends(facebookData);
			}
		}
	}

	/// <summary>
	/// Graph API call for friends who do not use the app, with their name and a large picture. The
	/// callback is stored for the response handler.
	/// </summary>
	public void GetFacebookNotAppFriendInfo(Action<FBResult> callback)
	{
		CallAfterFacebookFriends = callback;
		FB.API("me/invitable_friends?fields=name,picture.type(large)", Facebook.HttpMethod.GET, OnGetFacebookNotAppFriendInfo);
	}

	/// <summary>
	/// Parses the response with MiniJSON and replaces NotAppFriendsData as a whole, then raises the
	/// event. The stored callback gets the raw result whether or not parsing ran.
	/// </summary>
	public void OnGetFacebookNotAppFriendInfo(FBResult result)
	{
		if (result.Error == null)
		{
			Dictionary<string, object> datas = MiniJSON.Json.Deserialize(result.Text) as Dictionary<string, object>;
			object returnObj;
			if (datas.TryGetValue("data", out returnObj))
			{
				List<object> ar = returnObj as List<object>;

				var tmp = new Dictionary<string, FacebookFriendInfo>();
				// Each Graph entry is mapped into a ContactRecord: id goes to Name, name goes to
				// Phone, picture.data.url goes to Address, and Age is 0.
				foreach (Dictionary<string, object> user in ar)
				{
					var userInfo = new ContactRecord();
					userInfo.Age = 0;
					userInfo.Name = user["id"].ToString();
					userInfo.Phone = user["name"].ToString();
					var picture = user["picture"] as Dictionary<string, object>;
					var picdata = picture["data"] as Dictionary<string, object>;
					userInfo.Address = picdata["url"].ToString();

					var fbFriendInfo = new FacebookFriendInfo();
					// The dictionary is keyed by id, so a repeated id keeps only its last entry.
					// Data is set after insertion, which works because the dictionary holds the
					// object reference.
					tmp[userInfo.Name] = fbFriendInfo;
					
					fbFriendInfo.Data = userInfo;
				}

				FriendsInfo.Instance.NotAppFriendsData = tmp;
				Callback.RaiseCallback("OnGetFacebookNotAppFriendInfo", null);
			}
		}

		// Runs for both success and error results, and only once per request.
		if (CallAfterFacebookFriends != null)
		{
			CallAfterFacebookFriends(result);
			CallAfterFacebookFriends = null;
		}
	}

	/// <summary>
	/// Sets MigrationTorbetia as the state before the Facebook login. OnInitFacebook then leaves
	/// StartAppChange unset, because doingMigrateToFacebook is true.
	/// </summary>
	public void MigrateToFacebook(Action<bool> callback)
	{
		// Loading stays visible until one of the migration handlers hides it. InitFacebook success
		// leads to the migrate request, and failure leads to OnFacebookLoginForMigrationFail.
		PopupTools.ShowLoading(true, 0, null);
		doingMigrateToFacebook = true;
		migrateToFBCallback = callback;
		Sequence.Instance.State = Sequence.ClientState.MigrationTorbetia;

		Sequence.Instance.MigrationStart();

		InitFacebook(MembershipUtil.FBLoginScope(),
				delegate()
				{
					OnFacebookLoginForMigration();
				},
				delegate(string msg)
				{
					OnFacebookLoginForMigrationFail(msg);
				});
	}

	/// <summary>
	/// Undoes the migration attempt: it clears the flag, hides loading, logs the SDK out and puts
	/// the client back to Authorized through Sequence.OnAuthorize(true).
	/// </summary>
	public void OnFacebookLoginForMigrationFail(string msg)
	{
		doingMigrateToFacebook = false;
		PopupTools.ShowLoading(false, 0, null);
		if (FB.IsLoggedIn)
		{
			FB.Logout();
		}
		Sequence.Instance.State = Sequence.ClientState.Authorized;
		Sequence.Instance.OnAuthorize(true);
	}

	/// <summary>
	/// Sends migrate/user on the F route with both the SDK token and the current account token.
	/// This uses WebRequest, not the config-receiving variant.
	/// </summary>
	public void OnFacebookLoginForMigration()
	{

		WWWForm form = new WWWForm();
		
		form.AddField("route", "F");
		form.AddField("client_id", MembershipInfo.ClientID);
		form.AddField("fb_token", FB.AccessToken);
		form.AddField("acc_token", WWW.EscapeURL(MembershipInfo.AccessToken));

		form.AddField("s_key", MembershipUtil.GetSKey());
		form.AddField("loc_time", MembershipUtil.GetUtcOffsetSeconds());
		form.AddField("d_token", PushServiceInfo.DeviceToken);
		
		AddFormData(ref form);

		StartCoroutine(MembershipUtil.WebRequest("migrate/user", form, OnMigrateToFacebook));
	}

	/// <summary>
	/// Success does not switch accounts immediately. The new account goes into
	/// MembershipMigrationInfo with no usn, and TryLoginByHistory applies it through
	/// StartGameWithMigration. HaveWelcomeMigration makes OnJoinLobby send the welcome request
	/// later.
	/// </summary>
	public void OnMigrateToFacebook(bool success, string text, string error)
	{
		PopupTools.ShowLoading(false, 0, null);
		doingMigrateToFacebook = false;

		if (success)
		{

			string acc_token = MembershipUtil.GetJsonValue(text, "body", "acc_token");
			string usr_id = WWW.UnEscapeURL(MembershipUtil.GetJsonValue(text, "body", "usr_id"));
			string nickname = WWW.UnEscapeURL(MembershipUtil.GetJsonValue(text, "body", "nickname"));
			string mem_type = MembershipUtil.GetJsonValue(text, "body", "mem_type");
			string img_url = WWW.UnEscapeURL(MembershipUtil.GetJsonValue(text, "body", "img_url"));
			HandlePush(MembershipUtil.GetJsonValue(text, "body", "push_receive"));

			StoreAuxAuthInfo(text);

			if (mem_type == "F")
			{
				MyInfo.Instance.FacebookID = MembershipUtil.GetJsonValue( text, "body", "fb_id" );
			}
			MembershipInfo.Nation_ENG = MembershipUtil.GetJsonValue(text, "body", "nation_eng");
			// The null argument leaves the usn unset in the migration info.
			// OnReloginFacebookQuittingGuest passes one.
			MembershipMigrationInfo.Instance.SetMigrationInfo(
					acc_token,
					MembershipInfo.MemberType.Facebook,
					null,
					usr_id,
					nickname,
					mem_type,
					img_url);
			MembershipMigrationInfo.Instance.HaveWelcomeMigration = true;
			FriendsInfo.Instance.Clear();

			if (migrateToFBCallback != null)
			{
				migrateToFBCallback(true);
				migrateToFBCallback = null;
			}
			Callback.RaiseCallback("OnMigration", null);
		}
		else
		{
			string code = MembershipUtil.GetJsonValue(text, "code").Trim();
			// Code 201 asks the player. Choosing login joins with the Facebook account through
			// ReloginFacebookQuittingGuest. Declining logs out of Facebook and returns to
			// Authorized.
			if (code == "201")
			{
				PopupAlreadySignedUp pop = PopupTools.CreateAlreadySignedUpPopup( PopupTools.GetNextLayer(PopupTools.Layer.TOP, PopupTools.Layer.TOPMOST),
                       delegate(bool login) {
                        if (login)
                        {
                            ReloginFacebookQuittingGuest();

                        }
                        else
                        {
                            if (FB.IsLoggedIn)
                            {
                                FB.Logout();
                            }

                            Sequence.Instance.State = Sequence.ClientState.Authorized;
                            bool isAuthorized = true;
                            Sequence.Instance.OnAuthorize(isAuthorized);

                            TaskDoing.ReloginFacebookQuittingGuest = false;
						}
					});
			}
			else if (code == "207")
			{
				// The email in body.data.email is kept so that GetDefaultEmail can pre-fill the
				// Torbetia login in the Login scene that the popup may open.
				defaultTorbetiaEmail = WWW.UnEscapeURL(MembershipUtil.GetJsonValue( text, "body", "data", "email" ));

				if (FB.IsLoggedIn)
				{
					FB.Logout();
				}
				
				PopupAlreadySignedUp pop = PopupTools.CreateAlreadySignedUpPopup( PopupTools.GetNextLayer(PopupTools.Layer.TOP, PopupTools.Layer.TOPMOST),
				delegate(bool login) {
					if (login)
					{
						// 시스타 로그인 창을 오픈해서 이관시킨다.
						LoginStatus.loginTorbetia = true;
						CommonTools.LoadScene("Login");
					}
					else
					{
						Sequence.Instance.State = Sequence.ClientState.Authorized;
						bool isAuthorized = true;
						Sequence.Instance.OnAuthorize(isAuthorized);
					}
				} );
			}
			else
			{
				// Every other failure logs out of Facebook, shows the error and returns to
				// Authorized.
				if (FB.IsLoggedIn)
				{
					FB.Logout();
				}
				SnapshotErrorStatus("Error on Migrate To Facebook");
				string error_msg = MembershipUtil.GetJsonValue(text, "body", "msg");
				string msg = string.Empty;
				if (IsNetworkOfflineMsg(text, error))
				{
					msg = SettingSystem.Instance.Localize("Lobby.ErrorMsg.NetworkOffline");
				}
				else
				{
					msg = SettingSystem.Instance.Localize("Lobby.ErrorMsg.LoginFail") + " : " + code + "\n" + error_msg;
					if (string.IsNullOrEmpty(code))
					{
						UserTracking.Instance.GAEvent("OnMigrateToFacebook_UnknownFailure", SubstringMax(text, error, 500));
					}
				}
				CreateMessagePopup(msg);
				Sequence.Instance.State = Sequence.ClientState.Authorized;
				bool isAuthorized = true;
				Sequence.Instance.OnAuthorize(isAuthorized);
				// Code "3" retries the Facebook login with the migration handlers.
				// doingMigrateToFacebook was already cleared at the top and the state is
				// Authorized, so OnInitFacebook's dialog path sets StartAppChange on this retry.
				if (code == "3")
				{
					InitFacebook(MembershipUtil.FBLoginScope(),
							delegate()
							{
								OnFacebookLoginForMigration();
							},
							delegate(string errMsg)
							{
								OnFacebookLoginForMigrationFail(errMsg);
							});
				}
			}
		}
	}

	/// <summary>
	/// Joins with the Facebook account so that the player can switch to it. The response goes to
	/// OnReloginFacebookQuittingGuest.
	/// </summary>
	public void ReloginFacebookQuittingGuest()
	{
		PopupTools.ShowLoading(true, 0, null);
		WWWForm form = new WWWForm();
		
		form.AddField("route", "F");
		form.AddField("client_id", MembershipInfo.ClientID);
		form.AddField("fb_token", FB.AccessToken);
		form.AddField("d_token", PushServiceInfo.DeviceToken);

		form.AddField("device", WWW.EscapeURL(DataPool.ClientInfo.Instance.DeviceInfo));
	
		form.AddField("root_yn", MembershipUtil.isrooting ? "Y" : "N");

		// A fixed game_lang value is sent here instead of MembershipInfo.GameLanguage, which the
		// other join requests use.
		form.AddField("game_lang", "1"); 
		form.AddField("s_key", MembershipUtil.GetSKey());
		form.AddField("loc_time", MembershipUtil.GetUtcOffsetSeconds());
		form.AddField("platform", AuthPlatform());

		AddFormData(ref form);
		
		StartCoroutine(MembershipUtil.WebRequestReceivingConfig("account_mobile/join", form, OnReloginFacebookQuittingGuest));
	}

	/// <summary>
	/// Success records the Facebook account as migration info that includes the usn, fires the
	/// migration callback and clears friend and profile data. Failure logs out, shows the error and
	/// restarts the Sequence.
	/// </summary>
	public void OnReloginFacebookQuittingGuest(bool success, string text, string error)
	{
		if (success)
		{
			TaskDoing.ReloginFacebookQuittingGuest = true;
			string acc_token = MembershipUtil.GetJsonValue(text, "body", "acc_token");
			string usn = MembershipUtil.GetJsonValue(text, "body", "usn");
			string usr_id = WWW.UnEscapeURL(MembershipUtil.GetJsonValue(text, "body", "usr_id"));
			string nickname = WWW.UnEscapeURL(MembershipUtil.GetJsonValue(text, "body", "nickname"));
			string mem_type = MembershipUtil.GetJsonValue(text, "body", "mem_type");
			string img_url = WWW.UnEscapeURL(MembershipUtil.GetJsonValue(text, "body", "img_url"));
			HandlePush(MembershipUtil.GetJsonValue(text, "body", "push_receive"));

			StoreAuxAuthInfo(text);

			if (mem_type == "F")
			{
				MyInfo.Instance.FacebookID = MembershipUtil.GetJsonValue(text, "body", "fb_id" );
			}
			MembershipInfo.Nation_ENG = MembershipUtil.GetJsonValue(text, "body", "nation_eng");
			// HaveWelcomeMigration is not set on this path, so OnJoinLobby sends no welcome
			// request after the switch.
			MembershipMigrationInfo.Instance.SetMigrationInfo(acc_token, MembershipInfo.MemberType.Facebook, usn, usr_id, nickname, mem_type, img_url);
			if (migrateToFBCallback != null)
			{
				migrateToFBCallback(true);
				migrateToFBCallback = null;
			}
			FriendsInfo.Instance.Clear();
			// MyInfo is cleared after the migration info is stored; StartGameWithMigration later
			// fills it from that info.
			MyInfo.Instance.Clear();

			Callback.RaiseCallback("OnMigration", null);
		}
		else
		{
			TaskDoing.ReloginFacebookQuittingGuest = false;

			if (FB.IsLoggedIn)
			{
				FB.Logout();
			}
			SnapshotErrorStatus("Error Relogin Facebook Quitting Guest");
			PopupTools.ShowLoading(false, 0, null);
			string error_msg = MembershipUtil.GetJsonValue(text, "body", "msg");
			string msg = SettingSystem.Instance.Localize("Lobby.ErrorMsg.LoginFail") + error_msg;
			CreateMessagePopup(msg);
			Sequence.Instance.Restart();
		}
	}

	/// <summary>
	/// Torbetia counterpart of the Facebook migration. A null callback selects OnMigrateToTorbetia,
	/// which stores the result as pending migration info.
	/// </summary>
	public void MigrateToTorbetia(string email, string password, Action<bool, string, string> callback)
	{
		WWWForm form = new WWWForm();
		
		form.AddField("route", "S");
		form.AddField("client_id", MembershipInfo.ClientID);
		form.AddField("acc_token", WWW.EscapeURL(MembershipInfo.AccessToken));

		form.AddField("s_key", MembershipUtil.GetSKey());
		form.AddField("email", MembershipUtil.Base64Encode(email));
		form.AddField("passwd", password);
		form.AddField("loc_time", MembershipUtil.GetUtcOffsetSeconds());
		form.AddField("d_token", PushServiceInfo.DeviceToken);
		
		AddFormData(ref form);
		
		if (callback == null)
		{
			callback = OnMigrateToTorbetia;
		}
		Sequence.Instance.MigrationStart();
		StartCoroutine(MembershipUtil.WebRequest("migrate/user", form, callback));
	}

	/// <summary>
	/// Success stores the Torbetia account as pending migration info with no usn, sets
	/// HaveWelcomeMigration and raises OnMigration. Failure shows the raw response for five
	/// seconds.
	/// </summary>
	void OnMigrateToTorbetia(bool success, string text, string error)
	{
		if (success)
		{
			string acc_token = MembershipUtil.GetJsonValue(text, "body", "acc_token");
			string usr_id = WWW.UnEscapeURL(MembershipUtil.GetJsonValue(text, "body", "usr_id"));
			string nickname = WWW.UnEscapeURL(MembershipUtil.GetJsonValue(text, "body", "nickname"));
			string mem_type = MembershipUtil.GetJsonValue(text, "body", "mem_type");
			string img_url = WWW.UnEscapeURL(MembershipUtil.GetJsonValue(text, "body", "img_url"));
			HandlePush(MembershipUtil.GetJsonValue(text, "body", "push_receive"));

			StoreAuxAuthInfo(text);

			MembershipMigrationInfo.Instance.SetMigrationInfo(
					acc_token,
					MembershipInfo.MemberType.Torbetia,
					null,
					usr_id,
					nickname,
					mem_type,
					img_url);
			MembershipMigrationInfo.Instance.HaveWelcomeMigration = true;
			Callback.RaiseCallback("OnMigration", null);
		}
		else
		{
			PopupTools.ShowLoading(false, 0, null);
			PopupMessage pop = PopupTools.CreateMessagePopup("OnMigrateToTorbetia Error" + text, 5f, null);
		}
	}

	/// <summary>
	/// Clears the aux values of the outgoing token before DoMigration runs.
	/// </summary>
	public void StartGameWithMigration()
	{
		if (!string.IsNullOrEmpty(MembershipInfo.AccessToken))
		{
			ClearAuxAuthInfoForToken(MembershipInfo.AccessToken);
		}
		// StartGame then reads the token from MembershipInfo and the profile from MyInfo, so
		// whatever DoMigration writes into them is what gets applied. The USN goes through
		// ToString and back through Convert.ToInt32.
		MembershipMigrationInfo.Instance.DoMigration();

		StartGame(MembershipInfo.AccessToken,
				MyInfo.Instance.USN.ToString(),
				MyInfo.Instance.UID,
				MyInfo.Instance.NickName,
				MyInfo.Instance.UserType,
				MyInfo.Instance.ProfileImage);
	}

	/// <summary>
	/// Deletes the request through the Graph API. The result is ignored.
	/// </summary>
	public void DeleteAppRequest(string request_id)
	{
		FB.API(request_id, Facebook.HttpMethod.DELETE, OnDeleteAppRequest);
	}
	
	static void OnDeleteAppRequest(FBResult result)
	{}

	public void PluginLog(string msg)
	{
	}

	/// <summary>
	/// Only guest accounts qualify.
	/// </summary>
	public bool CanShowUpgradeButton()
	{
		return MembershipInfo.AccessTokenUserType == MembershipInfo.MemberType.Guest;
	}

	/// <summary>
	/// Makes sure that Facebook is initialized and logged in before invites. Either missing step
	/// runs InitFacebook, whose outcome goes to the callback as (true, null) or (false, message).
	/// An existing session answers true at once.
	/// </summary>
	public void InviteFBFriend(Action<bool, string> callback)
	{
		if (false == didFBInit)
		{
			InitFacebook(MembershipUtil.FBLoginScope(), ()=>{
                callback(true,null);
			}, (string msg)=>{
				callback(false, msg);
			});
		}
		else if (false == FB.IsLoggedIn)
		{
			InitFacebook(MembershipUtil.FBLoginScope(), ()=>{
				callback(true,null);
			}, (string msg)=>{
				callback(false, msg);
			});
		}
		else
		{
		    callback(true,null);
		}
	}

	/// <summary>
	/// Loading is shown here. A Facebook init failure hides it. Otherwise TryLikePage, or the
	/// reward answer in OnRequestSomething, hides it.
	/// </summary>
	public void LikePage(Action<bool> callback)
	{
		PopupTools.ShowLoading(true, 0, null);
		if (false == didFBInit || false == FB.IsLoggedIn)
		{
			InitFacebook(MembershipUtil.FBLoginScope(),
					()=>{
						TryLikePage(callback);
					},
					(string msg)=>{
						PopupTools.ShowLoading(false, 0, null);
					});
		}
		else
		{
			TryLikePage(callback);
		}
	}

	/// <summary>
	/// A confirmed like requests the reward, and OnRequestSomething hides the loading. No like
	/// hides it here.
	/// </summary>
	void TryLikePage(Action<bool> callback)
	{
		GetFacebookLikePageInfo(
				(bool liked)=>{
					if (liked)
					{
						RequestFacebookLikeReward();
					}
					else
					{
						PopupTools.ShowLoading(false, 0, null);
					}
				});
	}

	public void OpenTorbetiaFanPage()
	{
	}

	void ShowDupeFacebookLikeMsg()
	{
		string msg = SettingSystem.Instance.Localize("Lobby.ErrorMsg.LikeDupe");
	}

	/// <summary>
	/// Does nothing outside LobbyIn. The player is both sender and receiver: nickname, image and
	/// USN all come from MyInfo. The answer arrives at OnRequestSomething.
	/// </summary>
	public void RequestFacebookLikeReward()
	{
		if( Sequence.Instance.State != Sequence.ClientState.LobbyIn )
		{
			return;
		}
		StatusStringFacebook += "LikePage RequestFacebookLikeReward";
		
		// FBLikeDisable is set before the request is sent, whatever the answer turns out to be.
		ContentsInfo.Instance.FBLikeDisable = true;
		int protocol = 2;
		string nick = MyInfo.Instance.NickName;
		string image = MyInfo.Instance.ProfileImage;
		string fbnick = MyInfo.Instance.NickName;
		string fbimage = MyInfo.Instance.ProfileImage;
		int receiverUsn = MyInfo.Instance.USN;
		int deliveryID = 10;
		long questID = (long)0;
		COMMUNITY.RequestSomething.Instance.Request(protocol, nick, image, fbnick, fbimage, receiverUsn, deliveryID, questID);
	}

	/// <summary>
	/// Hides loading for any community answer. The welcome-migration follow-up runs only when Green
	/// is 4 and Red is 0.
	/// </summary>
	public void OnRequestSomething(object ans)
	{
		PopupTools.ShowLoading(false, 0, null);

		Palette obj = ans as Palette;

		// This is where HaveWelcomeMigration, set by the migration handlers and checked in
		// OnJoinLobby, is turned off. For Facebook accounts the matching friends are also
		// followed.
		if (obj.Green == 4)
		{
			if (obj.Red == 0)
			{
				MembershipMigrationInfo.Instance.HaveWelcomeMigration = false;
				MembershipMigrationInfo.HaveUpgradePopup = true;
				if (LobbyUI.IsActive)
				{
					LobbyUI.Instance.CheckLobbyContinuousPopup();
				}
				if (MembershipInfo.AccessTokenUserType == MembershipInfo.MemberType.Facebook)
				{
					FindAndFollowFBFriendsHavingUSN();
				}
			}
		}
	}

	public void Report(string msg)
	{
		
	}


	/// <summary>
	/// Stopping the named coroutine first ensures that only one polling loop runs.
	/// </summary>
	public void StartOrientationReset()
	{
		StopCoroutine("OrientationReset");
		StartCoroutine("OrientationReset");
	}
	
	public void StopOrientationReset()
	{
		StopCoroutine("OrientationReset");
	}
	
	/// <summary>
	/// Polls once per frame while the screen is Portrait. At the first other orientation it
	/// switches to auto-rotation limited to the two landscape orientations and ends.
	/// </summary>
	public IEnumerator OrientationReset()
	{
		while (true)
		{
			if (Screen.orientation != ScreenOrientation.Portrait)
			{
				Screen.orientation = ScreenOrientation.AutoRotation;
				Screen.autorotateToPortrait = false;
				Screen.autorotateToPortraitUpsideDown = false;
				Screen.autorotateToLandscapeLeft = true;
				Screen.autorotateToLandscapeRight = true;
				yield break;
			}
			yield return null;
		}
	}

	/// <summary>
	/// Every popup shown through this helper gets the same 5f argument and no button callback.
	/// </summary>
	void CreateMessagePopup(string msg)
	{
		PopupTools.CreateMessagePopup(msg, 5f, null);
	}
	
	
	/// <summary>
	/// After a successful request, one entry per recipient is sent to NRegistFBInviteCode with
	/// Reading set to the request id and Unit set to the recipient id. The callback runs only when
	/// the response contains a request id.
	/// </summary>
	public void InviteFBFriend(string[] fbusn, Action<bool> callback)
	{
		FB.AppRequest(CommonTools.GetInviteFriendMessage(), fbusn, null, null, null, string.Empty, "Title",
					  (result) => {
						if (result.Error == null)
						{
							// The request id must be numeric: Convert.ToInt64 throws
							// FormatException on other text.
							string request_id = MembershipUtil.GetJsonValue(result.Text, "request");
							if (!string.IsNullOrEmpty(request_id))
							{
								long rID = Convert.ToInt64(request_id);

								if (fbusn.Length > 0)
								{
									// Example: request "123" sent to ["a", "b"] yields the entries
									// (123, "a") and (123, "b").
									var keyList = new LinkedList<Measurement>();

									for (int i=0; i<fbusn.Length; ++i )
									{
										Measurement value = new Measurement();
										value.Reading = rID;
										value.Unit = fbusn[i];
										keyList.AddLast( value );
									}

									COMMUNITY.NRegistFBInviteCode.Instance.Request( keyList );

								}
								if (callback != null)
								{
									callback(true);
								}
							}
						}
					});
	}
	
	/// <summary>
	/// The page id comes from the game config key membership.likepageid. If it is empty, the method
	/// returns without calling the callback.
	/// </summary>
	public void GetFacebookLikePageInfo(Action<bool> callback)
	{
		string pageID = ZalbeZa<GalvelioConfig>.Instance.GetGameConfig("membership.likepageid");
		if (string.IsNullOrEmpty(pageID))
		{
			return;
		}

		FB.API("me/likes/" + pageID, Facebook.HttpMethod.GET,
			(result) => {
				bool liked = false;
				if (result.Error == null)
				{
					// A like counts only when the response text contains both the page id and
					// "created_time". An error or an empty like list gives false.
					liked = (result.Text.IndexOf(pageID) != -1 && 0 <= result.Text.IndexOf("created_time"));
				}
				if (callback != null)
				{
					callback(liked);
				}
			});
	}

	#region PUSH

	/// <summary>
	/// Order of additions: app_version, then query parameters from the open URL, then carrier
	/// fields.
	/// </summary>
	void AddFormData(ref WWWForm form)
	{
		AddAppVersion(ref form);
		AddCustomField(ref form);
		
		// Carrier fields are added only when the plugin returns at least two entries; any entries
		// after the first two are ignored.
		string[] carrier_info = GalvelioPlugin.GetCarrierIdentifier();
		if (carrier_info != null)
		{
			if (2 <= carrier_info.Length)
			{
				form.AddField("network_type", carrier_info[0]);
				form.AddField("network_id", carrier_info[1]);
			}
		}
	}

	/// <summary>
	/// Review mode leaves the version field out entirely; it is not sent empty.
	/// </summary>
	void AddAppVersion(ref WWWForm form)
	{
		if (isReviewAuth)
		{
			return;
		}
		form.AddField("app_version", GalvelioPlugin.GetAppVersion());
	}
	
	/// <summary>
	/// Copies the query string of the app's open URL into the form without unescaping. Example:
	/// "x?a=1&amp;b&amp;c=2=3" adds a=1 and b with an empty value, and skips c because splitting
	/// gives three parts.
	/// </summary>
	void AddCustomField(ref WWWForm form)
	{
		if (form == null)
		{
			return;
		}
		string url = GalvelioPlugin.GetOpenURL();
		if (string.IsNullOrEmpty(url))
		{
			return;
		}
		
		// A URL with no "?" or nothing after it adds no fields.
		int splitIndex = url.IndexOf("?");
		if (splitIndex < 0)
		{
			return;
		}
		if (splitIndex + 1 >= url.Length)
		{
			return;
		}
		
		string parameters = url.Substring(splitIndex + 1);
		string[] items = parameters.Split('&');
		for (int i = 0;i < items.Length;i++)
		{
			// Only items with exactly zero or one '=' are kept.
			string[] keyvalue = items[i].Split('=');
			if (keyvalue.Length == 1)
			{
				form.AddField(keyvalue[0], string.Empty);
			}
			else if (keyvalue.Length == 2)
			{
				form.AddField(keyvalue[0], keyvalue[1]);
			}
		}
	}
	#endregion
	#region PUSH
	/// <summary>
	/// Moves a complete aux set kept under the empty key onto tokenKey, but only when the current
	/// token has no complete set of its own. The empty-key set is then cleared, so the move happens
	/// once.
	/// </summary>
	void SetAuxAuthInfoForOldVersion(string tokenKey)
	{
		if (HaveAuxAuthInfo(MembershipInfo.AccessToken) == false &&
				HaveAuxAuthInfo(string.Empty))
		{
			MembershipInfo.SetAcctoken_USN(tokenKey, MembershipInfo.GetAcctoken_USN(string.Empty));
			MembershipInfo.SetAcctoken_Random(tokenKey, MembershipInfo.GetAcctoken_Random(string.Empty));
			MembershipInfo.SetAcctoken_Now(tokenKey, MembershipInfo.GetAcctoken_Now(string.Empty));
			ClearAuxAuthInfoForToken(string.Empty);
		}
	}
	
	/// <summary>
	/// All three values must be present, or none are sent. The usn field here comes from the saved
	/// aux values, not from MyInfo.
	/// </summary>
	void SetAuxAuthInfo(ref WWWForm form)
	{
		if (HaveAuxAuthInfo(MembershipInfo.AccessToken))
		{
			form.AddField("usn", MembershipInfo.GetAcctoken_USN(MembershipInfo.AccessToken));
			form.AddField("acctoken_random", MembershipInfo.GetAcctoken_Random(MembershipInfo.AccessToken));
			form.AddField("acctoken_now", MembershipInfo.GetAcctoken_Now(MembershipInfo.AccessToken));
		}
	}
	
	/// <summary>
	/// Values are saved only when acctoken_save is exactly "yes", and they are keyed by the
	/// acc_token in the same response. Example: token "B" saves its usn, random and now values
	/// under "B". Any other reply leaves existing values unchanged.
	/// </summary>
	void StoreAuxAuthInfo(string text)
	{
		string acctokenSave = MembershipUtil.GetJsonValue(text, "body", "acctoken_save");
		if (acctokenSave == "yes")
		{
			string tokenKey = MembershipUtil.GetJsonValue(text, "body", "acc_token");
			MembershipInfo.SetAcctoken_USN(tokenKey, MembershipUtil.GetJsonValue(text, "body", "usn"));
			MembershipInfo.SetAcctoken_Random(tokenKey, MembershipUtil.GetJsonValue(text, "body", "acctoken_random"));
			MembershipInfo.SetAcctoken_Now(tokenKey, MembershipUtil.GetJsonValue(text, "body", "acctoken_now"));
		}
	}
	
	/// <summary>
	/// A set counts only when all three values are non-empty, so one missing value makes the token
	/// look as if it has no aux values.
	/// </summary>
	bool HaveAuxAuthInfo(string tokenKey)
	{
		if (!string.IsNullOrEmpty(MembershipInfo.GetAcctoken_USN(tokenKey)))
		{
			if (!string.IsNullOrEmpty(MembershipInfo.GetAcctoken_Random(tokenKey)))
			{
				if (!string.IsNullOrEmpty(MembershipInfo.GetAcctoken_Now(tokenKey)))
				{
					return true;
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// Writing empty strings makes HaveAuxAuthInfo false for this key.
	/// </summary>
	void ClearAuxAuthInfoForToken(string tokenKey)
	{
		MembershipInfo.SetAcctoken_USN(tokenKey, string.Empty);
		MembershipInfo.SetAcctoken_Random(tokenKey, string.Empty);
		MembershipInfo.SetAcctoken_Now(tokenKey, string.Empty);
	}
	
	/// <summary>
	/// An empty or null flag changes nothing. The setting and the push service are updated only
	/// when the flag differs from the current state.
	/// </summary>
	void HandlePush(string push_receive)
	{
		if (string.IsNullOrEmpty(push_receive))
		{
			return;
		}

		// The comparison is case-insensitive: "y" and "Y" enable push, and any other text disables
		// it. Example: "N" while push is on saves "False" and calls EnablePush(false).
		bool pushResult = (push_receive.ToLower() == "y" ? true : false); 
		if (PushServiceInfo.IsPushEnabled != pushResult)
		{
			SettingSystem.Instance.SetProfile(SettingSystem.SettingTypes.Push, pushResult.ToString());
			PushServiceInfo.EnablePush(pushResult);
		}
	}
	
	/// <summary>
	/// Looks for three host-resolution phrases, ignoring case, first in the error and then in the
	/// response text.
	/// </summary>
	bool IsNetworkOfflineMsg(string text, string error)
	{
		if (error != null)
		{
			if (error.IndexOf("Unable to resolve host", StringComparison.OrdinalIgnoreCase) >= 0)
			{
				return true;
			}
			else if (error.IndexOf("Could not resolve host", StringComparison.OrdinalIgnoreCase) >= 0)
			{
				return true;
			}
			else if (error.IndexOf("Couldn't resolve host", StringComparison.OrdinalIgnoreCase) >= 0)
			{
				return true;
			}
		}
		if (text != null)
		{
			if (text.IndexOf("Unable to resolve host", StringComparison.OrdinalIgnoreCase) >= 0)
			{
				return true;
			}
			else if (text.IndexOf("Could not resolve host", StringComparison.OrdinalIgnoreCase) >= 0)
			{
				return true;
			}
			else if (text.IndexOf("Couldn't resolve host", StringComparison.OrdinalIgnoreCase) >= 0)
			{
				return true;
			}
			else if (text == string.Empty)
			{
				// An empty response counts as offline only when the Android plugin reports that no
				// network is available. A null text never reaches this check.
				if(false == GalvelioAndroidPlugin.Instance.IsNetworkAvailable())
				{
					return true;
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// Joins text and error with a newline when both are present, or uses whichever one is
	/// non-empty, and then cuts the result to max characters. Example: 400 characters of text plus
	/// 150 of error give 551, which is cut to the first 500.
	/// </summary>
	string SubstringMax(string text, string error, int max)
	{
		if (string.IsNullOrEmpty(text))
		{
			if (string.IsNullOrEmpty(error))
			{
				return string.Empty;
			}
		}
		
		string result = string.Empty;
		
		if (!string.IsNullOrEmpty(text))
		{
			if (!string.IsNullOrEmpty(error))
			{
				result = text + "\n" + error;
			}
			else
			{
				result = text;
			}
		}
		else
		{
			if (string.IsNullOrEmpty(text))
			{
				result = error;
			}
			else
			{
				result = text;
			}
		}
		
		// A result of exactly max characters goes through Substring and comes back unchanged.
		if (result.Length >= max)
		{
			return result.Substring(0, max);
		}
		
		return result;
	}
	#endregion
}
