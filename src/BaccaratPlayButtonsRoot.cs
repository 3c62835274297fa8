using System;
using UnityEngine;
using App.Models;


// 베팅 버튼 관리 역할.
public class BaccaratPlayButtonsRoot : MonoBehaviour {

	[SerializeField]	GameObject bettingButtonsRoot;	// 베팅 버튼들 루트(본인만 경기 가능일 때만 활성화).
	[SerializeField]	GameObject observeButtonsRoot;	// 대기자 버튼들 루트(본인만 경기 불가일 때만 활성화).
	
	[SerializeField]	GameObject	deal;				// Deal 버튼.
	[SerializeField]	GameObject	pass;				// Pass 버튼.
	[SerializeField]	GameObject	rebet;				// ReBet 버튼.
	[SerializeField]	GameObject	rebetDouble;		// ReBet Double 버튼.
	[SerializeField]	GameObject	reset;				// Reset 버튼.

	// Deal				: 배팅 할 수 있고 배팅금액이 있는 경우
	// Pass				: 배팅 할 수 있는 경우
	// Reset			: 초기화 할 게 있는 경우
	// Re Bet			: 저번 판 배팅금액이 있는 경우
	// Re Bet Double	: Re Bet 상황에서 저번 판 배팅금액의 2배로 배팅할 수 있는 경우
	
	[SerializeField]	GameObject buyin;					// Buy In 버튼.
	[SerializeField]	GameObject followbetting;			// Follow Betting 버튼.
	[SerializeField]	GameObject randomsit;				// Random Sit 버튼.
	[SerializeField]	GameObject advice;					// Advice 버튼.
	[SerializeField]	GameObject buychips;				// Buy Chip 버튼.
	[SerializeField]	UILabel labelBuyInMoney;			// Buy In 금액 라벨(0이면 ‘추천' 표시).
	[SerializeField]	GameBuyInPopup BuyInPopup;			// Buy In 팝업(오른쪽 위 Buy In 버튼으로 팝업 열 때 씀)
	[SerializeField]	GameObject autoOn;					// Buy In 자동 버튼 ON(Buy in 버튼 대신 on 일 때 뜸)
	[SerializeField]	GameObject autoOff;					// Buy In 자동 버튼 OFF(Buy in 버튼 대신 off 일 때 뜸)
	[SerializeField]	GameObject rebetDoubleParticle;		// Rebet double 가능 시 파티클
	[SerializeField]	GameObject doubleChance;		// Rebet double 찬스 시 더블찬스의자 렌더러를 표시
	[SerializeField]	GameObject waiting;					// 기다려주세요 창.

	
	[SerializeField]	GameObject			followBetIcon0;
	[SerializeField]	GameObject			followBetIcon1;

	// ===============================================================
	//					패널로드형 버전
	// ===============================================================
	[SerializeField]	UnityEngine.AnimationClip			aniClipButtonsIn;			// Buttons In 애니메이션 클립
	[SerializeField]	UnityEngine.AnimationClip			aniClipButtonsOut;			// Buttons Out 애니메이션 클립




	////////////////////////////////////////////////////////////////
	// 개인 변수.
	BaccaratMain			gameMain;				// 게임 메인.


#region MonoBehaviour methods

