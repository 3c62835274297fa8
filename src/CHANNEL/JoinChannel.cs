/*
 * Sends a channel join request and registers handlerAnswer on NCSLink for its CHANNEL_ANS_JOIN
 * answer. Request(ssn) sets the sender id, fills a Session2 with the language, user base info,
 * platform and the given ssn, and passes it to the base Request; the parameterless override does
 * nothing.
 */
using App.Models;
using DataPool;
using DrareVo.Common;
using DrareVo.Network;

namespace CHANNEL
{
	public class JoinChannel : NmZalderenHandler<CONNECTION.NCSLink, JoinChannel>
	{
		public override void InitZalderenHandler()
		{
			base.protocol		= ProtocolKind.DPNETWORK;
			base.dstId			= 7;
			base.reqPayload		= new Alert(Alert.AlertKind.CHANNEL_REQ_JOIN, null);
			base.ansPayload		= new SlotEntry2(SlotEntry2.SlotKind.CHANNEL_ANS_JOIN, null);
			
			base.serverZalderenLink = CONNECTION.NCSLink.Instance;
			base.serverZalderenLink.RegisterAnswerHandler((ServiceId)base.dstId, base.ansPayload.Id, handlerAnswer);
		}


		public override void Request()
		{
		}

		public void Request(uint ssn)
		{
			base.srcId	= MyInfo.Instance.USN;
			Session2 obj = new Session2();
			obj.Sequence	= MembershipInfo.GameLanguageEnum;
			obj.Payload		= MyInfo.Instance.GetUserBaseInfo();
			obj.Token		= ClientInfo.Instance.Platform;

			obj.Preamble.ssn	= ssn;
			obj.Preamble.type	= 1;

			base.Request(obj);
		}
	}
}
