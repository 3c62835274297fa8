/*
 * Gates Facebook feed and Open Graph posts behind a server game-config value and forwards them to
 * SequenceContents. Enum members become string keys through ToString. Feed always forwards and
 * passes whether the user is logged in through Facebook. The Opengraph overloads forward only when
 * CheckPublish allows the key.
 */
using System;
using UnityEngine;


public static class PublishFacebook
{
    /// <summary>
    /// Member names, not numbers, are the keys, so renaming a member changes the key sent and the
    /// PlayerPrefs entry used for throttling.
    /// </summary>
    public enum Index {
        NONE = 0,
		PLAY_GAME_GENRE,
		PLAY_GAME_GENRE_BLACKJACK,
		PREDICT_RESULT_SPORTS,
		REACH_GOAL_LV,
		EARN_PROFIT_FREESPIN,
		RECEIVE_GIFT,
		EARN_PROFIT_DAILY,
		EARN_PROFIT_BONUSGAME,
		EARN_PROFIT_MIRRORBET,
		EARN_PROFIT_SPORTSBET,
		HIT_WIN_SUPERWIN,
		HIT_WIN_MEGAWIN,
		REACH_GOAL_FINALSTAGE,
		EARN_PROFIT_HIGHLOW,
		SHOW_RESULT_MISSION,
		EARN_PROFIT_KENO_VIDEO,
		EARN_PROFIT_KENO_BS,
		HIT_WIN_TNMT_MEGABONUS,
        HIT_WIN_TNMT_MAXIBONUS
	};

	/// <summary>
	/// Counts as logged in only when the token belongs to a Facebook member, the SDK has
	/// initialized and FB reports a session.
	/// </summary>
	public static void Feed(Index index) {
		bool isFacebookLogin = (
			MembershipInfo.AccessTokenUserType == MembershipInfo.MemberType.Facebook &&
			MembershipManager.Instance.didFBInit &&
			FB.IsLoggedIn);
		string key = index.ToString();
		SequenceContents.Instance.FacebookFeedPublish(key, isFacebookLogin);
	}

	public static void Opengraph(Index index) {
		string key = index.ToString();
		if (PublishFacebook.CheckPublish(key))
			SequenceContents.Instance.FacebookOpengraph(key);
	}

    /// <summary>
    /// string.ToString returns the same string, so this overload accepts raw keys outside Index.
    /// </summary>
    public static void Opengraph(string index)
    {
        string key = index.ToString();
        if (PublishFacebook.CheckPublish(key))
            SequenceContents.Instance.FacebookOpengraph(key);
    }

	public static void Opengraph(Index index, int level) {
		string key = index.ToString();
		if (PublishFacebook.CheckPublish(key))
			SequenceContents.Instance.FacebookOpengraph(key, level);
	}

	public static void OpengraphWithOption(Index index, string optionKey, string optionValue) {
		string key = index.ToString();
		if (PublishFacebook.CheckPublish(key))
			SequenceContents.Instance.FacebookOpengraph(key, optionKey, optionValue);
	}

	/// <summary>
	/// Reads "membership.permitpublish" lowercased: missing or empty allows, "prevent" or "false"
	/// blocks, "onceaday" allows one call per key per local day, anything else allows; an empty key
	/// always allows.
	/// </summary>
	public static bool CheckPublish(string key) {
		if (string.IsNullOrEmpty(key))
			return true;

		key = "CheckPublish." + key;
		string permit = GalvelioConfig.Instance.GetGameConfig("membership.permitpublish");
		if (string.IsNullOrEmpty(permit))
			return true;
		
		permit = permit.ToLower();
		// Stamps are compared by string equality, so under "onceaday" two same-day calls for a key
		// return true then false, and the next day true again.
		string now = DateTime.Now.ToString("yyyyMMdd");

		if (permit == "prevent" || permit == "false") {
			return false;
		} else if (permit == "onceaday") {
			if (PlayerPrefs.HasKey(key)) {
				string before = PlayerPrefs.GetString(key);
				if (string.IsNullOrEmpty(before) || before != now) {
					PlayerPrefs.SetString(key, now);
					return true;
				} else {
					return false;
				}
			} else {
				PlayerPrefs.SetString(key, now);
				return true;
			}
		} else {
			return true;
		}
	}
}