	void Start() {

		// 게임 데이타 갱신 콜백 추가.
		DrareVo.Common.ZalbeZaMono<BaccaratCallback>.Instance.Callback.AddCallback("OnJoinRoom", OnJoinRoom);			// 새 게임 시작 처리.
		DrareVo.Common.ZalbeZaMono<BaccaratCallback>.Instance.Callback.AddCallback("OnPlayerSitdown", OnPlayerSitdown);
		DrareVo.Common.ZalbeZaMono<BaccaratCallback>.Instance.Callback.AddCallback("OnPlayerSitdownOnJoin", OnPlayerSitdownOnJoin);
		DrareVo.Common.ZalbeZaMono<BaccaratCallback>.Instance.Callback.AddCallback("OnPlayerStandUp", OnPlayerStandUp);
		DrareVo.Common.ZalbeZaMono<BaccaratCallback>.Instance.Callback.AddCallback("OnPlayerStandUpOnExit", OnPlayerStandUpOnExit);

		DrareVo.Common.ZalbeZaMono<BaccaratCallback>.Instance.Callback.AddCallback("OnUpdateBuyInInfo", OnUpdateBuyInInfo);

		DrareVo.Common.ZalbeZaMono<BaccaratCallback>.Instance.Callback.AddCallback("OnEnterStart", OnEnterStart);
		DrareVo.Common.ZalbeZaMono<BaccaratCallback>.Instance.Callback.AddCallback("OnEnterBetting0", OnEnterBetting0);
		DrareVo.Common.ZalbeZaMono<BaccaratCallback>.Instance.Callback.AddCallback("OnEnterBetting1", OnEnterBetting1);
		DrareVo.Common.ZalbeZaMono<BaccaratCallback>.Instance.Callback.AddCallback("OnLeaveBetting0", OnLeaveBetting0);
		DrareVo.Common.ZalbeZaMono<BaccaratCallback>.Instance.Callback.AddCallback("OnLeaveBetting1", OnLeaveBetting1);

		DrareVo.Common.ZalbeZaMono<BaccaratCallback>.Instance.Callback.AddCallback("OnRcvBetAmountNtf", OnRcvBetAmountNtf);
		// The adjust notice also routes to the same handler, which currently does nothing.
		DrareVo.Common.ZalbeZaMono<BaccaratCallback>.Instance.Callback.AddCallback("OnRcvBetAmountAdjustNtf", OnRcvBetAmountNtf);

		DrareVo.Common.ZalbeZaMono<BaccaratCallback>.Instance.Callback.AddCallback("OnRcvStates", OnRcvStates);

		// The bet-state adjust notice shares the same handler, so adjusted states redraw the
		// buttons exactly like a fresh state packet.
		DrareVo.Common.ZalbeZaMono<BaccaratCallback>.Instance.Callback.AddCallback("OnRcvBetStatesAdjustNtf", OnRcvStates);

		// Buy In 갱신.
		OnUpdateBuyInInfo(null);

		// 게임메인과 연결.
		gameMain = GameModule.GameMain as BaccaratMain;

	} // Start ()
#endregion // MonoBehaviour methods



#region Game CallBack methods


	public void OnJoinRoom (object param) {

		// 베팅하기와 다른 플레이어 버튼 세팅.
		CommonTools.SetActive(this.bettingButtonsRoot, GameDefine.IsPlayerMe);
		CommonTools.SetActive(this.observeButtonsRoot, !GameDefine.IsPlayerMe);

		UpdatePlayButtons();

		// auto on, off 갱신.
		CommonTools.SetActive(autoOn, GameDefine.BuyInAuto);
		CommonTools.SetActive(autoOff, !GameDefine.BuyInAuto);
	}

