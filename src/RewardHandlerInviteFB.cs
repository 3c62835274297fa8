using System.Collections.Generic;
using DrareVo.Common;
using DrareVo.Network;

/// <summary>
/// Finishes a Facebook friend invite after the button that started it may be gone. The invite
/// buttons (PopupFreeChipItem, RewardMissionItemInviteFB) set the jobs:
/// haveJoinLobbyJob - the login returned while the lobby was lost; the invite feed is published
/// once the lobby is joined again;
/// haveFeedPublishJob - the invite feed was sent; a successful publish refreshes the free-chip
/// info so the invite reward shows.
/// </summary>
public class RewardHandlerInviteFB : ZalbeZa<RewardHandlerInviteFB>
{
	public bool haveJoinLobbyJob;
	public bool haveFeedPublishJob;

	protected override void OnCreateInstance()
	{
		NmZalderenMonoSingleton<SequenceLobby>.Instance.Callback.AddCallback("OnJoinLobby", OnJoinLobby);
		NmZalderenMonoSingleton<SequenceContents>.Instance.Callback.AddCallback("OnFacebookFeedPublish", OnFacebookFeedPublish);
	}

	void OnJoinLobby(object ans)
	{
		if (!haveJoinLobbyJob)
		{
			return;
		}
		haveJoinLobbyJob = false;
		haveFeedPublishJob = true;
		NmZalderenMonoSingleton<SequenceContents>.Instance.InviteFBFriend();
	}

	void OnFacebookFeedPublish(object message)
	{
		if (!haveFeedPublishJob)
		{
			return;
		}
		haveFeedPublishJob = false;

		Dictionary<string, object> dic = message as Dictionary<string, object>;
		if (dic != null && dic.ContainsKey("id"))
		{
			NmZalderenMonoSingleton<SequenceContents>.Instance.GetFreeChipInfo();
		}
	}
}
