/*
 * Keeps five per-zone money widgets in line with the table's bets. It registers for named game
 * callbacks and rebuilds totals by summing every PlayerBetting entry in the data pool, separating
 * the local player's share by USN. It then passes the totals to widgets indexed Player,
 * PlayerPair, Tie, Banker and BankerPair. Snapshot and amount notifications first add into the
 * running totals, but each then calls UpdateBettingMoneyInfo, which clears and rebuilds them from
 * the pool.
 */
using UnityEngine;
using DrareVo.Common;
using System.Collections.Generic;
using App.Models;

public class BaccaratBettingMoneyInfoRoot : MonoBehaviour
{
	private const string LP = "BaccaratBettingMoneyInfoRoot ] ";
	
	private const int BETTINGZONECOUNT = 5;

	[SerializeField]
	BaccaratBettingMoneyInfo[] bettingMoneyInfo;
	
	
	BACCARAT.BETAMOUNT all = new BACCARAT.BETAMOUNT();
	BACCARAT.BETAMOUNT mine = new BACCARAT.BETAMOUNT();
	BACCARAT.BETAMOUNT byBetAmountNtf = new BACCARAT.BETAMOUNT();
	
	
	
	void Start()
	{
		ZalbeZaMono<BaccaratCallback>.Instance.Callback.AddCallback("OnEnterStart", OnEnterStart);
		ZalbeZaMono<BaccaratCallback>.Instance.Callback.AddCallback("OnEnterWaitGameClear", OnEnterWaitGameClear);
		ZalbeZaMono<BaccaratCallback>.Instance.Callback.AddCallback("OnRcvSnapShot", OnRcvSnapShot);
		ZalbeZaMono<BaccaratCallback>.Instance.Callback.AddCallback("OnRcvBetAmountNtf", OnRcvBetAmountNtf);
		// Adjustment notifications use the same handler as ordinary amount notifications.
		ZalbeZaMono<BaccaratCallback>.Instance.Callback.AddCallback("OnRcvBetAmountAdjustNtf", OnRcvBetAmountNtf);
		ZalbeZaMono<BaccaratCallback>.Instance.Callback.AddCallback("OnRcvResultNtf", OnRcvResultNtf);

        ZalbeZaMono<BaccaratCallback>.Instance.Callback.AddCallback("OnUpdatePlayerBetting", OnUpdatePlayerBetting);
	
			for(int i = 0; i < bettingMoneyInfo.Length; ++i)
			{
			if(bettingMoneyInfo[i] != null)
				bettingMoneyInfo[i].SetMoney(0, 0);
			}
	}
	
	void OnEnterStart(object param)
	{
		UpdateBettingMoneyInfo();
	}
	
	void OnEnterWaitGameClear(object param)
	{
		UpdateBettingMoneyInfo();
	}
		

	void OnRcvBetAmountNtf(object param)
	{
		Record amount = param as Record;


		
		byBetAmountNtf.Clear();
		byBetAmountNtf.Set(amount.Window);
		// The notified amount is added to the table total and, for the local player's USN, to
		// their own total.
		all += byBetAmountNtf;

		if(amount.Index == GameDefine.MyUSN)
		{
			mine += byBetAmountNtf;
		}

			UpdateBettingMoneyInfo();
	}
		
	void OnRcvSnapShot(object param)
	{
		WorldState operation = param as WorldState;
		
		BACCARAT.BETAMOUNT snapshot = new BACCARAT.BETAMOUNT();

		all.Clear();
		mine.Clear();
		
		for(int i = 0, cnt = operation.Markers.Count; i < cnt; ++i)
		{
			snapshot.Clear();
			
            if (operation.Markers[i] == null) continue;
			snapshot.Set(operation.Markers[i].nax);
			all += snapshot;
			
			if(operation.Markers[i].nav == GameDefine.MyUSN)
			{				
				mine += snapshot;
            }
		}

		UpdateBettingMoneyInfo();
	}
	
	void OnUpdatePlayerBetting(object param)
	{
	}
	
	void OnRcvResultNtf(object param)
	{
			// Widgets are touched only when exactly five are assigned, so index 0 to 4 is in
			// range.
			if(bettingMoneyInfo != null && bettingMoneyInfo.Length == BETTINGZONECOUNT)
			{
				bettingMoneyInfo[1].HideMoneyInfo();
				bettingMoneyInfo[0].HideMoneyInfo();
				
				bettingMoneyInfo[2].HideMoneyInfo();
				bettingMoneyInfo[3].HideMoneyInfo();
				bettingMoneyInfo[4].HideMoneyInfo();
			}
	}
	
	void UpdateBettingMoneyInfo()
	{

			all.Clear();
			mine.Clear();
			foreach(KeyValuePair<int, BACCARAT.PLAYERBETTING> iter in ZalbeZaMono<BaccaratDataPool>.Instance.PlayerBetting)
			{

				if(iter.Value.USN == GameDefine.MyUSN)
					mine += iter.Value.betting;
				
					all += iter.Value.betting;
			}
			

			// Index order: 0 Player, 1 PlayerPair, 2 Tie, 3 Banker, 4 BankerPair.
			if(bettingMoneyInfo != null && bettingMoneyInfo.Length == BETTINGZONECOUNT)
			{
				bettingMoneyInfo[1].SetMoney(all.PlayerPair, mine.PlayerPair);
				bettingMoneyInfo[0].SetMoney(all.Player, mine.Player);
				bettingMoneyInfo[2].SetMoney(all.Tie, mine.Tie);
				bettingMoneyInfo[3].SetMoney(all.Banker, mine.Banker);
				bettingMoneyInfo[4].SetMoney(all.BankerPair, mine.BankerPair);
			}
	}
}