	public void OnPlayerSitdown (object param) {

        // The cast throws if the payload is not an ExtendedProfile.
        ExtendedProfile data = (ExtendedProfile)param;

        if (data.Code == GameDefine.MyUSN) {

			// ===============================================================
			//					패널로드형 버전
			// ===============================================================
			bool isPlayerMe					= GameDefine.IsPlayerMe;
			// The clip is chosen from the seat state read after the change, so sitting slides the
			// betting panel in and the onlooker panel out, and standing reverses it.
			JOB.Manager.Instance.StartJob (CommonTools.PlayAnimationAndReturnAni(this.bettingButtonsRoot, (isPlayerMe == true ? aniClipButtonsIn.name : aniClipButtonsOut.name), false));
			Coroutine	coAniPlay			= JOB.Manager.Instance.StartJob (CommonTools.PlayAnimationAndReturnAni(this.observeButtonsRoot, (isPlayerMe == false ? aniClipButtonsIn.name : aniClipButtonsOut.name), false));



			// 게임 상태.
			GameState	gameState			= GameModule.GameMain.CurrentGameState;
			
			// 단, 배팅자 영역에 배치되게 되면 대기 처리.
			bool		isShowWaiting		= true;
			// Onlookers always keep the notice on here; only a seated player can have it turned
			// off by the playing check.
			if (GameDefine.isPlayerMe) {
				if (GameModule.GameMain.IsGamePlaying()) {
					// A seated player mid-round sees the notice only once the state is past
					// GS_PLAYRESULT, so the wait lasts until the current round's result is done.
					isShowWaiting			= gameState > GameState.GS_PLAYRESULT;
				}
			}
			// A waiting-for-play state never shows the notice, whatever the seat or game progress
			// decided above.
			if (isShowWaiting && gameState == GameState.GS_WAIT_CANPLAY)	isShowWaiting = false;		// 대기화면이면 결과처리 직전까지만 표시.
			ShowWaiting(isShowWaiting);
		}

		// Runs for every sit event, not only the player's own, because a change in seat count
		// affects random sit.
		UpdatePlayButtons();
	}

	public void OnPlayerSitdownOnJoin (object param) {

        ExtendedProfile data = (ExtendedProfile)param;

        if (data.Code == GameDefine.MyUSN) {

			// ===============================================================
			//					패널로드형 버전
			// ===============================================================
			bool isPlayerMe					= GameDefine.IsPlayerMe;
			JOB.Manager.Instance.StartJob (CommonTools.PlayAnimationAndReturnAni(this.bettingButtonsRoot, (isPlayerMe == true ? aniClipButtonsIn.name : aniClipButtonsOut.name), false));
			JOB.Manager.Instance.StartJob (CommonTools.PlayAnimationAndReturnAni(this.observeButtonsRoot, (isPlayerMe == false ? aniClipButtonsIn.name : aniClipButtonsOut.name), false));



			// 게임 상태.
			GameState	gameState			= GameModule.GameMain.CurrentGameState;
			
			// 단, 배팅자 영역에 배치되게 되면 대기 처리.
			bool		isShowWaiting		= true;
			if (GameDefine.isPlayerMe) {
				if (GameModule.GameMain.IsGamePlaying()) {
					isShowWaiting			= gameState > GameState.GS_PLAYRESULT;
				}
			}
			if (isShowWaiting && gameState == GameState.GS_WAIT_CANPLAY)	isShowWaiting = false;		// 대기화면이면 결과처리 직전까지만 표시.
			ShowWaiting(isShowWaiting);
		}

		UpdatePlayButtons();
	}

	public void OnPlayerStandUp (object param) {
		// The payload here is a boxed int compared to the player's own USN, unlike the sit events
		// which pass an ExtendedProfile.
		int			tableUSN		= (int)param;
		
		// 배팅자 알림일 때.
		if (tableUSN == GameDefine.MyUSN) {
			
			// ===============================================================
			//					패널로드형 버전
			// ===============================================================
			bool isPlayerMe					= GameDefine.IsPlayerMe;
			JOB.Manager.Instance.StartJob (CommonTools.PlayAnimationAndReturnAni(this.bettingButtonsRoot, (isPlayerMe == true ? aniClipButtonsIn.name : aniClipButtonsOut.name), false));
			Coroutine	coAniPlay			= JOB.Manager.Instance.StartJob (CommonTools.PlayAnimationAndReturnAni(this.observeButtonsRoot, (isPlayerMe == false ? aniClipButtonsIn.name : aniClipButtonsOut.name), false));
		}

		UpdatePlayButtons();
	}

