/*
 * Holds sportsbook bet-slip stake limits read from game config, builds the sportsbook API base
 * URL, and runs JSON web requests against it. LoadConfig must run before the stake fields reflect
 * config, since they start at built-in defaults; it reads the minimum first so the maximum and
 * initial stake can be checked against it. WebRequestSportsBookApiJson resolves the URL through
 * GetAPIUrl and GetBaseUrl and turns a dictionary into a WWWForm. It records the URL, form text,
 * response and error in public static fields, then polls until the request is done or five seconds
 * pass and reports through the callback.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using DrareVo.Common;
using DrareVo.Network;
using MiniJSON;

public class SportsBookUtil
{
    public static string lastUrl = string.Empty;
    public static string lastFormData = string.Empty;
    /// <summary>
    /// lastUrl through lastWebError are overwritten by each WebRequestSportsBookApiJson call, so
    /// they describe only the latest request.
    /// </summary>
    public static string lastWebResponse = string.Empty;
    public static string lastWebError = string.Empty;
    public static string lastClickLink = string.Empty;
    public static string lastWebpopupURL = string.Empty;


	/// <summary>
	/// These defaults stay in effect when LoadConfig finds no value or an out-of-range one; every
	/// accepted stake must fall within 5000 to 500000000.
	/// </summary>
	public static ulong	BetSlipStakeMaximum		= 500000000;
	public static ulong	BetSlipStakeMinimum		= 5000;
    public static ulong BetSlipStakeInit = 5000;
    public static long  MatchBetBettingBoundFromMinutes  = 720;

    public static void LoadConfig()
    {
		ulong	stakeVal;
		string	setting;

        // The minimum is read first because the maximum and initial checks compare against it; a
        // configured 3000 fails the range test and leaves the minimum at 5000.
        setting = ZalbeZa<GalvelioConfig>.Instance.GetGameConfig("sportsbook.betslipstakeminimum");
        stakeVal = 0;
        if (setting != null && (setting.Length > 0))
        {
            ulong.TryParse(setting, out stakeVal);
            if(stakeVal >= 5000 &&
                stakeVal <= 500000000)
            {
                SportsBookUtil.BetSlipStakeMinimum = stakeVal;
            }
        }

		setting = ZalbeZa<GalvelioConfig>.Instance.GetGameConfig("sportsbook.betslipstakemaximum");
		if( setting != null && (setting.Length > 0))
		{
			ulong.TryParse( setting, out stakeVal );
			// The maximum must also be no less than the current minimum; with a minimum of 10000,
			// a configured 8000 is ignored and the maximum keeps its previous value.
			if(	stakeVal	>=	5000 &&
				stakeVal	<=	500000000 &&
                stakeVal    >=  SportsBookUtil.BetSlipStakeMinimum
                )
			{
				SportsBookUtil.BetSlipStakeMaximum	=	stakeVal;
			}
		}

        setting = ZalbeZa<GalvelioConfig>.Instance.GetGameConfig("sportsbook.betslipstakeinit");
        stakeVal = 0;
        if (setting != null && (setting.Length > 0))
        {
            ulong.TryParse(setting, out stakeVal);
            // The initial stake must lie inside both the fixed range and the just-loaded minimum
            // and maximum; with min 10000 and max 100000, an init of 200000 is dropped and
            // BetSlipStakeInit keeps its previous value.
            if (stakeVal >= 5000 &&
                stakeVal <= 500000000 &&
                stakeVal >= SportsBookUtil.BetSlipStakeMinimum &&
                stakeVal <= SportsBookUtil.BetSlipStakeMaximum
                )
            {
                SportsBookUtil.BetSlipStakeInit = stakeVal;
            }
        }

        long long_val = 0;
        setting = ZalbeZa<GalvelioConfig>.Instance.GetGameConfig("sportsbook.matchbet.bettingbound_fromminutes");
        long_val = 0;
        if (setting != null && (setting.Length > 0))
        {
            long_val = (long)SportsBookUtil.MatchBetBettingBoundFromMinutes;

            long.TryParse(setting, out long_val);

            SportsBookUtil.MatchBetBettingBoundFromMinutes = long_val;
        }
    }

    /// <summary>
    /// Returns the configured initial stake as a signed value; the local starts at the same 5000 as
    /// the field default.
    /// </summary>
    public static long  GetBetSlipInitialStake()
    {
        long    initValue   =  5000;

        try
        {
            initValue = (long)SportsBookUtil.BetSlipStakeInit;
        }
        catch (System.Exception e)
        {

        }

        return initValue;
    }

    /// <summary>
    /// Cached after the first non-empty resolution, so GetBaseUrl reads config only while this is
    /// still null or empty.
    /// </summary>
    private static string BaseUrl;

    /// <summary>
    /// Tries three sources in order, each only while the cache is still empty: the explicit config
    /// entry as-is, then a URL derived from the contents server config, then a fixed fallback; the
    /// last two end with the /sportsbook/ path.
    /// </summary>
    public static string GetBaseUrl()
    {
        string apiPath = "/sportsbook/";
        string baseUrl;

        if (BaseUrl == null || BaseUrl.Length == 0)
        {
            BaseUrl = ZalbeZa<GalvelioConfig>.Instance.GetGameConfig( "membership.sportsbook_baseurl" );
        }

        // 如果讀不到合法的BaseUrl則自行組合

        if( BaseUrl == null || BaseUrl.Length == 0)
        {
            // 01 抓取預設的 ContentsServer
            string defaultContentsUrl = ZalbeZa<GalvelioConfig>.Instance.GetGameConfig( "membership.contentsserver" );

            // 02 組合出新的URL
            string tmpWord = "webapi.gameplay.example";
            int tmpIdx = defaultContentsUrl.IndexOf(tmpWord);
            if (0 <= tmpIdx)
            {
                // 03.1 找出前方的前綴詞
                string tmpKey1 = "//";
                int tmpIndex1 = defaultContentsUrl.IndexOf(tmpKey1);

                // 03.2 抓出env
                string subDomain = defaultContentsUrl.Substring(tmpIndex1 + tmpKey1.Length , tmpIdx - (tmpIndex1 + tmpKey1.Length));

                // 04 組合出 baseUrl
                string stringFiller1 = "spbookapi.gameplay.example";
                // The derived URL is always http, whatever scheme the contents server uses.
                BaseUrl = "http://" + subDomain + stringFiller1 + apiPath;
            }

        }

        if (BaseUrl == null || BaseUrl.Length == 0)
        {
            // 05 還是沒有內容的話只好給個預設值
            string stringFiller1 = "http://unknown-spbookapi.gamecasino.example";
            BaseUrl = stringFiller1 + apiPath;
        }

        baseUrl = BaseUrl;
        return baseUrl;
    }


    /// <summary>
    /// Returns the base URL unchanged; WebRequestSportsBookApiJson appends the endpoint path right
    /// after it, so a path "x" yields .../sportsbook/x.
    /// </summary>
    public static string GetAPIUrl()
    {
        string apiUrl;

        apiUrl = string.Format("{0}", GetBaseUrl());

        return apiUrl;
    }

    /// <summary>
    /// Renders the encoded form body for logging: it decodes the bytes as UTF-8, swaps each &amp;
    /// for CRLF so every key=value pair sits on its own line, then unescapes, so a=1&amp;b=2
    /// becomes two lines.
    /// </summary>
    private static string FormDataToString(WWWForm form)
    {
        byte[] data = form.data;
        string tmpString = Encoding.UTF8.GetString(data, 0, data.Length);
        return WWW.UnEscapeURL(tmpString.Replace("&", "\r\n"));
    }

    /// <summary>
    /// Only string, long, int, float and double values are added, so other types are dropped, and
    /// an exception on one entry skips just that entry; float and double use ToString with the
    /// current culture.
    /// </summary>
    private static WWWForm FormDataToWWWForm(Dictionary<string, object> form)
    {
        WWWForm tmpForm = new WWWForm();

        foreach (var obj in form)
        {
            try
            {
                if (obj.Value is string)
                {
                    tmpForm.AddField(obj.Key, (string)obj.Value);
                }
                else if (obj.Value is long)
                {
                    tmpForm.AddField(obj.Key, ((long)obj.Value).ToString());
                }
                else if (obj.Value is int)
                {
                    tmpForm.AddField(obj.Key, (int)obj.Value);
                }
                else if (obj.Value is float)
                {
                    tmpForm.AddField(obj.Key, ((float)obj.Value).ToString());
                }
                else if (obj.Value is double)
                {
                    tmpForm.AddField(obj.Key, ((double)obj.Value).ToString());
                }

            }
            catch (System.Exception e)
            {
            }
        }

        return tmpForm;
    }

    /// <summary>
    /// Hands the whole request to SequenceContents.SportsBookApiCall and yields once, so none of
    /// the URL building, logging or timeout of the method below applies on this path.
    /// </summary>
    public static IEnumerator WebRequestSportsBookApiSecureJson(string path, Dictionary<string, object> dictForm, Action<bool, object> callAfterLoading)
    {
        NmZalderenMonoSingleton<SequenceContents>.Instance.SportsBookApiCall(path, dictForm, callAfterLoading);
        yield return null;
    }

    public static IEnumerator WebRequestSportsBookApiJson(string path, Dictionary<string, object> dictForm, Action<bool, object> callAfterLoading)
    {
        string url = String.Format("{0}{1}", GetAPIUrl(), path);

        WWWForm form = null;

        if (dictForm != null)
        {
            form = SportsBookUtil.FormDataToWWWForm(dictForm);
        }

        SportsBookUtil.lastUrl = url;
        // lastFormData holds the text "null" rather than a null reference when no form is sent.
        SportsBookUtil.lastFormData = (form == null) ? "null" : SportsBookUtil.FormDataToString(form);

        WWW www;
        // Post
        if (form == null)
        {
            // Without a form WWW issues a GET; with one it POSTs the form fields.
            www = new WWW(url);
        }
        else
        {
            www = new WWW(url, form);
        }

        // The five-second budget counts down by frame deltaTime; on timeout the callback gets
        // false and an empty string, and the coroutine stops without updating lastWebResponse or
        // lastWebError.
        float timeout = 5.0f;
        while (www.isDone == false)
        {
            yield return null;

            timeout -= Time.deltaTime;
            if ( timeout <= 0 )
            {
                if( www.isDone == false )
                {
                    // 讀取超時 告警 並離開
                    if (callAfterLoading != null)
                    {
                        callAfterLoading(false, string.Empty);
                    }
                    yield break;
                }
            }
        }

        SportsBookUtil.lastWebResponse = www.text;
        SportsBookUtil.lastWebError = ((www.error == null) ? "null" : www.error.ToString());

        // On success the callback gets true and the deserialized object, which is null if the text
        // is not a JSON object; on a WWW error it gets false and the raw response text.
        if (www.error == null)
        {
            var tmpWwwJson = Json.Deserialize(www.text) as Dictionary<string, object>;

            if (callAfterLoading != null)
            {
                callAfterLoading(true, tmpWwwJson);
            }
        }
        else
        {
            if (callAfterLoading != null)
            {
                callAfterLoading(false, www.text);
            }
        }
    }
}
