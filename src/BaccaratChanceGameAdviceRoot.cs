/*
 * Handles advice in the chance game. Clicking player or banker sends an advice request naming the
 * local player, the chance-game leader and the chosen zone, but only during the select phase and
 * only for the local player. Incoming notifications with Left equal to 1 go to the advice display
 * at the sender's seat, which is cleared, plays a tip sound and animates the zone. Show and Hide
 * toggle the panel through named coroutines that first stop each other.
 */
using UnityEngine;
using System.Collections;
using DrareVo.Common;
using App.Models;

public class BaccaratChanceGameAdviceRoot : MonoBehaviour
{
	[SerializeField]
	private GameObject adviceUI;

	[SerializeField]
	private AnimationClip showAnimation;

	[SerializeField]
	private AnimationClip hideAnimation;
	
	[SerializeField]
	private BaccaratAdvicePlayer[] advicePlayer;

	[SerializeField]
	private AudioClip tipSound;
 
	void Start()
	{
		BaccaratCallback.Instance.Callback.AddCallback( "OnRcvAdviceNtf", this.OnRcvAdviceNtf );

		CommonTools.SetActive(adviceUI, false);
	}

	private void OnRcvAdviceNtf(object param)
	{
		Margins data = param as Margins;
		if ( data == null )
		{
			return;
		}

		// Left marks the message kind: SendAdviceReq sets it to 1, and any other value is ignored.
		if ( data.Left != 1 )
		{
			return;
		}

		if ( null == advicePlayer )
			return;

		// The seat index indexes advicePlayer directly, so the array must have one slot per seat;
		// any other length skips the notification.
		if ( advicePlayer.Length != GameModule.GameMain.ConstMaxPlayer ) 
			return;

		int usn = data.Right;
		BonusKind zone = (BonusKind)data.Bottom;

		int seatIdx = GameModule.GameMain.FindPlayerSeatIndex(usn);
		if(seatIdx == -1)
		{
			return;
		}

		if ( null == advicePlayer[seatIdx] )
			return;

		advicePlayer[seatIdx].ClearAdvice();

		SoundSystem.Instance.PlaySound( tipSound, 0, false, false, 1.0f );
		Coroutine auto = JOB.Manager.Instance.StartJob( advicePlayer[seatIdx].AddAdvice( zone ) );
	}

	public void OnClickPlayer()
	{
		SendAdviceReq(BonusKind.PLAYER);
	}

	public void OnClickBanker()
	{
		SendAdviceReq(BonusKind.BANKER );
	}

	private void SendAdviceReq(BonusKind zone)
	{
		if ( GameModule.GameMain.CurrentGameState != GameState.GS_CHANCE_GAME_SELECT_PB )
		{
			return;
		}

		if ( false == GameDefine.IsPlayerMe )
		{
			return;
		}

		Margins reqData = new Margins();
		reqData.Left = 1;
		reqData.Right		= GameDefine.MyUSN;

		reqData.Top = BaccaratDataPool.Instance.chanceGameLeaderUSN;
		reqData.Bottom	= (int)zone;
		
		bool isSend = GameNetwork.Send( GroupId.A_CSC_ADVICE_REQ, 19u, reqData );

		// User Tracking
		UserTracking.Instance.OneGroupEvent( "Baccarat 게임", "조언 버튼" );

	}

	public void Hide()
	{
		if ( this.adviceUI != null )
		{
			if ( adviceUI.gameObject.activeSelf )
			{
				// Stopping by name works because _Show and _Hide are started by their string
				// names; this keeps the two animations from running at once.
				StopCoroutine("_Show");
				StopCoroutine("_Hide");
				Coroutine hide = StartCoroutine("_Hide");
			}
		}
	}

	private IEnumerator _Hide()
	{
		if ( this.adviceUI != null )
		{
			if ( adviceUI.gameObject.activeSelf )
			{
				if ( adviceUI.GetComponent<Animation>() != null )
				{
					if ( this.hideAnimation != null )
					{
						CommonTools.SetActive(adviceUI, true);

						JOB.Manager.Instance.StartJob(CommonTools.PlayAnimationAndReturnAni(adviceUI, hideAnimation.name, false));
						// Waits for the clip's length before deactivating, so the hide animation
						// plays out before the panel disappears.
						yield return JOB.Manager.Instance.WaitForSeconds(hideAnimation.length);

						CommonTools.SetActive(adviceUI, false);
					}
				}
			}
		}
	}

	public void Show()
	{
		if ( this.adviceUI != null )
		{
			if ( !adviceUI.gameObject.activeSelf )
			{
				StopCoroutine("_Show");
				StopCoroutine("_Hide");
				Coroutine show = StartCoroutine("_Show");
			}
		}
	}

	private IEnumerator _Show()
	{
		if ( this.adviceUI != null )
		{
			if ( !adviceUI.gameObject.activeSelf )
			{
				if ( adviceUI.GetComponent<Animation>() != null )
				{
					if ( this.showAnimation != null )
					{
						CommonTools.SetActive(adviceUI, true);

						Coroutine animationRoutine = JOB.Manager.Instance.StartJob(CommonTools.PlayAnimationAndReturnAni(adviceUI, showAnimation.name, false));
					}
				}
			}
		}

		yield return null;
	}

	public void OnClickClose()	// 뒤로 가기
	{
		if ( this.adviceUI == null )
			return;

		if ( this.adviceUI.gameObject.activeSelf )
		{
			Hide();
		}
	}
}
