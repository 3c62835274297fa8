using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using JOB;
using DrareVo;
using App.Models;

/// <summary>
/// 플레이어 유저 인터페이스
/// </summary>
[ExecuteInEditMode]
public class BaccaratPlayerUI : GamePlayerUI
{
	#region Inspector settings

	/// <summary>
	/// 같은 에니메이션을 같이 플레이하여 게임오브젝트가 비활성화되는 시점이 같아서 에니메이션속도와
	/// 비활성화되는 시점등을 조절해줌
	/// </summary>
	[SerializeField] private BaccaratPlayerBettingNotification		bettingNotification		= null;

	/// <summary>
	/// bettingNotification(BaccaratPlayerBettingNotification class) 안의 배팅 UI 에니메이션
	/// </summary>
	[SerializeField] private Animation[]							bettingNotificationAni	= null;
	public Animation[] BettingNotificationAni { get { return bettingNotificationAni; } }

	[SerializeField] private GameObject								bettingMoney			= null;
	/// <summary>
	/// Player Panel 의 스톱웨치기 배팅금액
	/// - Player 가 Finish / Stop 타이밍에 서버한테 전송할 배팅금액과 일치해야 한다.
	/// </summary>
	[SerializeField] private UILabel								labelBettingMoney		= null;

	[SerializeField] private GameObject								highlight				= null;
	[SerializeField] private Color32								colorNickNormal			= Color.white;
	[SerializeField] private Color32								colorNickHighlight		= Color.white;
	[SerializeField] private Color32								colorMoneyNormal		= Color.white;
	[SerializeField] private Color32								colorMoneyNormalHighlight = Color.white;

	[SerializeField] private GameObject								successive				= null;
	[SerializeField] private GameObject								dealIcon				= null;

	[SerializeField] private GameObject								getMoney				= null;
	[SerializeField] private UILabel								getMoneyLabel			= null;
	[SerializeField] private UISprite								getMoneyBG				= null;
	[SerializeField] private float									showGetMoneyDelay		= 2.0f;
	[SerializeField] private float									showGetMoneyDuration	= 2.0f;

	[SerializeField] private GameObject								wordBubble				= null;
	[SerializeField] private UILabelEllipsis						chattingBubbleLabel0	= null;
	[SerializeField] private UILabelEllipsis						chattingBubbleLabel1	= null;
	[SerializeField] private GameObject								sitEffect				= null;
	[SerializeField] private AnimationClip							aniSitEffect			= null;
	[SerializeField] private AnimationClip							aniSitEffectMe			= null;
	[SerializeField] private GameObject								goAvatarEffect			= null;

	/// <summary>
	/// 닉네임
	/// </summary>
	[SerializeField] private UILabel								nickname				= null;

	[SerializeField] private AnimationClip							aniResultPlus			= null;
	[SerializeField] private AnimationClip							aniResultPlusMe			= null;
	[SerializeField] private AnimationClip							aniResultMinus			= null;

	// 테이블 소품
	[SerializeField] private BCR_TableStuff[]						tableStuffs				= null;

	// 테이블 소품 던지는 위치
	[SerializeField] private GameObject								tableStuffThrow			= null;

	// 테이블 소품 받는 위치
	[SerializeField] private GameObject								tableStuffReceive		= null;

	// 테이블 소품을 보여줄 위치는 별로 Panel 을 만들지 않았으니 고정값으로 처리함
	[SerializeField] private Vector3[]								tableStuffPos			= new Vector3[2];

	// 테이블 소품 던지는데 걸리는 시간
	[SerializeField] private float									tableStuffThrowMoveTime	= 0.5f;

	// 테이블 소품 보여주는 시간
	[SerializeField] private float									tableStuffThrowShowTime	= 1.0f;

	[SerializeField] private iTween.EaseType						tableStuffThrowEaseType	= iTween.EaseType.easeOutCubic;

	[SerializeField] private BaccaratSeat							seat					= null;
	[SerializeField] private GameObject								chanceGameLeader		= null;

	#endregion
	#region Mono functions

	void Start()
	{
		// Starts with the stake label hidden, since a sum of 0 makes UpdateBettingMoneyLabel
		// deactivate bettingMoney, and with every table item hidden before any choice is shown.
		UpdateBettingMoneyLabel(0, 0, 0, 0, 0);
		HideTableStuffs();
	}


