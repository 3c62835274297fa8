/*
 * Keeps the client's copy of the contents state from the web calls, along with the chip and
 * cool-time limits, which ReadConfig can override from the server config. Plain fields hold raw
 * dictionaries and tables. Each wrapped property stores its value and then calls its On* listener
 * with it, so screens can subscribe once and react to every update.
 */
using System;
using System.Collections.Generic;
using DrareVo.Common;

/// <summary>
/// Contents data from the web calls (refill, bonuses, shop, missions). Setting a value that has an
/// On* callback passes the new value to its listeners.
/// </summary>
public class ContentsInfo : ZalbeZa<ContentsInfo>
{
	/// <summary>Chip ceiling: rewards and purchases may not take the chips past it.</summary>
	public long LimitMoney = 2000000000000L;

	/// <summary>Minutes between two cool-time bonuses.</summary>
	public int CooltimeBonusTime = 1;

	/// <summary>
	/// Cool-time bonuses allowed per day; it stays 10 until ReadConfig replaces it.
	/// </summary>
	public int CooltimeDailyMaxCount = 10;

	/// <summary>Takes the ceiling and the cool-time rules from the server's config ("contents" section) where it
	/// names them.</summary>
	public void ReadConfig()
	{
		GalvelioConfig config = ZalbeZa<GalvelioConfig>.Instance;
		long limit;
		// TryParse fails on a missing, empty or non-numeric value, and LimitMoney then keeps its
		// current value; a text of "abc" leaves it at 2000000000000.
		if (long.TryParse(config.GetGameConfig("contents.limitmoney"), out limit))
			LimitMoney = limit;
		CooltimeBonusTime = config.GetGameConfig("contents.cooltime_minutes", CooltimeBonusTime);
		CooltimeDailyMaxCount = config.GetGameConfig("contents.cooltime_dailymax", CooltimeDailyMaxCount);
	}

	public Dictionary<string, object> BonusInfo;
	public Dictionary<string, object> CoolTimeBonusInfo;
	public Dictionary<string, object> CoolTimeRewardInfo;
	public List<string> CoolTimeBonusMoneyTableData;
	public Dictionary<string, object> MegaSpinBonusInfo;
	public Dictionary<string, object> MegaSpinRewardInfo;
	public List<string> MegaSpinBonusMoneyTableData;
	public MegaSpinReadyInfo MegaSpinReadyInfoData;
	public RewardMissionInfo FollowersRewardInfoData;
	public RewardMissionInfo GiftsRewardInfoData;
	public long DailyBonusResult;
	public bool IsBonusMoneyExcced;

	/// <summary>
	/// Each On* delegate can hold several handlers combined with +=; assigning with = replaces all
	/// of them.
	/// </summary>
	public Action<bool> OnCanRefill;
	public Action<int> OnRefillCount;
	public Action<ShopInfo> OnShopInfo;
	public Action<LevelMissionInfo> OnLevelMissionInfo;
	public Action<RewardMissionInfo> OnLevelMissionInfo2;
	public Action<bool> OnFbLikeDisable;
	public Action<bool> OnReviewDisable;
	public Action<bool> OnInviteDisable;
	public Action<AvatarRewardInfo> OnAvatarRewardInfo;
	public Action<AllGamePlayInfo> OnAllGamePlayInfo;

	bool canRefill;
	int refillCount;
	ShopInfo shopInfoData;
	LevelMissionInfo levelMissionInfoData;
	RewardMissionInfo levelMissionInfoData2;
	bool fbLikeDisable;
	bool reviewDisable;
	bool inviteDisable;
	AvatarRewardInfo avatarRewardInfoData;
	AllGamePlayInfo allGamePlayInfoData;

	/// <summary>The last cool-time answer's total_reward, 0 before any.</summary>
	public long CooltimeBonusMoney
	{
		get
		{
			object reward;
			if (CoolTimeBonusInfo != null && CoolTimeBonusInfo.TryGetValue("total_reward", out reward))
			{
				// Convert.ToInt64 accepts a boxed number or a numeric string; any other value
				// throws instead of returning 0.
				return Convert.ToInt64(reward);
			}
			return 0L;
		}
	}

	public bool CanRefill
	{
		get { return canRefill; }
		// The field is stored before the listener runs, so a listener that reads CanRefill sees
		// the new value. The listener fires on every set, even when the value is unchanged, and
		// the properties below follow the same pattern.
		set { canRefill = value; if (OnCanRefill != null) OnCanRefill(value); }
	}

	public int RefillCount
	{
		get { return refillCount; }
		set { refillCount = value; if (OnRefillCount != null) OnRefillCount(value); }
	}

	public ShopInfo ShopInfoData
	{
		get { return shopInfoData; }
		// A null value is passed on to the listener too, so handlers must accept null.
		set { shopInfoData = value; if (OnShopInfo != null) OnShopInfo(value); }
	}

	public LevelMissionInfo LevelMissionInfoData
	{
		get { return levelMissionInfoData; }
		set { levelMissionInfoData = value; if (OnLevelMissionInfo != null) OnLevelMissionInfo(value); }
	}

	public RewardMissionInfo LevelMissionInfoData2
	{
		get { return levelMissionInfoData2; }
		set { levelMissionInfoData2 = value; if (OnLevelMissionInfo2 != null) OnLevelMissionInfo2(value); }
	}

	public bool FBLikeDisable
	{
		get { return fbLikeDisable; }
		set { fbLikeDisable = value; if (OnFbLikeDisable != null) OnFbLikeDisable(value); }
	}

	public bool ReviewDisable
	{
		get { return reviewDisable; }
		set { reviewDisable = value; if (OnReviewDisable != null) OnReviewDisable(value); }
	}

	public bool InviteDisable
	{
		get { return inviteDisable; }
		set { inviteDisable = value; if (OnInviteDisable != null) OnInviteDisable(value); }
	}

	public AvatarRewardInfo AvatarRewardInfoData
	{
		get { return avatarRewardInfoData; }
		set { avatarRewardInfoData = value; if (OnAvatarRewardInfo != null) OnAvatarRewardInfo(value); }
	}

	public AllGamePlayInfo AllGamePlayInfoData
	{
		get { return allGamePlayInfoData; }
		set { allGamePlayInfoData = value; if (OnAllGamePlayInfo != null) OnAllGamePlayInfo(value); }
	}
}
