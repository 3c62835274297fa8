/*
 * Drives the follow-bet advice panel. It registers named handlers on the BaccaratCallback instance
 * and enables the five zone buttons according to the game state. When a button is clicked while
 * following another player, it sends an advice request, and it routes incoming advice
 * notifications to the advice player at the target's seat. Show and Hide animate the panel in
 * coroutines, and coroutineActive is set while either one runs.
 */
using System.Collections;
using System.Collections.Generic;
using App.Models;
using JOB;
using DrareVo.Common;
using UnityEngine;

public class BaccaratAdviceRoot : MonoBehaviour
{
	[SerializeField]
	private GameObject followAdviceUI;
	
	[SerializeField]
	private AnimationClip showAnimation;
	
	[SerializeField]
	private AnimationClip hideAnimation;
	
	[SerializeField]
	private BaccaratAdvicePlayer[] advicePlayer;
	
	[SerializeField]
	private UIButton buttonPlayer;
	
	[SerializeField]
	private UIButton buttonPlayerPair;
	
	[SerializeField]
	private UIButton buttonTie;
	
	[SerializeField]
	private UIButton buttonBanker;
	
	[SerializeField]
	private UIButton buttonBankerPair;
	
	[SerializeField]
	private BoxCollider blockCollider;
	
	private Coroutine showCoroutine = null;
	private Coroutine hideCoroutine = null;
	private bool coroutineActive = false;

	/// <summary>
	/// Each handler is keyed by a string name, so these names must match the ones the callback is
	/// raised with.
	/// </summary>
	private void Start()
	{
		ZalbeZaMono<BaccaratCallback>.Instance.Callback.AddCallback("OnRcvAdviceNtf", new System.Action<object>(OnRcvAdviceNtf));
		ZalbeZaMono<BaccaratCallback>.Instance.Callback.AddCallback("OnEnterBetting0", new System.Action<object>(OnEnterBetting0));
		ZalbeZaMono<BaccaratCallback>.Instance.Callback.AddCallback("OnEnterBetting1", new System.Action<object>(OnEnterBetting1));
		ZalbeZaMono<BaccaratCallback>.Instance.Callback.AddCallback("OnLeaveBetting0", new System.Action<object>(OnLeaveBetting0));
		ZalbeZaMono<BaccaratCallback>.Instance.Callback.AddCallback("OnLeaveBetting1", new System.Action<object>(OnLeaveBetting1));
		ZalbeZaMono<BaccaratCallback>.Instance.Callback.AddCallback("OnJoinRoom", new System.Action<object>(OnJoinRoom));
		ZalbeZaMono<BaccaratCallback>.Instance.Callback.AddCallback("OnFollowBetChangeStatus", new System.Action<object>(OnFollowBetChangeStatus));
	}
	
	/// <summary>
	/// On joining, reads the current state: the two betting states replay their enter handlers, and
	/// any other state disables all five buttons.
	/// </summary>
	private void OnJoinRoom(object param)
	{
		GameState gs = GameModule.GameMain.CurrentGameState;
		if(gs == GameState.GS_BETTING_0)
			OnEnterBetting0(null);
		else if(gs == GameState.GS_BETTING_1)
			OnEnterBetting1(null);
		else
			SetButtonEnable(false, false, false, false, false);			
	}
	
	private void OnEnterBetting0(object param)
	{
		SetButtonEnable(true, true, true, true, true);
	}
	
	/// <summary>
	/// Enables only the zones the followed player has bet on; for example, a target with 100 on
	/// Banker and nothing elsewhere leaves just the banker button enabled.
	/// </summary>
	private void OnEnterBetting1(object param)
	{
		int usn = GameModule.GameMain.followBet.status.nTargetUSN;
		bool player =false, playerPair = false, tie= false, banker= false, bankerPair= false;
		BACCARAT.PLAYERBETTING pb = ZalbeZaMono<BaccaratDataPool>.Instance.GetPlayerBetting(usn);
		// A USN of 0 means no betting record, and a record for another USN is ignored; both cases
		// leave every button disabled.
		if(pb.USN != 0)
		{
			if(pb.USN == usn)
			{
				player = pb.betting.Player > 0;
				playerPair = pb.betting.PlayerPair > 0;
				tie = pb.betting.Tie > 0;
				banker = pb.betting.Banker > 0;
				bankerPair = pb.betting.BankerPair > 0;
			}
		}
		SetButtonEnable(player, playerPair, tie, banker, bankerPair);
	}
	