	protected override void Update()
	{
		base.Update();
	}
	void OnEnable()
	{
	}
	#endregion
	#region GamePlayerUI event functions

	protected override void OnUpdateUI()
	{
		base.OnUpdateUI();
	}
	#endregion

	#region Server event functions

	/// <summary>
	/// 해당 유저의 베팅금액이 변경됨
	/// - 이에니는 Table UI에서 이용됨
	/// </summary>
	public void OnRcvBetAmountNtf(object param)
	{
		// The cast gives null if param is not a Record, and the next line would then throw, so
		// callers must pass a Record.
		Record recv_msg = param as Record;

		UpdateBettingNotification(recv_msg.Window.Player, recv_msg.Window.PlayerPair,
									recv_msg.Window.Tie, recv_msg.Window.Banker, recv_msg.Window.BankerPair);

		UpdateBettingMoneyLabel(recv_msg.Window.Player, recv_msg.Window.PlayerPair,
									recv_msg.Window.Tie, recv_msg.Window.Banker, recv_msg.Window.BankerPair);
	}

	/// <summary>
	/// 해당 유저의 베팅금액이 변경됨
	/// - 이에니는 GameMain 에서 호출됨
	/// - PlayerUI 에서 이를 직접처리하지 않는 이유는 다른 UI 에서 참조해야 할 수도 있기 때문
	///   (전체 UI 업데이트시 이 함수를 호출해준다.)
	/// </summary>
	public void OnUpdatePlayerBetting(BACCARAT.PLAYERBETTING param)
	{
		UpdateBettingNotification(param.betting.Player, param.betting.PlayerPair,
			param.betting.Tie, param.betting.Banker, param.betting.BankerPair);

		UpdateBettingMoneyLabel(param.betting.Player, param.betting.PlayerPair,
			param.betting.Tie, param.betting.Banker, param.betting.BankerPair);
	}

	/// <summary>
	/// 문제가 발생했을 때 베팅금액 초기화
	/// - 배팅한금액을 초기화하고, 초기화에 대한 에니를 더이상 보여주지 않는다.
	/// </summary>
	public void OnClearPlayerBetting(object param)
	{
		// Both views are reset with zeros, so the per-area notification and the summed label
		// agree.
		UpdateBettingNotification(0, 0, 0, 0, 0);
		UpdateBettingMoneyLabel(0, 0, 0, 0, 0);
	}

	#endregion

	#region Public functions

	/// <summary>
	/// Highlight 효과줌.
	/// - Player Panel 의 Me塵 Finish/Stop 타이밍에 Show(true)를 해주고 Finish/Stop Button Click 시 Hide(false)를 해준다.
	/// </summary>
	public void ShowHighlight(bool show)
	{
		if (nickname != null)
		{
			nickname.color = (show) ? colorNickHighlight : colorNickNormal;
		}
		if (MoneyLabel != null)
		{
			MoneyLabel.color = (show) ? colorMoneyNormalHighlight : colorMoneyNormal;
		}
		CommonTools.SetActive(highlight, show);
	}

	/// <summary>
	/// 방장의 강종 등으로 인해 누군가는 dealer가 되어야 하는데 그때 사용
	/// </summary>
	public void ShowDealIcon(bool show)
	{
		CommonTools.SetActive(dealIcon, show);
	}

	/// <summary>
	/// 가진 돈이 변경된 경우 가진 돈과 방금  획득한 돈을 보여줌
	/// - 해당 유저의 돈이 변경되면 에니 실행
	/// </summary>
	public void ShowGetMoney(long money, bool isMe)
	{
		// Sets the text and schedules the hide before the result clip is picked, so the panel
		// hides after showGetMoneyDelay + showGetMoneyDuration whichever clip plays.
		ShowGetMoney(money);

		string name = string.Empty;
		// Zero counts as a win here, so a round with no change plays the plus clip, not the minus
		// one.
		if (money >= 0)
		{
			// The "Me" clip is used only for a gain by the local player; a loss plays the same
			// clip for everyone.
			name = (isMe) ? aniResultPlusMe.name : aniResultPlus.name;
		}
		else
		{
			name = aniResultMinus.name;
		}
		JOB.Manager.Instance.StartJob(CommonTools.PlayAnimationAndReturnAni(getMoney, name, true));
	}


