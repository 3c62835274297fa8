/*
 * Sends a favorite-flag change for a friend and registers handlerAnswer for
 * COMMUNITY_ANS_CHANGEFAVORITESFRIEND. Request packs the friend's USN and the flag into a Credit2.
 */
using App.Models;
using DataPool;
using DrareVo.Common;
using DrareVo.Network;

namespace COMMUNITY
{
	public class ChangeFavoritesFriend : NmZalderenHandler<CONNECTION.NCSLink, ChangeFavoritesFriend>
	{
		public override void InitZalderenHandler()
		{
			base.protocol		= ProtocolKind.DPNETWORK;
			base.dstId			= 8;
			base.reqPayload		= new SlotPacket(SlotPacket.SlotKind.COMMUNITY_REQ_CHANGEFAVORITESFRIEND, null);
			base.ansPayload		= new Command(Command.CommandKind.COMMUNITY_ANS_CHANGEFAVORITESFRIEND, null);
			
			base.serverZalderenLink = CONNECTION.NCSLink.Instance;
			base.serverZalderenLink.RegisterAnswerHandler((ServiceId)base.dstId, base.ansPayload.Id, handlerAnswer);
		}


		public override void Request()
		{
		}

		public void Request(int friendUSN, string favoritesYN)
		{
			base.srcId = MyInfo.Instance.USN;
			Credit2 obj = new Credit2();

			obj.CreditLimit		= friendUSN;
			obj.Currency		= favoritesYN;
			// Only the exact strings "Y" and "N" send. Any other value, such as "y" or null,
			// matches no case, and nothing is sent.
			switch(favoritesYN)
			{
				case "Y":
					base.Request(obj);
					break;
				case "N":
					base.Request(obj);
					break;
			}
		}
	}
}