	private void OnLeaveBetting0(object param)
	{
		SetButtonEnable(false, false, false, false, false);
	}
	
	private void OnLeaveBetting1(object param)
	{
		SetButtonEnable(false, false, false, false, false);
	}
	
	private void SetButtonEnable(bool player, bool playerpair, bool tie, bool banker, bool bankerpair)
	{
		CommonTools.SetButtonEnable(buttonPlayer, player);
		CommonTools.SetButtonEnable(buttonPlayerPair, playerpair);
		CommonTools.SetButtonEnable(buttonTie, tie);
		CommonTools.SetButtonEnable(buttonBanker, banker);
		CommonTools.SetButtonEnable(buttonBankerPair, bankerpair);
	}
	
	/// <summary>
	/// Handles an advice notification carried in Margins: Left must be 0, Top holds the destination
	/// USN and Bottom the zone, matching the fields SendAdviceReq fills.
	/// </summary>
	private void OnRcvAdviceNtf(object param)
	{
		Margins adviceNtf = param as Margins;
		if(adviceNtf == null)
			return;

		if(adviceNtf.Left != 0)
			return;

		if(this.advicePlayer == null)
			return;

		// The advice players are indexed by seat, so the array has to hold exactly ConstMaxPlayer
		// entries.
		if(this.advicePlayer.Length != GameModule.GameMain.ConstMaxPlayer)
			return;
		
		int destUSN = adviceNtf.Top;
		BonusKind zone = (BonusKind)adviceNtf.Bottom;

		int seatIndex = GameModule.GameMain.FindPlayerSeatIndex(destUSN);
		if(seatIndex == -1)
			return;
		
		if(this.advicePlayer[seatIndex] == null)
			return;
		
		Manager.Instance.StartJob(this.advicePlayer[seatIndex].AddAdvice(zone));
	}
	
	/// <summary>
	/// Only sends while following someone; the request puts 0 in Left, this player's USN in Right,
	/// the followed USN in Top and the zone in Bottom.
	/// </summary>
	private void SendAdviceReq(BonusKind zone)
	{
		if(GameModule.GameMain.followBet == null)
			return;
		
		if(GameModule.GameMain.followBet.IsFollowing() == false)
			return;
		
		Margins req = new Margins();
		req.Left = 0;
		req.Right = GameDefine.MyUSN;
		req.Top = GameModule.GameMain.followBet.status.nTargetUSN;
		req.Bottom = (int)zone;
		GameNetwork.Send(GroupId.Advice, 19u, req);
	}

	public void OnClickPlayer()
	{
		SendAdviceReq(BonusKind.Player);
	}
	
	public void OnClickPlayerPair()
	{
		SendAdviceReq(BonusKind.PlayerPair);
	}
	
	public void OnClickTie()
	{
		SendAdviceReq(BonusKind.Tie);
	}
	
	public void OnClickBanker()
	{
		SendAdviceReq(BonusKind.Banker);
	}
	
	public void OnClickBankerPair()
	{
		SendAdviceReq(BonusKind.BankerPair);
	}
	
	public void OnClickAdvice()
	{
		if(this.followAdviceUI == null)
			return;
		
		if(this.followAdviceUI.gameObject.activeSelf)
			Hide();
		else
			Show();
	}
	
	public void OnClickClose()
	{
		if(this.followAdviceUI == null)
			return;
		
		if(this.followAdviceUI.gameObject.activeSelf)
			Hide();
	}
	
