/*
 * Acts as a single hub that relays connection and lobby events and talks to the content server.
 * Each request goes out through WebCall tagged with a Type value. Every answer comes back through
 * OnWebCallAnswer, which parses the JSON and uses that tag to pick a handler. Most handlers copy
 * fields into shared singletons such as ContentsInfo, MyInfo or InvitableFBFriendsInfo, then raise
 * a same-named event on Callback for other components. Awake must subscribe to Sequence,
 * SequenceLobby, MembershipManager, InAppBuy and WebCall before any of this works, and OnDestroy
 * undoes those subscriptions. A Facebook deep-link reward ID is captured after authorization and
 * kept in pendingRewardID until OnCreateSession sends it as a feed inflow request.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;

using App.Models;
using DataPool;
using Facebook;

using MiniJSON;
using LRBGW;
using UnityEngine;

using DrareVo.Common;
using DrareVo.Network;


/// <summary>
/// Singleton through its base class. Every outgoing request carries a Type value as its key, and
/// the same value comes back on the answer so the dispatcher can find the matching handler.
/// </summary>
public sealed class SequenceContents : NmZalderenMonoSingleton<SequenceContents>, INmCallback
{
    //< internal-type
    private enum Type
    {
        /// <summary>
        /// These integers are sent as the request key and read back as ack.Major in
        /// OnWebCallAnswer, so changing a value breaks the match between a request and its handler.
        /// An answer whose tag has no case in that switch is parsed and then ignored.
        /// </summary>
        Refill = 0,
        DoRefill = 1,
        MoneyTable = 2,
        Bonus = 3,
        Tomorrow = 4,
        SaleList = 5,
        ProductDetail = 6,
        FreeChip = 7,
        ProfileImage = 8,
        UploadImage = 9,
        SetPush = 10,
        Feed = 11,
        Opengraph = 12,
        FeedInflow = 13,
        ApplyLvMission = 14,
        SportsBookApi = 15,
		MissionInfo = 16,
        ApplyAvatar = 17,
        ApplyAllGamePlay = 18,
        ApplyFollowers = 19,
        ApplyGifts = 20,
        CoolTimeBonus = 21,
        MegaSpinUse = 22,
        MegaSpinReady = 23,
        /// <summary>
        /// These three members carry no explicit number, so they take the next values in order: 24,
        /// 25 and 26.
        /// </summary>
        InvitableFriends,
        FacebookAppFriends,
        NotAppFBFriendInviteResult
    }
    //>

    /*********************************************************************************/
    #region Variables
    /*********************************************************************************/

    private const string LP = "[SequenceContents.";

    /// <summary>
    /// Event hub for this class. Subscribers register by event name, and nearly every handler below
    /// ends by raising its own name here, so other screens never subscribe to WebCall directly.
    /// </summary>
    private NmCallback callback = new NmCallback();
    public NmCallback Callback{ get{ return callback; } }

    //< inflow variables

    private List<string> inflowRewards = new List<string>();
    /// <summary>
    /// Link type of the most recent inflow request, written by FacebookFeedInflow just before
    /// sending and read by OnFacebookFeedInflow. Because only one value is kept, an answer is
    /// judged by whichever request was sent last.
    /// </summary>
    private string lastInflowType = string.Empty;
    /// <summary>
    /// Reward ID taken from the Facebook deep link in OnGetDeepLink. OnCreateSession consumes it
    /// once and then clears it back to empty.
    /// </summary>
    private string pendingRewardID = string.Empty;

    //>

    //< SportsBookApi variables
    
    private int SportsBookApiGetCallNoNext = 0;
    /// <summary>
    /// Pairs with SportsBookApiGetCallNoNext: each outgoing SportsBook call gets the next counter
    /// value as its key here, and the entry is removed when an answer carrying that number is
    /// handled. A call whose answer never arrives leaves its entry in place.
    /// </summary>
    private Dictionary<int, Action<bool, object>> SportsBookApiCallbacks = new Dictionary<int, Action<bool, object>>();
    
    //>

    #endregion

    /*********************************************************************************/
    #region mono
    /*********************************************************************************/

    protected override void Awake()
    {
        // The base Awake runs first so the singleton is set up before the handlers below
        // subscribe. WebCall answers are routed to this object by the method name
        // "OnWebCallAnswer", so renaming that method stops every answer from arriving.
        base.Awake();

        // add callbacks
        NmZalderenMonoSingleton<Sequence>.Instance.Callback.AddCallback("OnStartup", OnStartup);
        NmZalderenMonoSingleton<Sequence>.Instance.Callback.AddCallback("OnCreateSession", OnCreateSession);
        NmZalderenMonoSingleton<Sequence>.Instance.Callback.AddCallback("OnCheckAlive", OnCheckAlive);
        NmZalderenMonoSingleton<Sequence>.Instance.Callback.AddCallback("OnServerShutdown", OnServerShutdown);
        NmZalderenMonoSingleton<Sequence>.Instance.Callback.AddCallback("OnDisconnect", OnDisconnect);
        NmZalderenMonoSingleton<Sequence>.Instance.Callback.AddCallback("OnCloseConnection", OnCloseConnection);

        // OnJoinLobby is where a stored fan page reward popup is shown and the launch URL is
        // checked for a feed reward.
        NmZalderenMonoSingleton<SequenceLobby>.Instance.Callback.AddCallback("OnJoinLobby", OnJoinLobby);

        // OnAuthorize starts the Facebook initialization that leads to the deep-link lookup.
        NmZalderenMonoSingleton<MembershipManager>.Instance.Callback.AddCallback("OnAuthorize", OnAuthorize);

        // OnPurchaseVerify reloads the sale list after a successful purchase verification.
        NmZalderenMonoSingleton<InAppBuy>.Instance.Callback.AddCallback("OnPurchaseVerify", OnPurchaseVerify);
        
        // add response callback
        ZalbeZa<WebCall>.Instance.AddAnswerCallback(this, "OnWebCallAnswer");
    }

    /// <summary>
    /// Mirrors every subscription made in Awake. Each removal is skipped when its singleton is no
    /// longer active, and base.OnDestroy runs last, after all subscriptions are gone.
    /// </summary>
    protected override void OnDestroy()
    {
        // remove response callback
        if (ZalbeZa<WebCall>.IsActive)
            ZalbeZa<WebCall>.Instance.RemoveAnswerCallback(this, "OnWebCallAnswer");

        // remove callbacks
        if (NmZalderenMonoSingleton<Sequence>.IsActive)
        {
            NmZalderenMonoSingleton<Sequence>.Instance.Callback.RemoveCallback("OnStartup", OnStartup);
            NmZalderenMonoSingleton<Sequence>.Instance.Callback.RemoveCallback("OnCreateSession", OnCreateSession);
            NmZalderenMonoSingleton<Sequence>.Instance.Callback.RemoveCallback("OnCheckAlive", OnCheckAlive);
            NmZalderenMonoSingleton<Sequence>.Instance.Callback.RemoveCallback("OnServerShutdown", OnServerShutdown);
            NmZalderenMonoSingleton<Sequence>.Instance.Callback.RemoveCallback("OnDisconnect", OnDisconnect);
            NmZalderenMonoSingleton<Sequence>.Instance.Callback.RemoveCallback("OnCloseConnection", OnCloseConnection);
        }

        if (NmZalderenMonoSingleton<SequenceLobby>.IsActive)
        {
            NmZalderenMonoSingleton<SequenceLobby>.Instance.Callback.RemoveCallback("OnJoinLobby", OnJoinLobby);
        }

        if (NmZalderenMonoSingleton<MembershipManager>.IsActive)
        {
            NmZalderenMonoSingleton<MembershipManager>.Instance.Callback.RemoveCallback("OnAuthorize", OnAuthorize);
        }

        if (NmZalderenMonoSingleton<InAppBuy>.IsActive)
        {
            NmZalderenMonoSingleton<InAppBuy>.Instance.Callback.RemoveCallback("OnPurchaseVerify", OnPurchaseVerify);
        }

        base.OnDestroy();
    }

    #endregion

    /*********************************************************************************/
    #region NmZalderenMonoSingleton override
    /*********************************************************************************/

    /*********************************************************************************/
    #region Response

    void OnStartup(object message)
    {
        // This relay and the four like it forward the message unchanged under the same event name,
        // so listeners can subscribe to this class instead of to Sequence.
        Callback.RaiseCallback("OnStartup", message);
    }

    void OnCheckAlive(object message)
    {
        Callback.RaiseCallback("OnCheckAlive", message);
    }

    void OnServerShutdown(object message)
    {
        Callback.RaiseCallback("OnServerShutdown", message);
    }

    void OnDisconnect(object message)
    {
        Callback.RaiseCallback("OnDisconnect", message);
    }

    void OnCloseConnection(object message)
    {
        Callback.RaiseCallback("OnCloseConnection", message);
    }

    /// <summary>
    /// Runs after a session is created. A failed session returns early and raises no
    /// OnCreateSession event at all. Otherwise any pending deep-link reward is sent once and
    /// cleared, and a stored page-like request is replayed once before listeners are told.
    /// </summary>
    void OnCreateSession(object message)
    {
        if (NmZalderenMonoSingleton<Sequence>.Instance.State == Sequence.ClientState.SessionFail)
            return;

        if (!string.IsNullOrEmpty(pendingRewardID))
        {
            FacebookFeedInflow( pendingRewardID );
            pendingRewardID = string.Empty;
        }

        if ("true" == PlayerPrefs.GetString("ClickFBLike"))
        {
            // The key is deleted before LikePage is called, so the like is attempted only once
            // even if the session is created again later.
            PlayerPrefs.DeleteKey("ClickFBLike");
            NmZalderenMonoSingleton<MembershipManager>.Instance.LikePage(null);
        }

        Callback.RaiseCallback("OnCreateSession", message);
    }

    void OnJoinLobby(object message)
    {
        // A message that is not an AccountRecord is treated as an error: OnError closes the
        // connection and no OnJoinLobby event is raised.
        AccountRecord ack = message as AccountRecord;
        if (ack == null)
        {
            OnError(LP + "OnJoinLobby] Invalid message");
            return;
        }

        // The two follow-ups run only when the result code is OK. The event itself is raised for
        // every result code.
        ResultCode res = (ResultCode)ack.Number;
        if (res == ResultCode.OK)
        {
            TryShowFanpageResult();
            CheckFeed();
        }
        Callback.RaiseCallback("OnJoinLobby", message);
    }

    void OnWebCallAnswer(object message)
    {
        // ack.Name carries the raw JSON text of the answer and ack.Major carries the Type key the
        // request was sent with.
        NamedCounter2 ack = message as NamedCounter2;
        if (ack == null)
        {
            OnError("[SequenceContents.OnWebCallAnswer] Invalid message");
            return;
        }

        //< WebCall의 Request 함수에서 Body에 param 이 없었을시 string.Empty; 값이 넘어온다. 즉 NULL 이 되버린다.
        if (string.IsNullOrEmpty(ack.Name))
        {
            // An empty answer stops here, before dispatch, so neither the handler nor its event
            // runs for that request.
            return;
        }
        //>

        Dictionary<string, object> dic = Json.Deserialize(ack.Name) as Dictionary<string, object>;
        object body = null;
        if ( dic != null )
        {
            if (dic.ContainsKey("body") == true)
                body = dic["body"];

            // A server error is only passed to OnWarning; dispatch continues below. In that case
            // the error text is expected at body.msg and the code at the top-level "code".
            if (dic.ContainsKey("status") && dic["status"].ToString() == "ERROR")
            {
                Dictionary<string, object> bodyDic = dic["body"] as Dictionary<string, object>;
                OnWarning("[SequenceContents.OnWebCallAnswer] " + string.Format("Error Code : {0}, Error Msg : {1}", dic["code"].ToString(), bodyDic["msg"].ToString()));
            }
        }

        // The key is cast back to Type. Handlers receive the "body" part, and a few also receive
        // the whole parsed answer.
        switch ((Type)ack.Major)
        {
            case Type.Refill:
                OnGetRefillInfo(body);
                break;

            case Type.DoRefill:
                OnDoRefill(body);
                break;

            case Type.Bonus:
                OnGetBonusInfo(body);
                break;

            case Type.Tomorrow:
                OnGetTomorrowBonusInfo(body);
                break;

            case Type.SaleList:
                OnGetSaleList(body);
                break;

            case Type.ProductDetail:
                OnGetProductDetail(body);
                break;

            case Type.SetPush:
                OnSetPush(body);
                break;

            case Type.FreeChip:
                OnGetFreeChipInfo(body);
                break;

            case Type.UploadImage:
                OnUploadImage(body);
                break;

            case Type.Feed:
                OnFacebookFeedPublish(body);
                break;

            case Type.Opengraph:
                OnFacebookOpengraph(body);
                break;

            case Type.FeedInflow:
                OnFacebookFeedInflow(body, dic);
                break;

            case Type.ApplyLvMission:
                OnApplyLevelMission(body);
                break;

            case Type.SportsBookApi:
                OnSportsBookApi(body);
                break;

			case Type.MissionInfo:
				OnMissionInfo(body);
				break;

            case Type.ApplyAvatar:
                OnApplyAvatar(body, dic);
                break;

            case Type.ApplyAllGamePlay:
                OnApplyAllGamePlay(body, dic);
                break;

            case Type.ApplyFollowers:
                OnApplyFollowers(body, dic);
                break;

            case Type.ApplyGifts:
                OnApplyGifts(body, dic);
                break;

            case Type.CoolTimeBonus:
                OnGetCoolTimeBonusInfo(body);
                break;

            case Type.MegaSpinUse:
                OnGetMegaSpinBonusInfo(body);
                break;

            case Type.MegaSpinReady:
                OnGetMegaSpinReadyInfo(body);
                break;

            case Type.InvitableFriends:
                OnGetInvitableFriends(body);
                break;

            case Type.FacebookAppFriends:
                OnGetFacebookAppFriends(body);
                break;

            case Type.NotAppFBFriendInviteResult:
                OnNotAppFBFriendInviteResult(body);
                break;
        }
    }

    #endregion
    /*********************************************************************************/

    #endregion

    /*********************************************************************************/
    #region json builder
    /*********************************************************************************/

    // private functions

    private string JsonKeyValue(string key, string val)
    {
        // Puts the value between quotes exactly as given. The result is valid JSON only when val
        // holds no quote, backslash or control character. For example, ("idx", "INVITE_FRIENDS")
        // gives "idx":"INVITE_FRIENDS".
        return "\"" + key + "\":\"" + val + "\"";
    }

    private string JsonKeyValue(string key, int val)
    {
        // Numeric form without quotes, so ("ssn", 7) gives "ssn":7. Choosing this overload instead
        // of the string one changes the JSON type the server receives.
        return "\"" + key + "\":" + val.ToString();
    }


    private string JsonKeyBody(string key, string body)
    {
        // Inserts body as raw JSON, for nesting an object. ("option", "{\"level\":3}") gives
        // "option":{"level":3}, so body must already be valid JSON.
        return "\"" + key + "\":" + body;
    }

    private string JsonText(string s1)
    {
        // The doubled braces are string.Format escapes for literal { and }. JsonText("\"a\":1")
        // gives {"a":1}. The wider overloads below join their pairs with commas in argument order.
        return string.Format("{{{0}}}", s1);
    }

    private string JsonText(string s1, string s2)
    {
        return string.Format("{{{0},{1}}}", s1, s2);
    }

    private string JsonText(string s1, string s2, string s3)
    {
        return string.Format("{{{0},{1},{2}}}", s1, s2, s3);
    }

    private string JsonText(string s1, string s2, string s3, string s4)
    {
        return string.Format("{{{0},{1},{2},{3}}}", s1, s2, s3, s4);
    }

    private string JsonText(string s1, string s2, string s3, string s4, string s5)
    {
        return string.Format("{{{0},{1},{2},{3},{4}}}", s1, s2, s3, s4, s5);
    }


    /// <summary>
    /// Compares only the first ten characters of each string. It returns true only when both
    /// strings are non-empty, both are at least ten characters long, and those prefixes differ. Any
    /// missing or shorter value counts as the same day and returns false.
    /// </summary>
    private bool IsDifferentDay(string date1, string date2)
    {
        if (!string.IsNullOrEmpty(date1) && !string.IsNullOrEmpty(date2))
        {
            if (date1.Length >= 10 && date2.Length >= 10)
            {
                if (date1.Substring(0, 10) != date2.Substring(0, 10))
                    return true;
                return false;
            }
        }
        return false;
    }

    /*********************************************************************************/
    #endregion
    /*********************************************************************************/

    /*********************************************************************************/
    #region refill
    /*********************************************************************************/

    public AttributeItem GetRefillReqInfo()
    {
        // Builds a request descriptor without sending anything; CreateWebCallReqInfo fills it with
        // the Refill key, platform and full URL. GetRefillInfo below sends the same request
        // directly.
        return CreateWebCallReqInfo((int)Type.Refill, "/refill/info");
    }

    public void GetRefillInfo()
    {
        ZalbeZa<WebCall>.Instance.Request((int)Type.Refill, "/refill/info");
    }

    /// <summary>
    /// The casts to string require can_refill, last_refill_date and server_date to be JSON strings.
    /// The event is raised whether or not can_refill was present.
    /// </summary>
    private void OnGetRefillInfo(object message)
    {
        Dictionary<string, object> dic = message as Dictionary<string, object>;
        if ( dic.ContainsKey("can_refill") )
        {
            // Only the exact text "YES" enables refill; any other value disables it.
            ZalbeZa<ContentsInfo>.Instance.CanRefill = (string)dic["can_refill"] == "YES" && true;
			
            // When the last refill falls on a different day from the server date, the count is set
            // locally to 5 instead of being read from refill_cnt. For example, prefixes that
            // differ in their last character reset the count to 5 even if refill_cnt is 0.
            if(IsDifferentDay((string)dic["last_refill_date"], (string)dic["server_date"]))
            {
                ZalbeZa<ContentsInfo>.Instance.RefillCount = 5;
            }
            else
            {
                ZalbeZa<ContentsInfo>.Instance.RefillCount = Convert.ToInt32(dic["refill_cnt"]);
            }
        }

        Callback.RaiseCallback("OnGetRefillInfo", message);
    }

    public void DoRefill(int ssn)
    {
        // Body has three fields: ssn as a number, msn derived from ssn through CommonTools.GetMSN,
        // and the client's service type as the platform.
        string body = JsonText(
            JsonKeyValue("ssn", ssn),
            JsonKeyValue("msn", CommonTools.GetMSN((uint)ssn)),
            JsonKeyValue("platform", ZalbeZa<ClientInfo>.Instance.ServiceType)
            );

        ZalbeZa<WebCall>.Instance.Request((int)Type.DoRefill, "/refill/dorefill", body);
    }

    private void OnDoRefill(object message)
    {
        Dictionary<string, object>dic = message as Dictionary<string, object>;

        // The local count drops by one for every DoRefill answer, before the answer's contents are
        // checked.
        ZalbeZa<ContentsInfo>.Instance.RefillCount--;
        if(dic.ContainsKey("cmoney"))
        {
            // When the server returns the new balance, it replaces PokerMoney and a money refresh
            // request follows.
            ZalbeZa<MyInfo>.Instance.PokerMoney = Convert.ToInt64(dic["cmoney"]);
            ZalbeZa<COMMUNITY.RefreshMoney>.Instance.Request();
        }
        if ( dic.ContainsKey("can_refill") )
        {
            ZalbeZa<ContentsInfo>.Instance.CanRefill = (string)dic["can_refill"] == "YES" && true;
        }

        Callback.RaiseCallback("OnDoRefill", message);
    }

    /*********************************************************************************/
    #endregion
    /*********************************************************************************/
    /*********************************************************************************/
    #region bonus
    /*********************************************************************************/

    public AttributeItem GetBonusReqInfo()
    {
        // Removes the per-user "GetBonusInfo" marker each time a bonus descriptor is built.
        // OnGetBonusInfo writes it again, so the marker's presence means an answer has been
        // handled since the last descriptor.
        PlayerPrefs.DeleteKey(CommonTools.GetStringConcatUSN("GetBonusInfo"));
        return CreateWebCallReqInfo((int)Type.Bonus, "/bonus/report");
    }

    public void GetBonusInfo()
    {
        ZalbeZa<WebCall>.Instance.Request((int)Type.Bonus, "/bonus/report");
    }

    private void OnGetBonusInfo(object message)
    {
		// The loading indicator is hidden first, so it closes even when the answer leads to no
		// event.
		PopupTools.ShowLoading( false, 0.0f );
		
        PlayerPrefs.SetString(CommonTools.GetStringConcatUSN("GetBonusInfo"), "true");

        Dictionary<string, object> dic = message as Dictionary<string, object>;
        // The OnGetBonusInfo event is raised only when already_bonus is "N". Any other value only
        // clears a "true" RunDailyBonus flag, and a missing key does nothing, so listeners get no
        // event in either case.
        if(dic.ContainsKey("already_bonus"))
        {
            string state = (string)dic["already_bonus"];
            if(state == "N")
            {
                PlayerPrefs.SetString("RunDailyBonus", "false");
                ZalbeZa<ContentsInfo>.Instance.BonusInfo = dic;

                // The event popup marker is written only while the configured event window is
                // open.
                if (CheckOpenEventPopup())
                    SetEventPopupShow();

                // Written only when absent, so an existing value for this user is kept.
                if (!PlayerPrefs.HasKey(CommonTools.GetStringConcatUSN("ShowNBUPopup")))
                {
                    PlayerPrefs.SetString(CommonTools.GetStringConcatUSN("ShowNBUPopup"), "false");
                }

                // The presence of the cooltime tutorial key marks the update popup for the current
                // app version as "true".
                if (PlayerPrefs.HasKey("ShowCoolTimeTutor"))
                {
                    PlayerPrefs.SetString("ShowUpdatePopup" + GalvelioPlugin.GetAppVersion(), "true");
                }

                if (PlayerPrefs.HasKey(CommonTools.GetStringConcatUSN("ShowDiscountEventAlert")))
                {
                    PlayerPrefs.DeleteKey(CommonTools.GetStringConcatUSN("ShowDiscountEventAlert"));
                }

			    Callback.RaiseCallback("OnGetBonusInfo", message);
            }
            else 
            {
                if (PlayerPrefs.HasKey("RunDailyBonus"))
                {
                    if ("true" == PlayerPrefs.GetString("RunDailyBonus"))
                    {
                        PlayerPrefs.DeleteKey("RunDailyBonus");

                    }
                }
            }
        }
    }

    // 1분 쿨타임 미션
    public void GetCoolTimeBonusReqInfo()
    {
        // Unlike the other ReqInfo methods, this one sends the request immediately instead of
        // returning a descriptor.
        ZalbeZa<WebCall>.Instance.Request((int)Type.CoolTimeBonus, "/bonus/cooltime");
    }

    // 1분 쿨타임 미션 응답
    private void OnGetCoolTimeBonusInfo(object message)
    {
        // Hidden first, so the loading indicator closes even when minigame_reward is missing and
        // no event follows.
        PopupTools.ShowLoading(false, 0.0f);

        Dictionary<string, object> dic = message as Dictionary<string, object>;

        if (dic.ContainsKey("minigame_reward") == true)
        {
            Dictionary<string, object> rewardInfo = dic["minigame_reward"] as Dictionary<string, object>;

            ZalbeZa<ContentsInfo>.Instance.CoolTimeBonusInfo = dic;
            ZalbeZa<ContentsInfo>.Instance.CoolTimeRewardInfo = rewardInfo;

            // money_table is required inside minigame_reward. Each entry's text is rebuilt with a
            // line break after every character for vertical display; for example, 1500 becomes
            // "1\r\n5\r\n0\r\n0\r\n".
            List<object> moneyTable = rewardInfo["money_table"] as List<object>;
            List<string> moneyTableData = new List<string>();

            foreach (var data in moneyTable)
            {
                string a = data.ToString();
                string b = string.Empty;
                for (int i = 0; i < a.Length; i++)
                {
                    b += a[i] + "\r\n";
                }
                moneyTableData.Add(b);
            }

            var coolTime = dic["cooltime"] as Dictionary<string, object>;

            // total_reward is added to the running CoolTimeBonusRewardChips rather than replacing
            // it, while CoolTimeBonusAfterChips is overwritten with cmoney.
            long rewardMoney = Convert.ToInt64(dic["total_reward"]);

            ZalbeZa<MyInfo>.Instance.CoolTimeBonusAfterChips = Convert.ToInt64(dic["cmoney"]);
            ZalbeZa<MyInfo>.Instance.CoolTimeBonusRewardChips += rewardMoney;
            ZalbeZa<MyInfo>.Instance.CoolTimeCount = Convert.ToInt32(coolTime["cool_time_cnt"]);
            // The date must match "yyyy-MM-dd HH:mm:ss" exactly. Any other form throws
            // FormatException, which this method does not catch, and the event below is then not
            // raised.
            ZalbeZa<ClientInfo>.Instance.CoolTime = DateTime.ParseExact(coolTime["last_cool_time_date"].ToString(), "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            
            ZalbeZa<ContentsInfo>.Instance.CoolTimeBonusMoneyTableData = moneyTableData;

			// Raised only when minigame_reward was present.
			Callback.RaiseCallback("OnGetCoolTimeBonusInfo", message);
        }
    }

    public void GetMegaSpinBonusReqInfo()
    {
        ZalbeZa<WebCall>.Instance.Request((int)Type.MegaSpinUse, "/item/spin_again/use");
    }

    private void OnGetMegaSpinBonusInfo(object message)
    {
        PopupTools.ShowLoading( false, 0.0f );

        Dictionary<string, object> dic = message as Dictionary<string, object>;

        // Same table conversion as the cooltime bonus, except that total_reward is read from
        // result rather than from the top level.
        if (dic.ContainsKey("result") == true )
        {
            Dictionary<string, object> rewardInfo = dic["result"] as Dictionary<string, object>;
            
            ZalbeZa<ContentsInfo>.Instance.MegaSpinBonusInfo = dic;
            ZalbeZa<ContentsInfo>.Instance.MegaSpinRewardInfo = rewardInfo;
            
            List<object> moneyTable = rewardInfo["money_table"] as List<object>;
            List<string> moneyTableData = new List<string>();

            foreach (var data in moneyTable)
            {
                string a = data.ToString();
                string b = string.Empty;
                for (int i = 0; i < a.Length; i++)
                {
                    b += a[i]+ "\r\n";
                }
                moneyTableData.Add(b);
            }

			long rewardMoney = Convert.ToInt64(rewardInfo["total_reward"]);

            // A positive after-chips value accumulates the reward; otherwise the value starts from
            // PokerMoney. For example, after-chips 0, PokerMoney 1000 and reward 200 give 1200,
            // and a second reward of 300 then gives 1500.
            if(ZalbeZa<MyInfo>.Instance.CoolTimeBonusAfterChips > 0)
            {
                ZalbeZa<MyInfo>.Instance.CoolTimeBonusAfterChips += rewardMoney;
            }
            else
            {
                ZalbeZa<MyInfo>.Instance.CoolTimeBonusAfterChips = ZalbeZa<MyInfo>.Instance.PokerMoney + rewardMoney;
            }
            ZalbeZa<MyInfo>.Instance.CoolTimeBonusRewardChips += rewardMoney;
            ZalbeZa<ContentsInfo>.Instance.MegaSpinBonusMoneyTableData = moneyTableData;

			Callback.RaiseCallback("OnGetMegaSpinBonusInfo", message);
        }


    }

    public void GetMegaSpinReadyReqInfo()
    {
        ZalbeZa<WebCall>.Instance.Request((int)Type.MegaSpinReady, "/item/spin_again/ready");
    }

    private void OnGetMegaSpinReadyInfo(object message)
    {
        PopupTools.ShowLoading( false, 0.0f );

        Dictionary<string, object> dic = message as Dictionary<string, object>;

        // Both is_have and ranking must be present; otherwise nothing is stored and no event is
        // raised.
        if (dic.ContainsKey("is_have") == true)
        {
            if(dic.ContainsKey("ranking") == true)
            {
                List<object> rankList = dic["ranking"] as List<object>;
                List<MegaSpinRankingUserInfo> rankingInfoData = new List<MegaSpinRankingUserInfo>();

                // Every ranking entry must be a JSON object, or the foreach cast throws. usn is
                // read as a 32-bit integer, while reward and reg_date are read as 64-bit.
                foreach(Dictionary<string, object> obj in rankList)
                {
                    MegaSpinRankingUserInfo info            = new MegaSpinRankingUserInfo();
                    info.usn                                = Convert.ToInt32(obj["usn"]);
                    info.nickname                           = obj["nickname"].ToString();
                    info.profileImg                               = obj["profile_img"].ToString();
                    info.reward                             = Convert.ToInt64(obj["reward"]);
                    info.regDate                            = Convert.ToInt64(obj["reg_date"]);
                    rankingInfoData.Add(info);
                }

                MegaSpinReadyInfo info1           = new MegaSpinReadyInfo();
                info1.isHaveMegaSpinItem          = dic["is_have"].ToString();
                info1.megaSpinRankingUsersInfo    = rankingInfoData;

                ZalbeZa<ContentsInfo>.Instance.MegaSpinReadyInfoData = info1;

                Callback.RaiseCallback("OnGetMegaSpinReadyInfo", message);
            }
        }
    }

    public void GetFacebookAppFriends()
    {
        // The access token travels in the request body, not in the URL.
        string url = JsonText(
            JsonKeyValue("access_token", FB.AccessToken)
        );

        ZalbeZa<WebCall>.Instance.Request((int)Type.FacebookAppFriends, "/facebook/graph/friends", url);
    }

    private void OnGetFacebookAppFriends(object message)
    {
        Dictionary<string, object> dic = message as Dictionary<string, object>;

        // Data is replaced only when response.data exists, but the event is raised either way.
        // Each friend's image URL is derived from their id through MembershipUtil.
        if(dic.ContainsKey("response") == true)
        {
            Dictionary<string, object> response = dic["response"] as Dictionary<string, object>;

            if(response.ContainsKey("data") == true)
            {
                List<object> list = response["data"] as List<object>;
                List<FBAppFriend> invitableFBFriendsInfo = new List<FBAppFriend>();
                foreach (var invitableFriendItem in list)
                {
                    Dictionary<string, object> each = invitableFriendItem as Dictionary<string, object>;
                    string id = each["id"].ToString();
                    string name = each["name"].ToString();

                    FBAppFriend fbFriend = new FBAppFriend();

                    fbFriend.fbid = id;
                    fbFriend.imageurl = MembershipUtil.GetFacebookImageURL(id);
                    fbFriend.name = name;
                    invitableFBFriendsInfo.Add(fbFriend);
                }
                ZalbeZa<FBAppFriendsInfo>.Instance.Data = invitableFBFriendsInfo;
            }
        }

        Callback.RaiseCallback("OnGetFacebookAppFriends", message);
    }

    public void GetInvitableFriends()
    {
        string url = JsonText(
            JsonKeyValue("access_token", FB.AccessToken)
        );

        ZalbeZa<WebCall>.Instance.Request((int)Type.InvitableFriends, "/facebook/graph/invitable_friends", url);
    }

    private void OnGetInvitableFriends(object message)
    {
        Dictionary<string, object> dic = message as Dictionary<string, object>;

        // The list starts empty and is always stored below, so an answer without response.data
        // clears any previously stored invitable friends.
        List<InvitableFBFriend> resultData = new List<InvitableFBFriend>();

        if(dic.ContainsKey("response") == true)
        {
            Dictionary<string, object> response = dic["response"] as Dictionary<string, object>;

            if(response.ContainsKey("data") == true)
            {
                List<object> list = response["data"] as List<object>;
                foreach (var invitableFriendItem in list)
                {
					Dictionary<string, object> each = invitableFriendItem as Dictionary<string, object>;
					string hashedFbid = each["id"].ToString();
					string name = each["name"].ToString();

					// Each entry needs the nested picture.data.url path; a missing level makes the
					// cast result null, and the following lookup then fails.
					Dictionary<string, object> picture = each["picture"] as Dictionary<string, object>;
					Dictionary<string, object> pictureData = picture["data"] as Dictionary<string, object>;
					string url = pictureData["url"].ToString();


                    InvitableFBFriend someoneFBInfo = new InvitableFBFriend();

                    someoneFBInfo.hashed_fbid = hashedFbid;
                    someoneFBInfo.imageurl = url;
                    someoneFBInfo.name = name;

                    resultData.Add(someoneFBInfo);
				}
            }
        }

        // AuxInfo is replaced on every answer, keeping the defaults of InvitableFBAuxInfo when the
        // answer has no invite object.
        InvitableFBAuxInfo invFBAux = new InvitableFBAuxInfo();

        if (dic.ContainsKey("invite"))
        {
            Dictionary<string, object> invite = dic["invite"] as Dictionary<string, object>;

            // A failed TryParse leaves the count at 0. is_goal and give_reward are true for any
            // value other than exactly "N".
            int.TryParse(invite["count"].ToString(), out invFBAux.count);
            int.TryParse(invite["goal_count"].ToString(), out invFBAux.goal_count);
            invFBAux.is_goal = invite["is_goal"].ToString() != "N";
            invFBAux.give_reward = invite["give_reward"].ToString() != "N";
            
            // ServerTime
            invFBAux.localtime = System.DateTime.UtcNow;

            try {
                // If the server time is not in the exact format, the local UTC time is stored
                // instead, which makes the two stored times almost equal.
                invFBAux.servertime = System.DateTime.ParseExact(invite["datetime"].ToString(), "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            }
            catch (FormatException) {
                invFBAux.servertime = System.DateTime.UtcNow; // Use current time.
            }
        }

        ZalbeZa<InvitableFBFriendsInfo>.Instance.AuxInfo = invFBAux;
        ZalbeZa<InvitableFBFriendsInfo>.Instance.Data = resultData;

        // Unlike most handlers, this event carries null rather than the answer body.
        Callback.RaiseCallback("OnGetInvitableFriends", null);
    }

    /// <summary>
    /// Handles the result of the Facebook invite dialog. The "to" field lists the selected friends.
    /// When at least one was selected, the InvitingList entries are removed from the invitable list
    /// and the selected ids are reported to the server.
    /// </summary>
    public void CallbackInvitableFriends(FBResult result)
    {
        if ( result == null )
            return;

        if (string.IsNullOrEmpty(result.Text))
            return;

        Dictionary<string, object> resultDic = Json.Deserialize(result.Text) as Dictionary<string, object>;

        if (resultDic.ContainsKey("to"))
        {
            List<object> selectendedFriends = resultDic["to"] as List<object>;
            if(selectendedFriends != null)
            {
                if(selectendedFriends.Count > 0)
                {
                    ZalbeZa<InvitableFBFriendsInfo>.Instance.RemoveInvitableFBFriends(ZalbeZa<InvitableFBFriendsInfo>.Instance.InvitingList);
                }
            }

            string fbids = string.Empty;

            // Joins the ids with commas and no spaces; ["a","b"] becomes "a,b". Each entry must be
            // a string for the cast.
            foreach(object obj in selectendedFriends)
            {
                fbids += fbids == string.Empty ? string.Empty : ",";
                fbids += (string)obj;
            }

            if (!string.IsNullOrEmpty(fbids))
            {
                NotAppFBFriendInviteResult(fbids);
            }
        }

    }

    public void NotAppFBFriendInviteResult(string fbids)
    {
        // The whole comma-joined list is sent as one quoted JSON string.
        string url = JsonText(
            JsonKeyValue("fb_ids", fbids)
            );

        ZalbeZa<WebCall>.Instance.Request((int)Type.NotAppFBFriendInviteResult, "/facebook/graph/friend_invite_result", url);
    }

    /// <summary>
    /// Parses the invite object the same way as OnGetInvitableFriends but updates only AuxInfo; the
    /// friend list is left as it is and no event is raised.
    /// </summary>
    private void OnNotAppFBFriendInviteResult(object message)
    {
        Dictionary<string, object> dic = message as Dictionary<string, object>;

        InvitableFBAuxInfo invFBAux = new InvitableFBAuxInfo();

        if (dic.ContainsKey("invite"))
        {
            Dictionary<string, object> invite = dic["invite"] as Dictionary<string, object>;

            Int32.TryParse(invite["count"].ToString(), out invFBAux.count );
            Int32.TryParse(invite["goal_count"].ToString(), out invFBAux.goal_count);
            invFBAux.is_goal = invite["is_goal"].ToString() != "N";
            invFBAux.give_reward = invite["give_reward"].ToString() != "N";
            
            // ServerTime
            invFBAux.localtime = System.DateTime.UtcNow;
			
			try {
				invFBAux.servertime = System.DateTime.ParseExact(invite["datetime"].ToString(), "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
			}
			catch (FormatException) {
				invFBAux.servertime = System.DateTime.UtcNow; // Use current time.
			}
        }
        ZalbeZa<InvitableFBFriendsInfo>.Instance.AuxInfo = invFBAux;
    }

    /// <summary>
    /// Both config values are parsed with DateTime.TryParse in the current culture and then
    /// converted to UTC. The window includes the start and excludes the end. If either value fails
    /// to parse, the result is false.
    /// </summary>
    public bool CheckOpenEventPopup()
    {
        string startTime = ZalbeZa<GalvelioConfig>.Instance.GetGameConfig("eventpopup.start");
        string endTime = ZalbeZa<GalvelioConfig>.Instance.GetGameConfig("eventpopup.end");
        DateTime start;
        if (DateTime.TryParse(startTime, out start))
        {
            DateTime end;
            if (DateTime.TryParse(endTime, out end))
            {
                start = start.ToUniversalTime();
                end = end.ToUniversalTime();
                if (start.CompareTo(DateTime.UtcNow) <= 0 && end.CompareTo(DateTime.UtcNow) > 0)
                    return true;
                else
                    return false;
            }
        }
        return false;
    }

    public void SetEventPopupShow()
    {
        // The per-user key is named after the configured event popup name and is written as
        // "false" only when absent, so an existing value survives later bonus answers.
        string eventPopupVersion = ZalbeZa<GalvelioConfig>.Instance.GetGameConfig("eventpopup.name");
        if (!PlayerPrefs.HasKey(CommonTools.GetStringConcatUSN(eventPopupVersion)))
        {
            PlayerPrefs.SetString(CommonTools.GetStringConcatUSN(eventPopupVersion), "false");
        }
    }
    /*********************************************************************************/
    #endregion
    /*********************************************************************************/
    /*********************************************************************************/
    #region bonus tomorrow
    /*********************************************************************************/

    public void GetTomorrowBonusInfo()
    {
        ZalbeZa<WebCall>.Instance.Request((int)Type.Tomorrow, "/bonus/tomorrow");
    }

    private void OnGetTomorrowBonusInfo(object message)
    {
        Callback.RaiseCallback("OnGetTomorrowBonusInfo", message);
    }

    /*********************************************************************************/
    #endregion
    /*********************************************************************************/
    /*********************************************************************************/
    #region sale list
    /*********************************************************************************/

    public string GetSaleListReqParam()
    {
        // The request body is a fixed JSON text sent unchanged with every sale list request.
        return "{\"target\":\"ANDROID\"}";
    }

    public AttributeItem GetSaleListReqInfo()
    {
        string body = GetSaleListReqParam();

        // Descriptor form of the same request that GetSaleList sends directly.
        return CreateWebCallReqInfo((int)Type.SaleList, "/shop/salelist", body);
    }

    public void GetSaleList()
    {
        string body = GetSaleListReqParam();
        ZalbeZa<WebCall>.Instance.Request((int)Type.SaleList, "/shop/salelist", body);
    }

    /// <summary>
    /// A null body only produces a warning and returns, so no OnGetSaleList event is raised. With a
    /// body, ShopInfo is rebuilt only when "money" is present, but the event is raised in either
    /// case.
    /// </summary>
    private void OnGetSaleList(object message)
    {
        Dictionary<string, object> dic = message as Dictionary<string, object>;
        if (dic == null)
        {
            OnWarning(LP + "OnGetSaleList] body is null");
            return;
        }
        else
        {
            // money
            if ( dic.ContainsKey("money") )
            {
                List<object> saleList = dic["money"] as List<object>;
                Dictionary<string, ProductInfo> saleListDic = new Dictionary<string, ProductInfo>();
                // Each entry must be a JSON object. The store ids are optional and default to
                // empty, while price.usd, price_discount.usd, price_discount_rate, msn, the reward
                // fields, type and class are required.
                foreach (Dictionary<string, object> listItem in saleList)
                {
                    ProductInfo info                    = new ProductInfo();
                    info.srl                            = listItem["srl"].ToString();
                    info.name                           = listItem["name"].ToString();
                    info.appleID                        = listItem.ContainsKey("apple_id") ? listItem["apple_id"].ToString() : string.Empty;
                    info.googleID                       = listItem.ContainsKey("google_id") ? listItem["google_id"].ToString() : string.Empty;
                    info.mobirixID                      = listItem.ContainsKey("mobirix_id") ? listItem["mobirix_id"].ToString() : string.Empty;
                    info.winstoreID                      = listItem.ContainsKey("winstore_id") ? listItem["winstore_id"].ToString() : string.Empty;

                    Dictionary<string, object> priceInfo= listItem["price"] as Dictionary<string, object>;
                    info.price                          = priceInfo["usd"].ToString();

                    Dictionary<string, object> priceDiscountInfo = listItem["price_discount"] as Dictionary<string, object>;
                    info.priceDiscount = priceDiscountInfo["usd"].ToString();
                    info.priceDiscountRate              = listItem["price_discount_rate"].ToString();

                    info.msn                            = Convert.ToInt32(listItem["msn"]);

                    Dictionary<string, object> rewardInfo = listItem["reward"] as Dictionary<string, object>;
                    info.rewardBase                     = rewardInfo["base"].ToString();
                    info.rewardTotal                    = rewardInfo["total"].ToString();
                    info.rewardRate                     = rewardInfo["rate"].ToString();
                    info.type                           = listItem["type"].ToString();
                    info.option                         = listItem["class"].ToString();

                    string bonusType = string.Empty;
                    int nDiscountRate = -1;
                    int nRewardRate = -1;

                    // A discount rate from 1 to 100 marks "D"; failing that, a positive reward
                    // rate marks "B"; otherwise "N". For example, discount "30" with reward "20"
                    // gives "D", discount "0" with reward "20" gives "B", and discount "150" with
                    // reward "0" gives "N".
                    if (Int32.TryParse( info.priceDiscountRate, out nDiscountRate) && nDiscountRate > 0 && nDiscountRate <= 100)
                    {
                        bonusType = "D";
                    }
                    else if (Int32.TryParse(info.rewardRate, out nRewardRate) && nRewardRate > 0)
                    {
                        bonusType = "B";
                    }
                    else
                    {
                        bonusType = "N";
                    }

                    info.bonusType = bonusType;

                    // Only the first entry for each srl is kept; later duplicates are dropped
                    // silently.
                    if (!saleListDic.ContainsKey(info.srl))
                        saleListDic.Add(info.srl, info);
                }

                ShopInfo shopInfo = new ShopInfo();
                if (dic.ContainsKey("user_class"))
                {
                    Dictionary<string, object> userClassDic = dic["user_class"] as Dictionary<string, object>;

                    shopInfo.userClassInfo.userClass = userClassDic["class"].ToString();
                    // end_datetime is required and parsed only for user classes that CommonTools
                    // marks as special-discount targets; other classes keep the default end time.
                    if (CommonTools.IsSpecialDiscountTargetUserClass(shopInfo.userClassInfo.userClass))
                    {
                        shopInfo.userClassInfo.endDateTime = DateTime.ParseExact(userClassDic["end_datetime"].ToString(), "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                    }
                }

                if (dic.ContainsKey("event"))
                {
                    Dictionary<string, object> eventDic = dic["event"] as Dictionary<string, object>;

                    // Only "YES" activates the event. Title, description and both times are read
                    // only when it is active, so an inactive event needs no other fields.
                    shopInfo.shopEventInfo.isActive = (string)eventDic["is_active"] == "YES";
                    if (shopInfo.shopEventInfo.isActive)
                    {
                        // reward event info
                        shopInfo.shopEventInfo.title = eventDic["title"].ToString();
                        shopInfo.shopEventInfo.desc = eventDic["desc"].ToString();
                        shopInfo.shopEventInfo.startDateTime = DateTime.ParseExact(eventDic["start_datetime"].ToString(), "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                        shopInfo.shopEventInfo.endDateTime = DateTime.ParseExact(eventDic["end_datetime"].ToString(), "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                    }
                }

                if (dic.ContainsKey("item"))
                {
                    // add : 상품
                    List<object> itemList = dic["item"] as List<object>;

                    foreach (Dictionary<string, object> itemItem in itemList)
                    {
                        // Only entries with give type "I" are considered. The first one found
                        // becomes spinItem and the loop stops, so later matches are ignored.
                        if (itemItem["prdt_give_type"].ToString() != "I")
                            continue;

                        ProductInfo info = new ProductInfo();
                        info.srl = itemItem["srl"].ToString();
                        info.name = itemItem["name"].ToString();
                        info.appleID = itemItem.ContainsKey("apple_id") ? itemItem["apple_id"].ToString() : string.Empty;
                        info.googleID = itemItem.ContainsKey("google_id") ? itemItem["google_id"].ToString() : string.Empty;
                        info.mobirixID = itemItem.ContainsKey("mobirix_id") ? itemItem["mobirix_id"].ToString() : string.Empty;
                        info.winstoreID = itemItem.ContainsKey("winstore_id") ? itemItem["winstore_id"].ToString() : string.Empty;

                        Dictionary<string, object>
                            priceInfo = itemItem["price"] as Dictionary<string, object>;
                        info.price = priceInfo["usd"].ToString();

                        Dictionary<string, object>
                            priceDiscountInfo = itemItem["price_discount"] as Dictionary<string, object>;
                        info.priceDiscount = priceDiscountInfo["usd"].ToString();
                        info.priceDiscountRate = itemItem["price_discount_rate"].ToString();

                        info.msn = Convert.ToInt32(itemItem["msn"]);

                        Dictionary<string, object>
                            rewardInfo = itemItem["reward"] as Dictionary<string, object>;
                        info.rewardBase = rewardInfo["base"].ToString();
                        info.rewardTotal = rewardInfo["total"].ToString();
                        info.rewardRate = rewardInfo["rate"].ToString();
                        info.type = itemItem["type"].ToString();
                        info.option = itemItem["class"].ToString();

                        string bonusType = string.Empty;
                        int nDiscountRate = -1;
                        int nRewardRate = -1;

                        // Same three-way bonus type rule as the money entries above.
                        if (Int32.TryParse(info.priceDiscountRate, out nDiscountRate) && nDiscountRate > 0 && nDiscountRate <= 100)
                        {
                            bonusType = "D";
                        }
                        else if (Int32.TryParse(info.rewardRate, out nRewardRate) && nRewardRate > 0)
                        {
                            bonusType = "B";
                        }
                        else
                        {
                            bonusType = "N";
                        }

                        info.bonusType = bonusType;

                        shopInfo.spinItem = info;

                        break;
                    }
                }
				
				// server_datetime is required whenever "money" is present, in the exact
				// "yyyy-MM-dd HH:mm:ss" format.
				shopInfo.serverDateTime = DateTime.ParseExact(dic["server_datetime"].ToString(), "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                shopInfo.saleList = saleListDic;
                // UTC time at receipt, stored alongside the server time.
                shopInfo.localDateTime = DateTime.UtcNow;
                
                ZalbeZa<ContentsInfo>.Instance.ShopInfoData = shopInfo;

                if (shopInfo != null)
                {
                    // When a time sale is running, CheckSaleEnd starts polling for its end.
                    if (shopInfo.IsTimeSaleNow())
                    {
                        CheckSaleEnd();
                    }
                }
            }
        }
        Callback.RaiseCallback("OnGetSaleList", message);
    }

    /// <summary>
    /// CancelInvoke runs first so at most one scheduled check is pending. While the time sale
    /// lasts, the check repeats every 5 seconds; once it ends, the sale list is requested again,
    /// and that answer restarts the polling if another sale is active. Invoke works by method name,
    /// so renaming this method stops the loop.
    /// </summary>
    void CheckSaleEnd()
    {
        CancelInvoke("CheckSaleEnd");

        if (ZalbeZa<ContentsInfo>.Instance.ShopInfoData == null)
            return;

        if (ZalbeZa<ContentsInfo>.Instance.ShopInfoData.IsTimeSaleNow())
        {
            Invoke("CheckSaleEnd", 5.0f);
        }
        else
        {
            NmZalderenMonoSingleton<SequenceContents>.Instance.GetSaleList();
        }
    }
    /*********************************************************************************/
    #endregion
    /*********************************************************************************/
    /*********************************************************************************/
    #region product detail
    /*********************************************************************************/

    public void GetProductDetail(int srl)
    {
        // The id is sent as a quoted string; 42 becomes {"srl":"42"}.
        string url = "{\"srl\":\"" + srl.ToString() + "\"}";
        ZalbeZa<WebCall>.Instance.Request((int)Type.ProductDetail, "/shop/productdetail", url);
    }

    private void OnGetProductDetail(object message)
    {
        Callback.RaiseCallback("OnGetProductDetail", message);
    }

    /*********************************************************************************/
    #endregion
    /*********************************************************************************/
    /*********************************************************************************/
    #region free chip
    /*********************************************************************************/

    public AttributeItem GetFreeChipReqInfo()
    {
        // Descriptor form; GetFreeChipInfo below sends the same request directly.
        return CreateWebCallReqInfo((int)Type.FreeChip, "/money/report");
    }

    public void GetFreeChipInfo()
    {
        ZalbeZa<WebCall>.Instance.Request((int)Type.FreeChip, "/money/report");
    }

    private void OnGetFreeChipInfo(object message)
    {
        // Each top-level key is optional, but once a key is present, every field read from it is
        // required. The event is raised after all sections are processed.
        Dictionary<string, object> dic = message as Dictionary<string,object>;
        {
            // level mission
            if (dic.ContainsKey("level_mission"))
            {
                Dictionary<string, object> levelMissionDic = dic["level_mission"] as Dictionary<string, object>;
                LevelMissionInfo levelMissionInfo = new LevelMissionInfo();
                levelMissionInfo.targetLevel = Convert.ToInt32(levelMissionDic["target_level"].ToString());
                levelMissionInfo.targetReward = Convert.ToInt64(levelMissionDic["target_reward"].ToString());
                levelMissionInfo.lastApplyLevel = Convert.ToInt32(levelMissionDic["last_apply_level"].ToString());

                ZalbeZa<ContentsInfo>.Instance.LevelMissionInfoData = levelMissionInfo;
            }

            // fb_like
            if (dic.ContainsKey("fb_like_able"))
            {
                // Only the exact text "NO" disables liking; any other value enables it.
                // invite_able below follows the same rule.
                ZalbeZa<ContentsInfo>.Instance.FBLikeDisable = (string)dic["fb_like_able"] == "NO";
            }

            // invite
            if (dic.ContainsKey("invite_able"))
            {
                ZalbeZa<ContentsInfo>.Instance.InviteDisable = (string)dic["invite_able"] == "NO";
            }

            // avatar
            if (dic.ContainsKey("avatar_able"))
            {
                // When avatar_able is present, avatar_reward and avatar_upload_able must also be
                // present.
                AvatarRewardInfo info = new AvatarRewardInfo();
                info.canApply = (string)dic["avatar_able"] == "YES";
                info.targetReward = Convert.ToInt64(dic["avatar_reward"].ToString());
                info.canUpload = (string)dic["avatar_upload_able"] == "YES";

                ZalbeZa<ContentsInfo>.Instance.AvatarRewardInfoData = info;
            }

            // Level Mission
            if (dic.ContainsKey("level_mission"))
            {
                Dictionary<string, object> missionDic = dic["level_mission"] as Dictionary<string, object>;
                RewardMissionInfo info = new RewardMissionInfo();
                info.canApply = (string)missionDic["can_apply"] == "YES";
                info.count = Convert.ToInt32(missionDic["user_level"]);
                info.targetCount = Convert.ToInt32(missionDic["target_level"].ToString());
                info.targetReward = Convert.ToInt64(missionDic["target_reward"].ToString());
                info.lastApplyCount = Convert.ToInt32(missionDic["last_apply_level"].ToString());
                info.current_step = Convert.ToInt32(missionDic["current_step"].ToString());
                info.max_step = Convert.ToInt32(missionDic["step_cnt"].ToString());
                ZalbeZa<ContentsInfo>.Instance.LevelMissionInfoData2 = info;
            }

            // All Game Play Rewrad
            if (dic.ContainsKey("all_game_play"))
            {
                Dictionary<string, object> missionDic = dic["all_game_play"] as Dictionary<string, object>;

                AllGamePlayInfo info        = new AllGamePlayInfo();
                info.canApply               = (string)missionDic["can_apply"] == "YES";
                info.targetReward           = Convert.ToInt64(missionDic["reward"].ToString());
                // Counts are taken from the list sizes. The unboxing casts below require every
                // entry to be a long, which is how MiniJSON stores JSON integers.
                info.countPlaySSN = ((List<object>)missionDic["play_ssn"]).Count;
                info.countNotPlaySSN = ((List<object>)missionDic["not_play_ssn"]).Count;

                foreach(var data in (List<object>)missionDic["play_ssn"])
                {
                    info.listPlaySSN.Add( (long)data );
                }

                foreach (var data in (List<object>)missionDic["not_play_ssn"])
                {
                    info.listNotPlaySSN.Add((long)data);
                }

                ZalbeZa<ContentsInfo>.Instance.AllGamePlayInfoData = info;
            }

            // Followers Mission
            if (dic.ContainsKey("requests"))
            {
                // The "requests" section fills the followers mission and "gifts" below fills the
                // gift mission, using the same field names.
                Dictionary<string, object> missionDic = dic["requests"] as Dictionary<string, object>;
                RewardMissionInfo info = new RewardMissionInfo();
                info.canApply = (string)missionDic["can_apply"] == "YES";
                info.count = Convert.ToInt32(missionDic["cnt"]);
                info.targetCount = Convert.ToInt32(missionDic["target_cnt"]);
                info.targetReward = Convert.ToInt64(missionDic["target_reward"]);
                info.lastApplyCount = Convert.ToInt32(missionDic["last_apply_cnt"]);
                info.current_step = Convert.ToInt32(missionDic["current_step"].ToString());
                info.max_step = Convert.ToInt32(missionDic["step_cnt"].ToString());

                ZalbeZa<ContentsInfo>.Instance.FollowersRewardInfoData = info;
            }

            // Gift Mission
            if (dic.ContainsKey("gifts"))
            {
                Dictionary<string, object> missionDic = dic["gifts"] as Dictionary<string, object>;
                RewardMissionInfo info = new RewardMissionInfo();
                info.canApply = (string)missionDic["can_apply"] == "YES";
                info.count = Convert.ToInt32(missionDic["cnt"]);
                info.targetCount = Convert.ToInt32(missionDic["target_cnt"]);
                info.targetReward = Convert.ToInt64(missionDic["target_reward"]);
                info.lastApplyCount = Convert.ToInt32(missionDic["last_apply_cnt"]);
                info.current_step = Convert.ToInt32(missionDic["current_step"].ToString());
                info.max_step = Convert.ToInt32(missionDic["step_cnt"].ToString());

                ZalbeZa<ContentsInfo>.Instance.GiftsRewardInfoData = info;
            }
        }

        Callback.RaiseCallback("OnGetFreeChipInfo", message);
    }

    /*********************************************************************************/
    #endregion
    /*********************************************************************************/
    /*********************************************************************************/
    #region upload image
    /*********************************************************************************/

    public void UploadImage(string contents, string fileName, int fileLength, string mimeType)
    {
        // The loading indicator is shown with the server timeout and error popup; OnUploadImage
        // hides it.
        PopupTools.ShowLoading(true, CommonDefine.ServerAnswerTimeOut, PopupTools.CreateServerErrorPopup);

        // image_size goes through the string overload, so the server receives the size as a quoted
        // string. contents is inserted verbatim, so it must be JSON-safe text.
        string body = JsonText(
            JsonKeyValue("image_name", fileName), 
            JsonKeyValue("image_size", fileLength.ToString()),
            JsonKeyValue("image_contents", contents),
            JsonKeyValue("image_mime_type", mimeType)
            );

        ZalbeZa<WebCall>.Instance.Request((int)Type.UploadImage, "/user/uploadimage", body);
    }

    private void OnUploadImage(object message)
    {
        PopupTools.ShowLoading(false, 0.0f);

        Dictionary<string, object> dic = message as Dictionary<string, object>;
        // The profile image is replaced only when url is present and non-empty. The avatar popup
        // is closed and the event raised whatever the outcome.
        if(dic.ContainsKey("url"))
        {
            if (!string.IsNullOrEmpty(dic["url"].ToString()))
            {
                ZalbeZa<MyInfo>.Instance.ProfileImage = dic["url"].ToString();
            }
        }

        if (PopupBase<PopupAvatar>.IsActive)
            PopupBase<PopupAvatar>.Instance.OnClose();

        Callback.RaiseCallback("OnUploadImage", message);
    }

    /*********************************************************************************/
    #endregion
    /*********************************************************************************/
    /*********************************************************************************/
    #region push on/off
    /*********************************************************************************/

    public void SetPush(bool push)
    {
        // Body is {"push":"Y"} or {"push":"N"}. The SportsBook update and the local push setting
        // are applied right away, without waiting for this request's answer.
        string body = "{\"push\":\"" + (push ? "Y" : "N") + "\"}";
        ZalbeZa<WebCall>.Instance.Request((int)Type.SetPush, "/user/setpush", body);

        SportsBookAPI.RequestPushNotificationSettingUpdate();

        PushServiceInfo.EnablePush(push);
    }

    private void OnSetPush(object message)
    {
        Callback.RaiseCallback("OnSetPush", message);
    }

    /*********************************************************************************/
    #endregion
    /*********************************************************************************/
    /*********************************************************************************/
    #region rewarding invites

    public void InviteFBFriend()
    {
        // The invite code is wrapped as a JSON object and passed as the feed option, so it reaches
        // the server nested under "option".
        string body = JsonText(JsonKeyValue("invitecode", ZalbeZa<CommunityInfo>.Instance.InviteCode));

        // Publishing needs Facebook to be initialized and logged in; without that,
        // FacebookFeedPublish only raises its event with null.
        bool FBCheck = NmZalderenMonoSingleton<MembershipManager>.Instance.didFBInit && FB.IsLoggedIn;
        string idx = "INVITE_FRIENDS";

        if( PublishFacebook.CheckPublish(idx) )
            FacebookFeedPublish(idx, body, FBCheck);
	}

    /*********************************************************************************/
    #endregion
    /*********************************************************************************/
    #region facebook feed publish

    public void FacebookFeedPublish(string idx, bool FBCheck)
    {
        // Shorthand with no option, which leaves the "option" field out of the request.
        FacebookFeedPublish(idx, string.Empty, FBCheck);
    }

    /// <summary>
    /// When FBCheck is false, no request is sent and listeners get OnFacebookFeedPublish with null
    /// straight away, so a waiting screen can still continue.
    /// </summary>
    public void FacebookFeedPublish(string idx, string option, bool FBCheck)
    {
        if (!FBCheck)
        {
            Callback.RaiseCallback("OnFacebookFeedPublish", null);
            return;
        }

        string resLang = MembershipUtil.GetLanguageUrlPrefix();
        string accessToken = FB.AccessToken;

        string body = string.Empty;

        if (string.IsNullOrEmpty(option))
        {
            body = JsonText(JsonKeyValue("idx", idx), JsonKeyValue("res_lang", resLang),
                    JsonKeyValue("access_token", accessToken),
                    JsonKeyValue("platform", ZalbeZa<ClientInfo>.Instance.Platform));
        }
        else
        {
            // option is inserted as raw JSON, so it must be an object text; for example,
            // {"invitecode":"X"} becomes "option":{"invitecode":"X"}.
            body = JsonText(JsonKeyValue("idx", idx), JsonKeyValue("res_lang", resLang),
                    JsonKeyValue("access_token", accessToken),
                    JsonKeyValue("platform", ZalbeZa<ClientInfo>.Instance.Platform),
                    JsonKeyBody("option", option));
        }

        ZalbeZa<WebCall>.Instance.Request((int)Type.Feed, "/facebook/feed/publish", body);
    }

    private void OnFacebookFeedPublish(object message)
    {
        Dictionary<string, object> dic = message as Dictionary<string, object>;

        if (dic.ContainsKey("id"))
        {
        }

        // The "id" check above has no effect; the event is raised with the body in every case.
        Callback.RaiseCallback("OnFacebookFeedPublish", message);
    }

    /*********************************************************************************/
    #endregion
    /*********************************************************************************/
    #region facebook opengraph publish

    public void FacebookOpengraph(string idx)
    {
        FacebookOpengraph(idx, string.Empty);
    }

    public void FacebookOpengraph(string idx, int level)
    {
        // A level becomes a numeric option; level 3 gives {"level":3}.
        string option = JsonText(JsonKeyValue("level", level));

        FacebookOpengraph(idx, option);
    }

    public void FacebookOpengraph(string idx, string optionKey, string optionValue)
    {
        // A key and value become a single-field option with a quoted value, such as {"k":"v"}.
        string option = JsonText(JsonKeyValue(optionKey, optionValue));

        FacebookOpengraph(idx, option);
    }

    public void FacebookOpengraph(string idx, string option)
    {
        // Returns silently, with no event, unless Facebook is initialized, logged in and the
        // access token user type is Facebook. This differs from FacebookFeedPublish, which raises
        // its event on the same early return.
        if (!NmZalderenMonoSingleton<MembershipManager>.Instance.didFBInit || !FB.IsLoggedIn)
            return;

        if (MembershipInfo.AccessTokenUserType != MembershipInfo.MemberType.Facebook)
            return;

        string resLang = MembershipUtil.GetLanguageUrlPrefix();
        string accessToken = FB.AccessToken;

        string body = string.Empty;

        if (string.IsNullOrEmpty(option))
        {
            body = JsonText(JsonKeyValue("idx", idx), JsonKeyValue("res_lang", resLang),
                    JsonKeyValue("access_token", accessToken));
        }
        else
        {
            body = JsonText(JsonKeyValue("idx", idx), JsonKeyValue("res_lang", resLang),
                    JsonKeyValue("access_token", accessToken),
                    JsonKeyBody("option", option));
        }

        ZalbeZa<WebCall>.Instance.Request((int)Type.Opengraph, "/facebook/og_action/create", body);
    }

    private void OnFacebookOpengraph(object message)
    {
        Dictionary<string, object> dic = message as Dictionary<string, object>;

        if (dic.ContainsKey("body"))
        {
        }

        // The event is raised with the body whatever it contains.
        Callback.RaiseCallback("OnFacebookOpengraph", message);
    }

    /*********************************************************************************/
    #endregion
    /*********************************************************************************/
    #region facebook feed inflow

    public void FacebookFeedInflow(string rewardID)
    {
        // The reward ID is URL-unescaped, Base64-decoded and read as UTF-8 text of
        // underscore-separated parts: user number, feed number and an optional link type. For
        // example, decoded text "12_34_fanpage" sends feed_usn 12, feed_srl 34 and type "fanpage".
        // Invalid Base64 throws FormatException, which is not caught here.
        if (string.IsNullOrEmpty(rewardID))
        {
            return;
        }

        // Base64 to string
        // "userSRN_feedSRN" -> base64

        byte[] bytes = System.Convert.FromBase64String(WWW.UnEscapeURL(rewardID));
        string userSRNAndFeedSRN = Encoding.UTF8.GetString(bytes, 0, bytes.Length);

        string[] sep = userSRNAndFeedSRN.Split('_');
        if (sep == null || sep.Length < 2)
        {
            return;
        }

        string userSRN = sep[0];
        string feedSRN = sep[1];
        string linkType = (sep.Length > 2) ? sep[2] : string.Empty;

        int usn = 0;
        int srl = 0;
        // Both numbers must parse as 32-bit integers; otherwise nothing is sent and the ID is not
        // recorded, so CheckFeed may try the same ID again on the next lobby join.
        if (Int32.TryParse(userSRN, out usn))
        {
            if (Int32.TryParse(feedSRN, out srl))
            {
                string body = JsonText(JsonKeyValue("feed_usn", usn), JsonKeyValue("feed_srl", srl), JsonKeyValue("type", linkType),
                                       JsonKeyValue("platform", ZalbeZa<ClientInfo>.Instance.Platform));

                // The link type and the ID are recorded before the request is sent. The answer
                // handler reads the type, and CheckFeed skips IDs already in the list.
                lastInflowType = linkType;
                if (inflowRewards != null)
                {
                    inflowRewards.Add(rewardID);
                }

                ZalbeZa<WebCall>.Instance.Request((int)Type.FeedInflow, "/facebook/feed/inflow", body);
            }
        }
    }

    private void OnFacebookFeedInflow(object message, object jsonData)
    {
        // The result code is read from the full answer, not from body, and only when the last
        // request's link type was "fanpage".
        Dictionary<string, object> dic = jsonData as Dictionary<string, object>;

        // 팬페이지 보상
        if (lastInflowType == "fanpage")
        {
            if (dic.ContainsKey("code"))
            {
                int code = Convert.ToInt32(dic["code"]);

                // If the lobby can show a popup now, the result is shown immediately; otherwise
                // the code is saved in PlayerPrefs and TryShowFanpageResult shows it after a later
                // successful lobby join.
                if (LobbyUI.IsActive && LobbyUI.Instance.CanShowPopup())
                {
                    CreateFBFanPageReward(code);
                }
                else
                {
                    PlayerPrefs.SetInt("ShowFBFanPageReward", code);
                }
            }
        }

        Callback.RaiseCallback("OnFacebookFeedInflow", message);
    }

    public void CreateFBFanPageReward(int code)
    {
        // Each of the four handled codes opens its own popup through PopupTools; any other code
        // shows nothing.
        switch (code)
        {
            // 보상 지급 완료
            case 1:
                PopupFBFanPageReward popupBonus = PopupTools.CreateFBFanPageRewardGet();
                break;

            // 보상 중복
            case 204:
                PopupTools.CreateFBFanPageRewardDupe();
                break;

            // 만료
            case 216:
                PopupTools.CreateFBFanPageRewardExpire();
                break;

            // 만료 (광고 ID)
            case 211:
                PopupFBFanPageReward popupExpire = PopupTools.CreateFBFanPageRewardExpire();
                break;
        }
    }

    /*********************************************************************************/
    #endregion
    /*********************************************************************************/

    public void OnAuthorize(object message)
    {
        // When Facebook is already initialized, the deep-link step runs at once; otherwise FB.Init
        // is called with that step as its completion callback and an empty visibility handler.
        if (NmZalderenMonoSingleton<MembershipManager>.Instance.didFBInit)
            OnInitFacebookForFeedInflow();
        else
            FB.Init(OnInitFacebookForFeedInflow, (_) => { });
    }

    private void OnPurchaseVerify(object message)
    {
        // Only an OK verification result triggers a new sale list request, which rebuilds
        // ShopInfoData.
        VerifyAnswer ack = message as VerifyAnswer;
        ResultCode res = (ResultCode)ack.Result;
        if (res == ResultCode.OK)
        {
            GetSaleList();
        }
    }

    private void OnInitFacebookForFeedInflow()
    {
        // Marks Facebook as initialized for the other checks in this class, activates the app and
        // asks Facebook for the deep link.
        NmZalderenMonoSingleton<MembershipManager>.Instance.didFBInit = true;
        NmZalderenMonoSingleton<MembershipManager>.Instance.FacebookActiveApp();

        FB.GetDeepLink(OnGetDeepLink);
    }

    void OnGetDeepLink(FBResult result)
    {
        if ( result == null )
            return;

        string deepLink = result.Text;
        if (string.IsNullOrEmpty(deepLink))
            return;


        // Stores the rewardID parameter, or empty when the link has none, replacing any earlier
        // value. OnCreateSession uses it at the next session creation.
        pendingRewardID = GetParamInURL(deepLink, "rewardID");
    }

    void TryShowFanpageResult()
    {
        // The saved code is shown and its key deleted only when the lobby can show a popup;
        // otherwise the key stays for the next successful lobby join.
        if (PlayerPrefs.HasKey("ShowFBFanPageReward"))
        {
            if (LobbyUI.IsActive && LobbyUI.Instance.CanShowPopup())
            {
                int code = PlayerPrefs.GetInt("ShowFBFanPageReward");
                PlayerPrefs.DeleteKey("ShowFBFanPageReward");

                CreateFBFanPageReward(code);
            }
        }
    }

    void CheckFeed()
    {
        // Reads the rewardID from the URL the app was opened with. IDs already sent from this
        // instance are skipped, so rejoining the lobby does not request the same reward again.
        string rewardID = GetParamInURL(GalvelioPlugin.GetOpenURL(), "rewardID");
        if (string.IsNullOrEmpty(rewardID))
            return;

        if (inflowRewards == null || inflowRewards.Contains(rewardID))
            return;

        FacebookFeedInflow(rewardID);
    }

    private string GetParamInURL(string url, string keyword)
    {
        int sep = url.IndexOf('?');
        if (sep == -1)
            return string.Empty;

        string param = url.Substring(sep + 1);

        keyword += "=";
        int key = param.IndexOf(keyword);
        if (key >= 0)
        {
            int start = key + keyword.Length;
            int sep2 = param.IndexOf('&', start);
            if (sep2 == -1)
                return param.Substring(start);
            else if ((sep2 - start) > 0)
                return param.Substring(start, sep2 - start);
        }

        return string.Empty;
    }

    /*********************************************************************************/
    #region Level Mission Reward
    /*********************************************************************************/

    public void ApplyLevelMission()
    {
        ZalbeZa<WebCall>.Instance.Request((int)Type.ApplyLvMission, "/money/applylevelmission");
    }

    /// <summary>
    /// Updates only LevelMissionInfoData2; LevelMissionInfoData is left unchanged. The event is
    /// raised even when the body is null or has no level_mission.
    /// </summary>
    private void OnApplyLevelMission(object message)
    {
        Dictionary<string, object> dic = message as Dictionary<string, object>;

        if (dic != null && dic.ContainsKey("level_mission"))
        {
            Dictionary<string, object> missionDic = dic["level_mission"] as Dictionary<string, object>;
            RewardMissionInfo info = new RewardMissionInfo();
            info.canApply = (string)missionDic["can_apply"] == "YES";
            info.count = Convert.ToInt32(missionDic["user_level"].ToString());
            info.targetCount = Convert.ToInt32(missionDic["target_level"].ToString());
            info.targetReward = Convert.ToInt64(missionDic["target_reward"].ToString());
            info.lastApplyCount = Convert.ToInt32(missionDic["last_apply_level"].ToString());
            info.current_step = Convert.ToInt32(missionDic["current_step"].ToString());
            info.max_step = Convert.ToInt32(missionDic["step_cnt"].ToString());

            ZalbeZa<ContentsInfo>.Instance.LevelMissionInfoData2 = info;
        }

        Callback.RaiseCallback("OnApplyLevelMission", message);
    }

    /*********************************************************************************/
    #endregion
    /*********************************************************************************/
    /*********************************************************************************/
    #region Sports Api
    /*********************************************************************************/

    private int SportsBookApiGetCallNo(Action<bool, object> callAfterLoading)
    {
        // Post-increment hands out 0, 1, 2 and so on, and the callback is stored under the number
        // it receives.
        int callNo = SportsBookApiGetCallNoNext++;
        SportsBookApiCallbacks[callNo] = callAfterLoading;
        return callNo;
    }

    /// <summary>
    /// The entry is removed before the callback runs. Any exception, including an unknown number, a
    /// null number or flag, or an exception thrown inside the callback itself, is caught and
    /// ignored here.
    /// </summary>
    private void SportsBookApiCallback(long? callno, bool? success, object data)
    {
        try
        {
            Action<bool, object> callback = SportsBookApiCallbacks[(int)callno];
            SportsBookApiCallbacks.Remove((int)callno);

            callback((bool)success, data);
        }
        catch (Exception)
        {
        }
    }

    public void SportsBookApiCall(string url, Dictionary<string, object> form, Action<bool, object> callback)
    {
        // The form dictionary is serialized with MiniJSON and then wrapped exactly like a raw JSON
        // call.
        string jsonStr = MiniJSON.Json.Serialize(form);
        SportsBookApiCall(url, jsonStr, callback);
    }

    public void SportsBookApiCall(string url, string jsonStr, Action<bool, object> callback)
    {
        int callNo = SportsBookApiGetCallNo(callback);
        // The number travels with the request so the answer can find its callback. For call 5 with
        // {"a":1}, the body is { "_callno": 5, "body": {"a":1}}. jsonStr is inserted raw, so it
        // must already be valid JSON.
        string bodyStr = "{ \"_callno\": " + callNo + ", \"body\": " + jsonStr + "}";
        ZalbeZa<WebCall>.Instance.RequestSportsBook((int)Type.SportsBookApi, url, bodyStr);
    }

    private void OnSportsBookApi(object message)
    {
        if (message == null)
        {
            return;
        }

        // The answer body must hold _callno, success and a result object; result.body, or null
        // when absent, goes to the stored callback.
        Dictionary<string, object> d = message as Dictionary<string, object>;
        try
        {
            if (d.ContainsKey("_callno"))
            {
                bool? success = d["success"] as bool?;
                long? callno = d["_callno"] as long?;

                Dictionary<string, object> result = d["result"] as Dictionary<string, object>;
                // When result is missing or not an object, the callback never runs and its entry
                // stays in SportsBookApiCallbacks.
                if (result != null)
                {
                    object body = null;
                    if (result.ContainsKey("body") == true)
                        body = result["body"];

                    SportsBookApiCallback(callno, success, body);
                }
            }
        }
        catch (Exception)
        {
        }
    }

    /*********************************************************************************/
    #endregion
    /*********************************************************************************/

    /*********************************************************************************/
    #region Mission
    /*********************************************************************************/

    public void MissionInfo()
    {
        // The answer is passed straight to OnMissionInfo listeners without being stored anywhere.
        ZalbeZa<WebCall>.Instance.Request((int)Type.MissionInfo, "/user/mission_info");
    }

    private void OnMissionInfo(object message)
    {
        Callback.RaiseCallback("OnMissionInfo", message);
    }

    /*********************************************************************************/
    #endregion
    /*********************************************************************************/

    /*********************************************************************************/
    #region Apply Avatar
    /*********************************************************************************/

    public void ApplyAvatar()
    {
        ZalbeZa<WebCall>.Instance.Request((int)Type.ApplyAvatar, "/money/apply_avatar");
    }

    private void OnApplyAvatar(object message, object jsonData)
    {
        // canApply is true only when the full answer has a code other than "1" or "218"; a missing
        // code leaves it false.
        Dictionary<string, object> msg = jsonData as Dictionary<string, object>;
        Dictionary<string, object> body = message as Dictionary<string, object>;
        bool canApply = false;
        long targetReward = 0;
        if (msg != null)
        {
            if (msg.ContainsKey("code"))
            {
                var code = msg["code"].ToString();
                if ((code != "1") && (code != "218"))
                {
                    canApply = true;
                }
            }
        }
        // The reward comes from body.reward, defaulting to 0 when the body or the field is
        // missing.
        if (body != null)
        {
            if (body.ContainsKey("reward"))
            {
                targetReward = Convert.ToInt64(body["reward"].ToString());
            }
        }

        // A new AvatarRewardInfo replaces the stored one, so canUpload is not carried over from
        // OnGetFreeChipInfo and keeps the default of a new object.
        AvatarRewardInfo info = new AvatarRewardInfo();
        info.canApply = canApply;
        info.targetReward = targetReward;

        ZalbeZa<ContentsInfo>.Instance.AvatarRewardInfoData = info;

        Callback.RaiseCallback("OnApplyAvatar", message);
    }

    /*********************************************************************************/
    #endregion
    /*********************************************************************************/

    /*********************************************************************************/
    #region Apply All Game Play Reward
    /*********************************************************************************/

    public void ApplyAllGamePlay()
    {
        ZalbeZa<WebCall>.Instance.Request((int)Type.ApplyAllGamePlay, "/money/apply_all_game_play");
    }

    private void OnApplyAllGamePlay(object message, object jsonData)
    {
        Dictionary<string, object> msg = jsonData as Dictionary<string, object>;

        // Changes the object already stored by OnGetFreeChipInfo, so that answer must have arrived
        // first. canApply stays true unless the full answer's code is exactly "1".
        AllGamePlayInfo info = ZalbeZa<ContentsInfo>.Instance.AllGamePlayInfoData;

        info.canApply = true;

        if (msg != null && msg.ContainsKey("code"))
        {
            if (msg["code"].ToString() == "1")
            {
                info.canApply = false;
            }
        }

        ZalbeZa<ContentsInfo>.Instance.AllGamePlayInfoData = info;

        Callback.RaiseCallback("OnApplyAllGamePlay", message);
    }

    /*********************************************************************************/
    #endregion
    /*********************************************************************************/
    /*********************************************************************************/
    #region Apply Followers
    /*********************************************************************************/

    public void ApplyFollowers()
    {
        ZalbeZa<WebCall>.Instance.Request((int)Type.ApplyFollowers, "/money/apply_requests");
    }

    private void OnApplyFollowers(object message, object jsonData)
    {
        // The followers mission is rebuilt from body.requests with the same fields as in
        // OnGetFreeChipInfo. The event is raised even when the section is missing.
        Dictionary<string, object> body = message as Dictionary<string, object>;

        if (body != null)
        {
            if (body.ContainsKey("requests"))
            {
                Dictionary<string, object> missionDic = body["requests"] as Dictionary<string, object>;
                RewardMissionInfo info = new RewardMissionInfo();

                info.canApply = (string)missionDic["can_apply"] == "YES";
                info.count = Convert.ToInt32(missionDic["cnt"].ToString());
                info.targetCount = Convert.ToInt32(missionDic["target_cnt"].ToString());
                info.targetReward = Convert.ToInt64(missionDic["target_reward"].ToString());
                info.lastApplyCount = Convert.ToInt32(missionDic["last_apply_cnt"].ToString());
                info.current_step = Convert.ToInt32(missionDic["current_step"].ToString());
                info.max_step = Convert.ToInt32(missionDic["step_cnt"].ToString());

                ZalbeZa<ContentsInfo>.Instance.FollowersRewardInfoData = info;
            }
        }

        Callback.RaiseCallback("OnApplyFollowers", message);
    }

    /*********************************************************************************/
    #endregion
    /*********************************************************************************/

    /*********************************************************************************/
    #region Apply Gifts
    /*********************************************************************************/

    public void ApplyGifts()
    {
        ZalbeZa<WebCall>.Instance.Request((int)Type.ApplyGifts, "/money/apply_gifts");
    }

    private void OnApplyGifts(object message, object jsonData)
    {
        // The gift mission is rebuilt from body.gifts the same way, and the event is raised
        // whether or not the section was present.
        Dictionary<string, object> body = message as Dictionary<string, object>;

        if (body != null)
        {
            if (body.ContainsKey("gifts"))
            {
                Dictionary<string, object> missionDic = body["gifts"] as Dictionary<string, object>;
                RewardMissionInfo info = new RewardMissionInfo();

                info.canApply = (string)missionDic["can_apply"] == "YES";
                info.count = Convert.ToInt32(missionDic["cnt"].ToString());
                info.targetCount = Convert.ToInt32(missionDic["target_cnt"].ToString());
                info.targetReward = Convert.ToInt64(missionDic["target_reward"].ToString());
                info.lastApplyCount = Convert.ToInt32(missionDic["last_apply_cnt"].ToString());
                info.current_step = Convert.ToInt32(missionDic["current_step"].ToString());
                info.max_step = Convert.ToInt32(missionDic["step_cnt"].ToString());

                ZalbeZa<ContentsInfo>.Instance.GiftsRewardInfoData = info;
            }
        }

        Callback.RaiseCallback("OnApplyGifts", message);
    }

    /*********************************************************************************/
    #endregion
    /*********************************************************************************/

    /*********************************************************************************/
    #region sequence private functions
    /*********************************************************************************/

    private AttributeItem CreateWebCallReqInfo(int key, string url, string body = "{}")
    {
        // Priority holds the Type key, Name the client platform, Category the configured content
        // server base followed by the path, and Description the body. The body defaults to the
        // empty object "{}".
        AttributeItem req = new AttributeItem();
        req.Priority = key;
        req.Name = ZalbeZa<ClientInfo>.Instance.Platform;
        req.Category = string.Format("{0}{1}", ZalbeZa<GalvelioConfig>.Instance.GetGameConfig("membership.contentsserver"), url);
        req.Description = body;

        return req;
    }

    /// <summary>
    /// The text is discarded, and processing continues normally after the call.
    /// </summary>
    private void OnWarning(string log)
    {
    }

    /// <summary>
    /// The message text is not recorded; the only effect is closing the connection through
    /// Sequence.
    /// </summary>
    private void OnError(string log)
    {
        // error
        NmZalderenMonoSingleton<Sequence>.Instance.CloseConnection();
    }

    /*********************************************************************************/
    #endregion
    /*********************************************************************************/
}
