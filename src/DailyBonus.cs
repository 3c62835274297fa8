using System;
using System.Collections.Generic;
using DrareVo.Common;
using DrareVo.Network;
using UnityEngine;

/// <summary>
/// The bonus wheel screen. It is shown for one kind of spin game (SpinGameType: daily, cool time,
/// mega spin) and tells its listeners when a cool-time game is over.
/// The wheel's slots are the reward's money_table; the wheel stops on the slot of the reward the
/// server gave. The daily game then shows its result popup (claimed through LobbyMain); the cool-time
/// and mega spin games close and call onEndCoolTimeGame.
/// </summary>
public class DailyBonus : MonoBehaviour
{
	[SerializeField]
	private DailyBonusWheel wheel;

	[SerializeField]
	private DailyBonusPopup dailyBonusPopup;

	[SerializeField]
	private MegaSpinRank megaSpinRank;

	[SerializeField]
	private UILabel[] moneyTableLabels;

	/// <summary>Seconds the wheel turns before it is stopped on the reward's slot.</summary>
	[SerializeField]
	private float spinTime = 1f;

	public Action onEndCoolTimeGame;

	string spinGameType = SpinGameType.DAILY;

	public void SetSpinGameType(string type)
	{
		spinGameType = type;
	}

	void OnEnable()
	{
		CommonTools.SetActive(dailyBonusPopup, false);
		CommonTools.SetActive(megaSpinRank, false);
		wheel.onStopWheel = OnStopWheel;

		SequenceContents.Instance.Callback.AddCallback("OnGetCoolTimeBonusInfo", OnGetCoolTimeBonusInfo);
		SequenceContents.Instance.Callback.AddCallback("OnGetMegaSpinReadyInfo", OnGetMegaSpinReadyInfo);
		SequenceContents.Instance.Callback.AddCallback("OnGetMegaSpinBonusInfo", OnGetMegaSpinBonusInfo);

		if (spinGameType == SpinGameType.DAILY)
		{
			PopupTools.ShowLoading(false);
			Dictionary<string, object> bonus = ContentsInfo.Instance.BonusInfo;
			if (bonus != null && bonus.ContainsKey("minigame_reward"))
			{
				Dictionary<string, object> reward = bonus["minigame_reward"] as Dictionary<string, object>;
				Spin(reward["money_table"] as List<object>, Convert.ToInt64(reward["total_reward"]));
			}
			else
			{
				ShowDailyResult();
			}
		}
		else if (spinGameType == SpinGameType.COOLTIME)
		{
			PopupTools.ShowLoading();
			SequenceContents.Instance.GetCoolTimeBonusReqInfo();
		}
		// MEGASPIN: CoolTimeButton has asked for the ranking and the item (OnGetMegaSpinReadyInfo).
	}

	void OnDisable()
	{
		if (SequenceContents.IsActive)
		{
			SequenceContents.Instance.Callback.RemoveCallback("OnGetCoolTimeBonusInfo", OnGetCoolTimeBonusInfo);
			SequenceContents.Instance.Callback.RemoveCallback("OnGetMegaSpinReadyInfo", OnGetMegaSpinReadyInfo);
			SequenceContents.Instance.Callback.RemoveCallback("OnGetMegaSpinBonusInfo", OnGetMegaSpinBonusInfo);
		}
	}

	/// <summary>The slot of the reward in the money table: its first entry equal to the reward (-1: none).</summary>
	public static int GetRewardSlot(List<object> moneyTable, long reward)
	{
		if (moneyTable == null)
			return -1;
		for (int i = 0; i < moneyTable.Count; i++)
		{
			if (Convert.ToInt64(moneyTable[i]) == reward)
				return i;
		}
		return -1;
	}

	void Spin(List<object> moneyTable, long reward)
	{
		if (moneyTable != null)
		{
			for (int i = 0; i < moneyTableLabels.Length && i < moneyTable.Count; i++)
			{
				moneyTableLabels[i].text = CommonTools.MoneyFormat(Convert.ToInt64(moneyTable[i]), MoneyCurrency.None, MoneyType.Normal, true, false);
			}
		}
		wheel.SetWinningData(GetRewardSlot(moneyTable, reward), 1);
		wheel.StartWheel();
		wheel.StopWheel(spinTime);
	}

	void OnGetCoolTimeBonusInfo(object message)
	{
		if (spinGameType != SpinGameType.COOLTIME)
			return;
		Spin(ContentsInfo.Instance.CoolTimeRewardInfo["money_table"] as List<object>, ContentsInfo.Instance.CooltimeBonusMoney);
	}

	void OnGetMegaSpinReadyInfo(object message)
	{
		if (spinGameType != SpinGameType.MEGASPIN)
			return;
		CommonTools.SetActive(megaSpinRank, true);
		megaSpinRank.SetMegaSpinRankData(ContentsInfo.Instance.MegaSpinReadyInfoData.megaSpinRankingUsersInfo);
	}

	/// <summary>The mega spin is an item bought in the shop: it spins only while the user has it.</summary>
	void OnClickMegaSpin()
	{
		MegaSpinReadyInfo ready = ContentsInfo.Instance.MegaSpinReadyInfoData;
		if (ready == null || ready.isHaveMegaSpinItem != "true")
			return;
		PopupTools.ShowLoading();
		SequenceContents.Instance.GetMegaSpinBonusReqInfo();
	}

	void OnGetMegaSpinBonusInfo(object message)
	{
		if (spinGameType != SpinGameType.MEGASPIN)
			return;
		Dictionary<string, object> reward = ContentsInfo.Instance.MegaSpinRewardInfo;
		Spin(reward["money_table"] as List<object>, Convert.ToInt64(reward["total_reward"]));
	}

	void OnStopWheel()
	{
		wheel.SetActiveWinning();
		wheel.SetInactiveWinning();
		if (spinGameType == SpinGameType.DAILY)
		{
			ShowDailyResult();
		}
		else
		{
			OnClickClose();
		}
	}

	void ShowDailyResult()
	{
		CommonTools.SetActive(dailyBonusPopup, true);
		dailyBonusPopup.SetData(ContentsInfo.Instance.BonusInfo);
	}

	/// <summary>Closes a cool-time or mega spin game.</summary>
	void OnClickClose()
	{
		if (spinGameType == SpinGameType.DAILY)
			return;
		gameObject.SetActive(false);
		if (onEndCoolTimeGame != null)
			onEndCoolTimeGame();
	}
}