	public void ShowGetMoney(long money)
	{
		string s = CommonTools.MoneyFormat(money, GameDefine.GameMoneyCurrency, MoneyType.Normal, true, true);
		if (getMoneyLabel != null)
		{
			getMoneyLabel.text = s;
		}
		CommonTools.SetActive(getMoney, true);
		// Each call starts a new hide job and none is cancelled, so after two quick calls the
		// first job can hide the second amount early.
		JOB.Manager.Instance.StartJob(HideGetMoney(showGetMoneyDelay + showGetMoneyDuration));
	}

	/// <summary>
	/// 자리에 앉을 때 나타나는 에니메이션
	/// </summary>
	public void ShowSitEffect(bool show, bool isMe)
	{
		CommonTools.SetActive(sitEffect, show);
		// The clip is played even when show is false, and aniSitEffectMe or aniSitEffect must be
		// assigned, or reading .name throws.
		JOB.Manager.Instance.StartJob(CommonTools.PlayAnimationAndReturnAni(goAvatarEffect, (isMe) ? aniSitEffectMe.name : aniSitEffect.name, true));
	}

	/// <summary>
	/// 이건 UI 상에서 바로 없애줘야 하는거라.. Job으로 하지 않음
	/// </summary>
	public void ShowGetMoney()
	{
		// Turning the object off and on again makes its animations and tweens start over, even
		// when it was already showing.
		CommonTools.SetActive(getMoney, false);
		CommonTools.SetActive(getMoney, true);
	}


	public IEnumerator HideGetMoney(float delay = 0.0f)
	{
		// A zero or negative delay hides the object in the same frame with no wait.
		if (delay > 0.0f)
			yield return JOB.Manager.Instance.WaitForSeconds(delay);
		CommonTools.SetActive(getMoney, false);
	}

	/// <summary>
	/// 채팅 대사
	/// - 해당 유저의 채팅이 수신되면 에니 실행
	/// </summary>
	public void ShowWordBubble(bool show)
	{
		CommonTools.SetActive(wordBubble, show);
	}

	/// <summary>
	/// 승수 카운트(연승 횟수)
	/// </summary>
	public void ShowSuccessive(bool show)
	{
		CommonTools.SetActive(successive, show);
	}

	/// <summary>
	/// 게임플레이어 UI 비활성화.
	/// </summary>
	public void ShowSeat(bool show)
	{
		if (seat != null)
		{
			CommonTools.SetActive(seat.gameObject, show);
		}
	}

	/// <summary>
	/// 유저가 등록한 배팅에니 Position 을 StandBy 에니에 맞게 정리함
	/// </summary>
	public void AlignBettingNotification()
	{
		if (bettingNotification == null)
			return;
	}

	/// <summary>
	/// 유저가 배팅한 금액에 따라 베팅 에니를 보여줌
	/// - bettingNotification(BaccaratPlayerBettingNotification class) 에 UI 버튼별 배팅금액 리스트를 파라메터로 보낸다.
	///   (unitsize, -unitsize 로 표현됨)
	/// </summary>
	public void UpdateBettingNotification(long player, long playerpair, long tie, long banker, long bankerpair)
	{
		if (bettingNotification != null)
			bettingNotification.UpdateBettingNtf(player, playerpair, tie, banker, bankerpair);
	}

	/// <summary>
	/// 해당 유저가 배팅한 버튼위치에 배팅금액을 세팅함
	/// - 현재는 말풍선 형태로 보여주고 있지만 에니메이션은 결정이 안나서 보류
	/// </summary>
	public void UpdateBettingMoneyLabel(long player, long playerpair, long tie, long banker, long bankerpair)
	{
		// All five areas are added into one total, e.g. 1000 on Player plus 500 on Tie shows 1500.
		long sum = player + playerpair + tie + banker + bankerpair;
		UpdateBettingMoneyLabel(sum);
	}

	public void UpdateBettingMoneyLabel(long money)
	{
		if (labelBettingMoney != null)
		{
			// The label's parent is shown only for a positive total; the text is still written
			// when it is hidden.
			CommonTools.SetActive(bettingMoney, money > 0);
			labelBettingMoney.text = CommonTools.MoneyFormat(money, GameDefine.GameMoneyCurrency, MoneyType.Normal, true, false);
		}
	}
	public void UpdateTableMoney(long money)
	{
		if (MoneyLabel != null)
		{
			MoneyLabel.text = CommonTools.MoneyFormat(money, GameDefine.GameMoneyCurrency, MoneyType.Normal, true, false);
		}
	}

