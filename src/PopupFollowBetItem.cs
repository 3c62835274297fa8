/*
 * A list row in the follow-bet popup that shows one friend's entry and lets the player join that
 * friend's room. Assigning FollowBetFriendInfo sets the item key and refreshes the labels and the
 * join button. Clicking join closes the popup. If a game is in progress, it leaves the current
 * game with a reserved join for a different room. Otherwise it joins the friend's room directly.
 */
using UnityEngine;
using App.Models;

public class PopupFollowBetItem : PopupItemBase
{
	const string LP = "[PopupFollowBetItem.";

	// プロフィール
	private Shipment2 followBetFriendInfo = null;
	public Shipment2 FollowBetFriendInfo
	{
		get
		{
			return followBetFriendInfo;
		}
		set
		{
			followBetFriendInfo = value;
			// ItemKey is set before the refresh and is later used by OnClickProfile. The value
			// must not be null, because Batch is read here.
			ItemKey = followBetFriendInfo.Batch;
			SetFollowBetFriendInfo();
		}
	}
	private void SetFollowBetFriendInfo()
	{
		this.avatar.SetAvatar(followBetFriendInfo.Receiver);
		this.nickName.text = followBetFriendInfo.Sender;
		this.money.text = CommonTools.MoneyFormat(this.followBetFriendInfo.Started, MoneyType.Normal, true, false);
		this.location.text = CommonTools.GameName(this.followBetFriendInfo.Origin.Width);

		// The join button is disabled only when a game is in progress and Origin is the room
		// already entered.
		if (DrareVo.Network.NmZalderenMonoSingleton<Sequence>.Instance.State == Sequence.ClientState.GameIn)
		{
			if (DrareVo.Common.ZalbeZa<GameDataMan>.Instance.IsCurrentRoom(followBetFriendInfo.Origin)) {
				CommonTools.SetButtonEnable(joinObj, false);
			}else{
				// 参加ボタン有効化
				CommonTools.SetButtonEnable(joinObj, true);
			}
		}else{
			// 参加ボタン有効化
			CommonTools.SetButtonEnable(joinObj, true);
		}
	}
	// プロファイル
	[SerializeField]
	private UserAvatar avatar = null;
	[SerializeField]
	private UILabelEllipsis nickName = null;
	[SerializeField]
	private UILabel money = null;
	[SerializeField]
	private UILabelEllipsis location = null;
	[SerializeField]
	private GameObject joinObj = null;

	// ---------------------------------------------
	// ゲーム参加
	// ---------------------------------------------
	public void OnClickJoin()
	{
		if (DrareVo.Network.NmZalderenMonoSingleton<Sequence>.Instance.State == Sequence.ClientState.GameIn)
		{	// ゲーム参加中
			// If the player is in that same room, the click does nothing.
			if (!DrareVo.Common.ZalbeZa<GameDataMan>.Instance.IsCurrentRoom(followBetFriendInfo.Origin))
			{	// 今参加している部屋とは異なる部屋
				if (GameModule.GameMain != null)
				{
					PopupBase<PopupFollowBet>.Instance.OnClose();
					// The exit call gets a clone of Origin, not the item's own instance. Nothing
					// happens if GameMain is null.
					Size3D roomKey = this.followBetFriendInfo.Origin.Clone() as Size3D;
					GameModule.GameMain.OnClickExitGame(MSG_DEF.RESERVE_JOIN_FRIENDROOM, roomKey, 0, default(SeatType));
				}
			}
		}
		else
		{	// ビデオ未参加
			PopupBase<PopupFollowBet>.Instance.OnClose();
			// ホームくつろぎ中にビデオへ参加
			// 友達がいる部屋に参加する。
			DrareVo.Network.NmZalderenMonoSingleton<SequenceGame>.Instance.JoinFriendRoom(followBetFriendInfo.Origin);
		}
	}
	public void OnClickProfile()
	{
		// プロフィールレイヤー表示
		PopupProfile popup = PopupTools.CreateProfilePopup(PopupTools.GetNextLayer(this.eventReceiver.transform.localPosition), ItemKey);
	}
}