	public void OnPlayerStandUpOnExit (object param) {

		int	tableUSN		= (int)param;
			
		// 배팅자 알림일 때.
		if (tableUSN == GameDefine.MyUSN) {

			// ===============================================================
			//					패널로드형 버전
			// ===============================================================
			bool isPlayerMe					= GameDefine.IsPlayerMe;
			// Same clip choice as in OnPlayerStandUp; ToString on the name yields the same string.
			JOB.Manager.Instance.StartJob (CommonTools.PlayAnimationAndReturnAni(this.bettingButtonsRoot, (isPlayerMe == true ? aniClipButtonsIn.name.ToString() : aniClipButtonsOut.name), false));
			Coroutine	coAniPlay			= JOB.Manager.Instance.StartJob (CommonTools.PlayAnimationAndReturnAni(this.observeButtonsRoot, (isPlayerMe == false ? aniClipButtonsIn.name.ToString() : aniClipButtonsOut.name), false));
		}

		UpdatePlayButtons();
	}

	public void OnEnterStart (object param){
		ShowWaiting(false);
		UpdateBuyInButton();
	}

	public void OnEnterBetting0 (object param){
		UpdateDouble();
	}

	public void OnEnterBetting1 (object param){
		UpdateDouble();
	}

	public void OnLeaveBetting0 (object param){
		UpdateDouble();
	}

	public void OnLeaveBetting1 (object param){
		UpdateDouble();
	}

	public void OnRcvBetAmountNtf (object param) {
	}
	
	public void OnRcvStates (object param) {

        // Any payload that is not a Switches packet, including null, leaves every button as it
        // was.
        if (null == (param as Switches)) {
			return;
		}

        Switches pkt		= (param as Switches);

		// Each flag enables its button only when it equals 1; any other value disables it.
		CommonTools.SetButtonEnable(this.pass,		pkt.Rank == 1);
		CommonTools.SetButtonEnable(this.reset,		pkt.Priority == 1);
		CommonTools.SetButtonEnable(this.deal,		pkt.Weight == 1);
		CommonTools.SetButtonEnable(this.rebet,		pkt.Score == 1);
		CommonTools.SetButtonEnable(this.rebetDouble, pkt.Bonus == 1);
		CommonTools.SetActive(this.rebetDoubleParticle, pkt.Bonus == 1);

		GameState gameState = GameModule.GameMain.CurrentGameState;

		// pkt.Bonus : rebet double (this.rebet, DoubleBtn) 
		// pkt.Bonus, pkt.Priority, pkt.Rank, pkt.Weight 가 모두 0 이면 표시하지 않음
		
		bool bDoubleChance = false;

		// 바카라 베팅 상태 && 본인자리 확인
		if (GameDefine.IsPlayerMe == true && gameState == GameState.GS_BETTING_1)
		{
			// doubleButton 버튼 비활성화
			if (pkt.Bonus == 0
				&& pkt.Priority == 0
				&& pkt.Rank == 0
				&& pkt.Weight == 0)
			{
				bDoubleChance = false;
			}
			else
			bDoubleChance = true;
		}
		// These three calls run after the enable calls above, so they decide visibility: rebet and
		// rebet double are never shown together, and rebet double stays hidden outside the double
		// chance even when Bonus enabled it.
		CommonTools.SetActive(this.doubleChance, bDoubleChance);
		CommonTools.SetActive(this.rebetDouble, bDoubleChance);
		CommonTools.SetActive(this.rebet, !bDoubleChance);

	}

	public void OnUpdateBuyInInfo (object param) {

		if (this.labelBuyInMoney != null) {
			this.labelBuyInMoney.text = CommonTools.MoneyFormat(GameDefine.BuyInMoney, GameDefine.GameMoneyCurrency, MoneyType.Normal, true, false);
		}

		UpdateBuyInButton();
	}


	private void SetDoubleEnable () {
		this.SetDoubleEnable(true);
	}

	private void SetDoubleDisable () {
		this.SetDoubleEnable(false);
	}

	private void SetDoubleEnable (bool value) {
		CommonTools.SetButtonEnable(this.rebetDouble, value);
		CommonTools.SetActive(this.rebetDoubleParticle, value);
	}