	public void Hide()
	{
		if(this.followAdviceUI == null)
			return;

		if(this.followAdviceUI.gameObject.activeSelf == false)
			return;
		
		// Stopping both coroutines before starting the hide keeps a second animation from running
		// over this one.
		if(showCoroutine != null)
		{
			StopCoroutine(showCoroutine);
			showCoroutine = null;
		}
		
		if(this.hideCoroutine != null)
		{
			this.StopCoroutine(this.hideCoroutine);
			this.hideCoroutine = null;
		}
		this.hideCoroutine = this.StartCoroutine(_Hide());
	}
	
	private IEnumerator _Hide()
	{
		// Each early return below clears coroutineActive again, so the flag does not stay set
		// after a check fails.
		this.coroutineActive = true;
		
		if(this.followAdviceUI == null)
		{
			this.coroutineActive = false;
			yield break;
		}

		if(this.followAdviceUI.gameObject.activeSelf == false)
		{
			this.coroutineActive = false;
			yield break;
		}
		
		if(this.followAdviceUI.GetComponent<Animation>() == null)
		{
			this.coroutineActive = false;
			yield break;
		}
		
		if(this.hideAnimation == null)
		{
			this.coroutineActive = false;
			yield break;
		}
		
		// The panel stays active for the whole hide animation, so a Show call during it returns at
		// its active check and does nothing until the wait ends.
		CommonTools.SetActive(this.followAdviceUI, true);
		Coroutine coroutine = Manager.Instance.StartJob(CommonTools.PlayAnimationAndReturnAni(this.followAdviceUI, this.hideAnimation.name, false));
		// Waiting for the clip's length lets the animation finish before the panel is deactivated
		// and the blocking collider is turned off.
		yield return Manager.Instance.WaitForSeconds(this.hideAnimation.length);
		
		CommonTools.SetActive(this.followAdviceUI, false);
		if(this.blockCollider != null)
			this.blockCollider.enabled = false;
		
		this.coroutineActive = false;
	}
	
	public void Show()
	{
		if(this.followAdviceUI == null)
			return;
		
		if(this.followAdviceUI.gameObject.activeSelf)
			return;
		
		if(this.hideCoroutine != null)
		{
			this.StopCoroutine(this.hideCoroutine);
			this.hideCoroutine = null;
		}

		if(showCoroutine != null)
		{
			StopCoroutine(showCoroutine);
			showCoroutine = null;
		}
		
		this.showCoroutine = this.StartCoroutine(_Show());
	}
	
	private IEnumerator _Show()
	{
		this.coroutineActive = true;
		// Waits one frame and then repeats the checks, so a panel that became active during that
		// frame is left alone.
		yield return null;
		
		if(this.followAdviceUI == null)
		{
			this.coroutineActive = false;
			yield break;
		}

		if(this.followAdviceUI.gameObject.activeSelf)
		{
			this.coroutineActive = false;
			yield break;
		}
		
		if(this.followAdviceUI.GetComponent<Animation>() == null)
		{
			this.coroutineActive = false;
			yield break;
		}
		
		if(this.showAnimation == null)
		{
			this.coroutineActive = false;
			yield break;
		}
		
		if(this.blockCollider != null)
			this.blockCollider.enabled = true;
		
		CommonTools.SetActive(this.followAdviceUI, true);
		Coroutine coroutine = Manager.Instance.StartJob(CommonTools.PlayAnimationAndReturnAni(this.followAdviceUI, this.showAnimation.name, false));
			
		// The flag is cleared as soon as the animation job starts, not when the show animation
		// ends.
		this.coroutineActive = false;
	}
	
	private void OnFollowBetChangeStatus(object param)
	{
		//추천 창이 열려있는 경우
		if(this.followAdviceUI == null)
			return;
		
		if(this.followAdviceUI.gameObject.activeSelf == false)
			return;
				
		// Once the player is no longer following, the open panel is closed and all zone buttons
		// are disabled.
		if(GameModule.GameMain.followBet.IsFollowing() == false)
		{
			if(this.coroutineActive == false)    //show나 hide 코르틴중은 하지 않는다.
			{
				SetButtonEnable(false, false, false, false, false);
				Hide();
			}
		}
	}
}
