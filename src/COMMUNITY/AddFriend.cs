/*
 * Sends an add-friend request to destination 8 and registers handlerAnswer for
 * COMMUNITY_ANS_ADDFRIEND. Request(friendUSN) builds a Transaction from the friend's USN and the
 * local user's nickname, profile image and poker money, then hands it to the base Request; the
 * parameterless override is empty.
 */
using App.Models;
using DataPool;
using DrareVo.Common;
using DrareVo.Network;

namespace COMMUNITY
{
	public class AddFriend : NmZalderenHandler<CONNECTION.NCSLink, AddFriend>
	{
		public override void InitZalderenHandler()
		{
			base.protocol		= ProtocolKind.DPNETWORK;
			base.dstId			= 8;
			base.reqPayload		= new SlotPacket(SlotPacket.SlotKind.COMMUNITY_REQ_ADDFRIEND,null);
			base.ansPayload		= new Command(Command.CommandKind.COMMUNITY_ANS_ADDFRIEND, null);
			
			base.serverZalderenLink = CONNECTION.NCSLink.Instance;
			base.serverZalderenLink.RegisterAnswerHandler((ServiceId)base.dstId, base.ansPayload.Id, handlerAnswer);
		}


		public override void Request()
		{
		}

		public void Request(int friendUSN)
		{
			base.srcId = MyInfo.Instance.USN;
			Transaction obj = new Transaction();

			obj.TxId	= friendUSN;
			obj.Payer	= MyInfo.Instance.NickName;
			obj.Payee	= MyInfo.Instance.ProfileImage;
			obj.Amount	= MyInfo.Instance.PokerMoney;

			base.Request(obj);
		}
	}
}