	public void OnClickPlayer()
	{
		int idx = playerIdx;
		GameModule.GameMain.OnClickPlayer(idx);
	}

	#endregion

	#region Chatting bubble
	/// <summary>
	/// 채팅 대사 (에니만)
	/// - 여기 들어온 채팅내용은 Bubble에 보여짐 (해당 유저의 채팅이 수신되면 에니 실행)
	/// </summary>
	public void OnRcvChatting(string msg)
	{
		// 말풍선 UI 에 보여줄 내용이 이미 입력되어 있더라도 그냥 덮어 씌운다.
		if (chattingBubbleLabel0 != null)
		{
			// Only bubbles already active get the text now; an inactive one keeps its old text
			// until the next message comes while it is showing.
			if (chattingBubbleLabel0.gameObject.activeSelf)
				chattingBubbleLabel0.text = msg;
		}
		if (chattingBubbleLabel1 != null)
		{
			if (chattingBubbleLabel1.gameObject.activeSelf)
				chattingBubbleLabel1.text = msg;
		}

		// The string forms of Stop and Start are needed together, since StopCoroutine by name only
		// stops coroutines started by name; this restarts the show timer for each new message.
		StopCoroutine("ShowChattingBubble");
		StartCoroutine("ShowChattingBubble", msg);
	}

	/// <summary>
	/// 말풍선 나타남
	/// </summary>
	/// <param name="msg"></param>
	/// <returns></returns>
	[System.Diagnostics.DebuggerHidden]
	private IEnumerator ShowChattingBubble(string msg)
	{
		// Waits one frame so the text set above is applied before the bubble shows.
		yield return null;
		CommonTools.SetActive(wordBubble, true);
		yield return JOB.Manager.Instance.WaitForSeconds(ChattingBubbleShowTime);
		CommonTools.SetActive(wordBubble, false);
	}

	#endregion
	#region TableStuff

	/// <summary>
	/// 테이블 소품 모두 숨김
	/// </summary>
	public void HideTableStuffs()
	{
		if (tableStuffs == null)
			return;

		for (int i = 0; i < tableStuffs.Length; i++)
		{
			CommonTools.SetActive(tableStuffs[i], false);
		}
	}

	/// <summary>
	/// 테이블 소품 목록 보여줌
	/// </summary>
	/// <param name="stuffs"></param>
	public void ShowTableStuffChoice(List<Measure> stuffs)
	{
		if (tableStuffs == null)
			return;

		HideTableStuffs(); // 우선 숨겨줌
		int posIdx = 0;
		// Only stuffs with a matching item are shown; posIdx moves on for each match, so
		// tableStuffPos must hold at least as many slots as matches, or the indexing throws.
		for (int i = 0; i < stuffs.Count; i++)
		{
			Measure stuff = stuffs[i];
			for (int j = 0; j < tableStuffs.Length; j++)
			{
				if (tableStuffs[j] == null)
					continue;
				// Items are matched to stuffs by comparing the enum value with Index.
				if ((int)tableStuffs[j].tableStuffValue == stuff.Index)
				{
					tableStuffs[j].gameObject.transform.localPosition = tableStuffPos[posIdx++];
					if (tableStuffs[j].priceLabel != null)
						tableStuffs[j].priceLabel.text = stuff.Duration.ToString();
					CommonTools.SetActive(tableStuffs[j].priceObject, true);
					CommonTools.SetActive(tableStuffs[j], true);
				}
			}
		}
	}

	/// <summary>
	/// 소품 선택시 보냄
	/// - 소품 선택시 에니 실행 및 버튼
	/// </summary>
	/// <param name="tableStuffValue"></param>
	public void OnClickTableStuff(TableStuffKind tableStuffValue)
	{
		if (tableStuffs == null)
			return;

		for (int i = 0; i < tableStuffs.Length; i++)
		{
			// A null entry in tableStuffs throws here, unlike ShowTableStuffChoice, which skips
			// nulls.
			if (tableStuffs[i].tableStuffValue != tableStuffValue)
				continue;

			// prefab 이 생성이 되지 않았을 경우 nullreference error 발생한다. 방어코드 추가.
			if (tableStuffs[i].gameObject != null) if (tableStuffs[i].gameObject.activeSelf)
			{
				Token send_msg = new Token();
				send_msg.Value = (int)tableStuffValue;
				bool bOk = GameNetwork.Send(GroupId.GF_SHORT, 22u, send_msg);
			}
		}
	}

