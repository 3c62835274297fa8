/*
 * Sends a list of Measurement entries to community service 8 as an invite-code registration
 * request and registers handlerAnswer for the reply. The answer is registered in
 * InitZalderenHandler, keyed by service 8 and the answer kind's Id, so that call has to come
 * before any Request.
 */
using System.Collections.Generic;
using DrareVo.Network;
using DrareVo.Common;
using DrareVo.Lib.Service.Zalderen;
using App.Models;

namespace COMMUNITY
{
	public class NRegistFBInviteCode : NmZalderenHandler <CONNECTION.NCSLink, NRegistFBInviteCode>
	{
		public NRegistFBInviteCode() {}
		
		public override void InitZalderenHandler() {
			
			protocol = ProtocolKind.ZALDEREN_COMMUNITY;
			dstId = 8;
			
			reqPayload = new SlotPacket(SlotPacket.SlotKind.COMMUNITY_REGIST_FBINVITECODE_REQ);
			ansPayload = new Command(Command.CommandKind.COMMUNITY_REGIST_FBINVITECODE_ANS);
			
			serverZalderenLink = ZalbeZa<CONNECTION.NCSLink>.Instance;
			serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id , handlerAnswer);
			
		}
		
		public override void Request() {
		}
		
		
		public void Request(LinkedList<Measurement> inviteCodeList)
		{
			
			// The sender id is read from the current user's USN at send time and is not cached at
			// init.
			srcId = ZalbeZa<DataPool.MyInfo>.Instance.USN;
			
			
			MeasurementSeries payload = new MeasurementSeries();
			payload.Samples = inviteCodeList;
			
			base.Request(payload);
		}
		
		
	}
}
