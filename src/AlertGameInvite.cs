/*
 * Shows a timed game-invite popup. Initialize fills the message and avatar, stores the room,
 * inviter and seat values, activates the object and restarts a coroutine that hides it after
 * showTime seconds. Accept either hands the join to the running game's exit flow or joins
 * directly, then closes; Reject only closes.
 */
using UnityEngine;
using System.Collections;
using App.Models;

public class AlertGameInvite : MonoBehaviour
{
	[SerializeField]
	protected UILabel msg = null;
	
	[SerializeField]
	protected UILabelEllipsis nicknameLabelEllipsis = null;
	
	[SerializeField]
	protected UserAvatar avatar = null;

	[SerializeField]
	protected AudioClip inviteSound = null;
	
	[SerializeField] float showTime = 10.0f;

	protected Size3D roomID = null;
	protected int inviterUSN = 0;
	protected SeatType inviteeSeatType;
	
	void Start()
	{
		CommonTools.SetActive(nicknameLabelEllipsis, false);
	}
	
	public virtual void Initialize(ContactInfo ubi, long money, Size3D roomID, SeatType inviteeSeatType)
	{
		msg.text = string.Format(SettingSystem.Instance.Localize("Lobby.InviteGame.Msg"), GetNickNameEllipsis(ubi.Email), CommonTools.GameName(roomID.Width), CommonTools.MoneyFormat(money));
		avatar.SetAvatar( ubi.Address );
		
		this.roomID = roomID;
		this.inviterUSN = ubi.Kind;
		this.inviteeSeatType = inviteeSeatType;
		
		gameObject.SetActive(true);
		
		// Stopping before starting restarts the countdown, so a second invite while the popup is
		// shown gets a full showTime instead of the time left on the first timer.
		StopCoroutine("OnCloseTimer");
		StartCoroutine("OnCloseTimer");
		
		AudioSource source = SoundSystem.Instance.PlaySound( inviteSound, 0f, false, false, 1f );
	}
	
	protected string GetNickNameEllipsis(string nickName)
	{
		if (nicknameLabelEllipsis != null)
		{
			nicknameLabelEllipsis.text = nickName;
			// Returns whatever the label holds after the assignment, not the input string.
			return nicknameLabelEllipsis.text;
		}

		return nickName;
	}
	
	protected IEnumerator OnCloseTimer()
	{
		yield return new WaitForSeconds(showTime);
		Close();
	}

	void Close()
	{
		StopCoroutine("OnCloseTimer");
		gameObject.SetActive(false);
	}

	public void OnClickAccept()
	{
		// While in a game with a live GameMain, the join is passed to the exit flow as a reserved
		// action instead of joining straight away.
		if(Sequence.Instance.State == Sequence.ClientState.GameIn && GameModule.GameMain != null)
		{
			GameModule.GameMain.OnClickExitGame(MSG_DEF.RESERVE_JOIN_INVITEDROOM, roomID, inviterUSN, inviteeSeatType);
		}
		else
		{
			SequenceGame.Instance.JoinInvitedRoom(roomID, inviterUSN, inviteeSeatType);
		}

		Close();
	}

	public virtual void OnClickReject()
	{
		Close();
	}
}