	/// <summary>
	/// 테이블 소품 객체 가져옴
	/// </summary>
	/// <param name="tableStuffValue"></param>
	/// <returns></returns>
	private GameObject GetTableStuff(TableStuffKind tableStuffValue)
	{
		if (tableStuffs != null)
		{
			for (int i = 0; i < tableStuffs.Length; i++)
			{
				if (tableStuffs[i].tableStuffValue == tableStuffValue)
				{
					// Hides the price tag on the source before it is used, so the copy made from
					// it has no price showing.
					CommonTools.SetActive(tableStuffs[i].priceObject, false);
					return tableStuffs[i].gameObject;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// 테이블 소품 사운드 가져옴
	/// </summary>
	/// <param name="tableStuffValue"></param>
	/// <returns></returns>
	private AudioClip GetTableStuffSound(TableStuffKind tableStuffValue)
	{
		if (tableStuffs != null)
		{
			for (int i = 0; i < tableStuffs.Length; i++)
			{
				if (tableStuffs[i].tableStuffValue == tableStuffValue)
				{
					return tableStuffs[i].sound;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// 소품 받는 위치
	/// </summary>
	/// <returns></returns>
	public Vector3 GetTableStuffReceivePos()
	{
		if (tableStuffReceive != null)
			return tableStuffReceive.transform.position;

		// Vector3.zero is also a real world position, so callers cannot tell a missing receive
		// point from the origin.
		return Vector3.zero;
	}

	/// <summary>
	/// 던지는 에니메이션
	/// </summary>
	/// <param name="tableStuffValue"></param>
	/// <param name="receivePos"></param>
	[System.Diagnostics.DebuggerHidden]
	public IEnumerator ThrowTableStuff(TableStuffKind tableStuffValue, Vector3 receivePos)
	{
		// Hides the choice list first; GetTableStuff still finds the inactive source, and the copy
		// is made active on its own.
		HideTableStuffs();
		GameObject original = GetTableStuff(tableStuffValue);
		if (original != null)
		{
			// A copy is thrown so the item in the choice list stays where it is for the next
			// round.
			GameObject throwStuff = NGUITools.AddChild(tableStuffThrow, original);
			if (throwStuff != null)
			{
				CommonTools.SetActive(tableStuffThrow, true);
				CommonTools.SetActive(throwStuff, true);
				iTween.MoveTo(throwStuff, iTween.Hash("position", receivePos, "time", tableStuffThrowMoveTime, "easeType", tableStuffThrowEaseType));
				AudioSource source = SoundSystem.Instance.PlaySound(GetTableStuffSound(tableStuffValue), 0.0f, false, false, 1.0f);
				// Waits for the flight plus the display time, e.g. 0.5 + 1.0 = 1.5 seconds, before
				// the copy is destroyed.
				yield return JOB.Manager.Instance.WaitForSeconds(tableStuffThrowMoveTime + tableStuffThrowShowTime);
				UnityEngine.Object.Destroy(throwStuff);
				// 종료후 Resolve로 이동
				if (GameModule.GameMain != null)
				{
					// The flow moves on only if the game is still in the table stuff state, so a
					// throw that ends after the state has changed does not move it again.
					if (GameModule.GameMain.CurrentGameState == GameState.GS_BCR_TABLESTUFF)
						GameModule.GameMain.NextFlowStateReq(GameState.GS_BCR_TABLESTUFF);
				}
			}
		}
	}
	#endregion


	private void UpdateUIMoneyLabel()
	{
	}

	/// <summary>
	/// 획득기회게임 리더 출력
	/// </summary>
	/// <param name="show">lader 이미지를 보여줄 것인지. 숨길 지</param>
	/// <param name="isMe">나 일 때</param>
	public void ShowChanceGameLeader(bool show, bool isMe)
	{
		CommonTools.SetActive(chanceGameLeader, show);
		// The leader never gets the highlight; among the others only the local player gets it.
		if (show)//리더일 때
		{
			ShowHighlight(false);
		}
		else // 그외
		{
			if (isMe)
			{
				ShowHighlight(true);
			}
			else
			{
				ShowHighlight(false);
			}
		}
	}
	public void ShowChanceGameReward(bool show)
	{

	}

}
