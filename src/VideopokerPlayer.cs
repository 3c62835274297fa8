using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Arrow.Casino.Proto;
using Arrow.Casino.Network;

// 비디오 포커
public class VideopokerPlayer : GamePlayer {
	
	private const string LP = "VideopokerPlayer] ";
	
	// constructor
	public VideopokerPlayer () {
	}

	// unity callback : awake
	protected override void Awake () {
		base.Awake();
	}
	
	// unity callback : start
	protected override void Start () {
		base.Start();
	}
		
	// 일어서기 가능 여부
	public override bool IsEnableStandUp () {
		// Standing up is blocked only while a game is in progress with money on the table.
		if (Videopoker.Instance.MG.BettingMoney > 0) {
			if (Videopoker.Instance.MG.IsPlayingGame) {
				return false;
			}
		}
		
		return true;
	}

	#region ui
	// ui 가져오기
	protected override GamePlayerUI GetUI () {
		// Returns null, so this player has no seat UI of its own.
		return null;
	}
	// 머니가 비었을 때 충전
	public override IEnumerator ShowRefill (long money) {
        Videopoker.Instance.buyMoneyScript.OnRefillMoney(money);

        yield break;
	}
    #endregion
}