	private void SetObserveButtonsEnable (bool value) {
		CommonTools.SetButtonEnable(this.advice, value);
		CommonTools.SetButtonEnable(this.buyin, value);
		CommonTools.SetButtonEnable(this.randomsit, value);
	}


	/// <summary>
	/// Left empty on purpose; rebet double state comes only from OnRcvStates, so betting enter and
	/// leave events change nothing here.
	/// </summary>
	private void UpdateDouble () {
		// OnRcvStates에서 처리할 것이므로 처리하지 말 것.
	}

	private void UpdateRandomSit () {

		int maxPlayer				= GameModule.GameMain.ConstMaxPlayer;
		int playingCount			= GameModule.GameMain.GetPlayerCount();

		// Random sit shows only for an onlooker whose money is positive and at least the table
		// minimum, and never while follow betting.
		bool				isActive = !GameDefine.IsPlayerMe
			&& (GameDefine.MyTotalMoney >= DrareVo.Common.ZalbeZa<GameDataMan>.Instance.Rule_TableMin()) && (GameDefine.MyTotalMoney > 0);
		if (GameModule.GameMain.followBet != null) {
			isActive &= !GameModule.GameMain.followBet.IsFollowing();
		}

		// Visible but disabled when the table is full, e.g. 6 of 6 seats taken.
		bool				isEnable    = GameDefine.IsPlayerMe ? false : (playingCount < maxPlayer);

		CommonTools.SetActive(this.randomsit,						isActive);
		CommonTools.SetButtonEnable(this.randomsit,						isEnable);
	}

	private void UpdateBuyChipsButton () {

		// 내돈 스몰 비딜일 때만 표시할 것.
		
		bool			isActive    = GameDefine.IsPlayerMe ? false : (GameDefine.MyTotalMoney < DrareVo.Common.ZalbeZa<GameDataMan>.Instance.Rule_TableMin());		// 내돈 스몰 비딜일 때 표시.
		if (GameModule.GameMain.followBet != null) {
			isActive &= !GameModule.GameMain.followBet.IsFollowing();
		}
		

		CommonTools.SetActive(this.buychips,						isActive);
		CommonTools.SetButtonEnable(this.buychips,					isActive);

		// Every refresh begins or ends the tracking group, so the group stays open only while the
		// button is shown.
		TrackBuyChipsButton(isActive);
	}

	private void UpdateBuyInButton () {
		
		// Same eligibility as random sit, but this only enables or disables the button; it is
		// never hidden.
		bool					isActive = !GameDefine.IsPlayerMe
			&& (GameDefine.MyTotalMoney >= DrareVo.Common.ZalbeZa<GameDataMan>.Instance.Rule_TableMin()) && (GameDefine.MyTotalMoney > 0);
		if (GameModule.GameMain.followBet != null) {
			isActive &= !GameModule.GameMain.followBet.IsFollowing();
		}

		CommonTools.SetButtonEnable(this.buyin,					isActive);

		// Exactly one of the auto on and auto off buttons is shown, matching GameDefine.BuyInAuto.
		CommonTools.SetActive(autoOn, GameDefine.BuyInAuto);
		CommonTools.SetActive(autoOff, !GameDefine.BuyInAuto);
	}

	private void UpdateAdviceButton () {
		
		bool			isActive = true;
		
		if (GameModule.GameMain.followBet != null) {
			// Advice stays visible without a follow-bet object, and with one it shows only while
			// following, the reverse of the other onlooker buttons.
			isActive &= GameModule.GameMain.followBet.IsFollowing();
		}
		
		CommonTools.SetActive(this.advice,							isActive);
	}

