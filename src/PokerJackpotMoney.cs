/*
 * Shows the jackpot amount and plays queued jackpot-win announcements over it. SetMoney jumps the
 * amount straight to a value, while the UpdateMoney coroutine counts it up in steps.
 * OnRcvJackpotBroadcastNtf only queues a win. Update then starts one JackpotBroadcastNtf coroutine
 * at a time, which hides the money label, runs the ticker and puts the label and light back.
 * SetJackpotState and the broadcast coroutine share the state field and the isShowJackpotBroadcast
 * flag, so the light follows the latest state once a broadcast ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PokerJackpotMoney : GameWnd
{
	/// <summary>
	/// One queued win announcement, filled by OnRcvJackpotBroadcastNtf and consumed head-first by
	/// JackpotBroadcastNtf.
	/// </summary>
	class JackpotWinInfo
	{
		public App.Models.Size3D	roomID;
		public string	nickName	= string.Empty;
		public long		money;
	};

	#region Field
	[SerializeField] UISprite			bg;
	[SerializeField] UILabel			moneyLabel;
	[SerializeField] UILabelTicker		winJackpotTicker;
	[SerializeField] GameObject			lightEffect;
	[SerializeField] Animation			titleAni;

	[SerializeField]	float	moneyUpdateTime		= 0.02f;
	[SerializeField]	int		moneyUpdateStep		= 70;

	/// <summary>
	/// Last value given to SetJackpotState; the broadcast coroutine reads it again to restore the
	/// light, where state 1 or 2 turns the light on.
	/// </summary>
	int		state;

	long	money;

	/// <summary>
	/// True while a broadcast owns the label, light and ticker; SetJackpotState and ShowTitleAni
	/// leave those objects alone while it is set.
	/// </summary>
	bool							isShowJackpotBroadcast;
	List<JackpotWinInfo>			jackpotWinInfoList	= new List<JackpotWinInfo>();
	#endregion

	#region Properties
	public UISprite Bg
	{
		get { return bg; }
	}

	public UILabel MoneyLabel
	{
		get { return moneyLabel; }
	}

	public GameObject LightEffect
	{
		get { return lightEffect; }
	}

	public Animation TitleAni
	{
		get { return titleAni; }
	}
	#endregion

	#region MonoBehaviour Methods
	void Start()
	{
		CommonTools.SetActive(bg, true);
		CommonTools.SetActive(titleAni, false);

		SetJackpotState(0);
	}

	protected override void Update()
	{
		base.Update();

		// The coroutine runs synchronously up to its first yield, so the flag is already set
		// before the next frame and a second broadcast is not started. An invalid entry is dropped
		// without setting the flag, and the next entry is tried on the next frame.
		if (!isShowJackpotBroadcast)
			if (jackpotWinInfoList.Count > 0)
				StartCoroutine(JackpotBroadcastNtf());
	}
	#endregion

	#region Methods
	public void SetJackpotState(int state)
	{
		this.state = state;

		// During a broadcast only the state is stored; the coroutine applies it to the light when
		// the ticker finishes.
		if (!isShowJackpotBroadcast)
		{
			CommonTools.SetActive(moneyLabel, true);

			if (state == 1 || state == 2)
				CommonTools.SetActive(lightEffect, true);
			else
				CommonTools.SetActive(lightEffect, false);
		}

		Invalidate();
	}

	public void SetMoney(long money)
	{
		this.money = money;

		Invalidate();
	}

	public IEnumerator UpdateMoney(long money)
	{
		// A lower or equal target is applied at once, with no count-down.
		if (money <= this.money)
		{
			SetMoney(money);
		}
		else
		{
			#region 전체 통화량 증가
			long	destMoney = money;
			long	addMoney = 0;

			// Example with a step count of 70: going from 1000 to 8000 gives 7000 / 70 = 100 per
			// tick, or 70 ticks of 0.02s. A gap of 50 is under 70, so it climbs by 1 per tick
			// instead.
			if (destMoney - this.money < moneyUpdateStep)
				addMoney = 1;
			else if (moneyUpdateStep > 0)
				addMoney = (destMoney - this.money) / moneyUpdateStep;

			while (this.money != destMoney)
			{
				this.money += addMoney;
				// Integer division can leave a remainder, for example a gap of 7050 gives 100 per
				// tick. The clamp makes the last tick land exactly on the target so the loop can
				// end.
				if (this.money > destMoney)
					this.money = destMoney;

				Invalidate();

				yield return new WaitForSeconds(moneyUpdateTime);
			}
			#endregion
		}
	}

	public void OnRcvJackpotBroadcastNtf(App.Models.Size3D roomID, string nickName, long money)
	{
		JackpotWinInfo	info = new JackpotWinInfo();
		info.roomID		= roomID;
		info.nickName	= nickName;
		info.money		= money;

		jackpotWinInfoList.Add(info);
	}
	#endregion

	#region CoRoutine Methods
	IEnumerator JackpotBroadcastNtf()
	{
		// Checked again because the coroutine can also be started from somewhere other than
		// Update.
		if (isShowJackpotBroadcast)
			yield break;
		if (jackpotWinInfoList.Count <= 0)
			yield break;
		// Without a ticker the entry stays queued, and Update retries on every frame.
		if (winJackpotTicker == null)
			yield break;

		App.Models.Size3D	roomID	= jackpotWinInfoList[0].roomID;
		string	name	= jackpotWinInfoList[0].nickName;
		long	money	= jackpotWinInfoList[0].money;
		// The head is removed before validation, so a bad entry (null room, empty name or zero
		// money) is discarded rather than retried.
		jackpotWinInfoList.RemoveAt(0);

		if (roomID == null || name == string.Empty || money == 0)
			yield break;

		isShowJackpotBroadcast = true;
		CommonTools.SetActive(moneyLabel, false);
		CommonTools.SetActive(lightEffect, true);

		CommonTools.SetActive(winJackpotTicker, true);
		winJackpotTicker.text = string.Format(
			SettingSystem.Instance.Localize("Game.Jackpot.BroadcastNtf")
			, CommonTools.MaskName(name)
			, CommonTools.GameName(roomID.Width)
			, CommonTools.MoneyFormat(money, GameDefine.GameMoneyCurrency, MoneyType.FullMoney, true, false)
			);

		yield return StartCoroutine(winJackpotTicker.StartTickerCoroutine());

		CommonTools.SetActive(moneyLabel, true);
		if (state == 1 || state == 2)
			CommonTools.SetActive(lightEffect, true);
		else
			CommonTools.SetActive(lightEffect, false);

		CommonTools.SetActive(winJackpotTicker, false);

		// A one-second gap is kept only when another win is waiting; the flag stays set until then
		// so Update does not start the next one early.
		if (jackpotWinInfoList.Count > 0)
			yield return new WaitForSeconds(1f);

		isShowJackpotBroadcast = false;
	}

	public IEnumerator ShowTitleAni()
	{
		if (isShowJackpotBroadcast)
			yield break;

		if (titleAni == null || titleAni.clip == null)
			yield break;

		CommonTools.SetActive(titleAni, true);

		// Stopping first makes Play restart the clip from the beginning even if it is still
		// running.
		titleAni.Stop();
		titleAni.Play();

		// Waits for one clip length and then hides the object, so a looping clip is cut after one
		// pass.
		yield return new WaitForSeconds(titleAni.clip.length);

		CommonTools.SetActive(titleAni, false);
	}

	protected override void OnUpdateUI()
	{
		if (moneyLabel != null)
			moneyLabel.text = CommonTools.MoneyFormat(money, GameDefine.GameMoneyCurrency, MoneyType.FullMoney, true, false);
	}
	#endregion
}