	// Buy Chips 버튼 구매 유입 트래킹.
	// activeBuyChips : 버튼 키면 true 끄면 false
	private void TrackBuyChipsButton(bool activeBuyChips)
	{
		if(activeBuyChips) {
			// 보이게 한 경우 이벤트 이름 저장해둠(테이블에 앉으면 이벤트 완성)
			DrareVo.Common.ZalbeZaMono<UserTracking>.Instance.BeginGroupEvent("바카라 버튼");
		} else {
			// 버튼 닫은 경우는 버튼 유입 이벤트 초기화
			DrareVo.Common.ZalbeZaMono<UserTracking>.Instance.EndGroupEvent("바카라 버튼", false);
		}
	}

#endregion // Game CallBack methods


#region Private methods

	void ShowWaiting (bool show) {
		CommonTools.SetActive(this.waiting, show);
	}


#endregion // Private methods




	///////////// 이벤트 처리 //////////////
#region Button Event methods

	// Deal 버튼.
	public void OnClickDeal () {
		if (this.gameMain == null) {
			return;
		}

		this.gameMain.OnClickDeal();
	}
	
	// Pass 버튼.
	public void OnClickPass () {
		if (this.gameMain == null) {
			return;
		}
		
		this.gameMain.OnClickPass();

		DrareVo.Common.ZalbeZaMono<UserTracking>.Instance.OneGroupEvent("바카라 버튼", "패스 버튼");
	}
	
	// Rebet 버튼.
	public void OnClickRebet () {
		if (this.gameMain == null) {
			return;
		}
		
		this.gameMain.OnClickRebet();
	}
	
	// Rebet double 버튼.
	public void OnClickRebetDouble () {
		if (this.gameMain == null) {
			return;
		}

		this.gameMain.OnClickRebetDouble();

		DrareVo.Common.ZalbeZaMono<UserTracking>.Instance.OneGroupEvent("바카라 버튼", "더블 배팅 버튼");
	}

	// Reset 버튼.
	public void OnClickReset () {
		if (this.gameMain == null) {
			return;
		}
		
		this.gameMain.OnClickReset();
	}

	// Buy In 버튼.
	public void OnClickBuyIn () {
		if (this.gameMain == null) {
			return;
		}
		this.gameMain.OnClickBuyIn();

		// This logs under the same name as the buy chips button, so the two clicks cannot be told
		// apart in the tracking data.
		DrareVo.Common.ZalbeZaMono<UserTracking>.Instance.OneGroupEvent("바카라 버튼", "Buy Chips 버튼");
	}

	// FollowBet 버튼.
	public void OnClickFollowBet () {
	}

	// Advice 버튼.
	public void OnClickAdvice () {
		if (this.gameMain == null) {
			return;
		}
		this.gameMain.OnClickAdvice();
		DrareVo.Common.ZalbeZaMono<UserTracking>.Instance.OneGroupEvent("바카라 버튼", "조언 버튼");
	}

	// RandomSit 버튼.
	public void OnClickRandomSit () {
		if(this.gameMain == null) {
			return;
		}

		this.gameMain.OnClickRandomSit();

		DrareVo.Common.ZalbeZaMono<UserTracking>.Instance.OneGroupEvent("바카라 버튼", "랜덤 자리 앉기 버튼");
	}

	// BuyChips 버튼.
	public void OnClickBuyChips () {
		// 칩 리필 버튼을 누르린 경우는 게임을 접어야한다.
		// 결과 데이터 다시 받아서 표시해야한다.
		DrareVo.Network.NmZalderenMonoSingleton<GameModule>.Instance.OnClickBuyChips();

		DrareVo.Common.ZalbeZaMono<UserTracking>.Instance.OneGroupEvent("바카라 버튼", "Buy Chips 버튼");
	}
	

	public void SetFollowBetIcon(bool isOpen)
	{
	}

#endregion // Button Event methods

	
	// 등록된 버튼들 활성화 여부 판단하여 활성/비활성 처리.
	public void UpdatePlayButtons () {
		// Order does not matter here; each update reads shared state and touches its own buttons.
		UpdateRandomSit();
		UpdateBuyChipsButton();
		UpdateBuyInButton();
		UpdateAdviceButton();
		
		UpdateDouble();
	}
}
