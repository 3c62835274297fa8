/*
 * Requests tournament lobby info from service 10 by sending an Options payload with Flags fixed at
 * 1, from the parameterless Request. InitZalderenHandler must first register the answer handler on
 * the shared NCSLink.
 */
using DrareVo;
using App.Models;
using DrareVo.Common;
using DataPool;
using CONNECTION;
using DrareVo.Network;

namespace TOURNAMENT
{
	public class TNMTLobbyInfo : NmZalderenHandler<NCSLink, TNMTLobbyInfo>
	{
		public TNMTLobbyInfo () { }

		public override void InitZalderenHandler ()
		{
			protocol = ProtocolKind.ZALDEREN;
			dstId = 10;
			reqPayload = new NotificationMessage (NotificationMessage.NotificationKind.TNMTLobbyInfo, null);
			ansPayload = new ActionPacket (ActionPacket.ActionKind.TNMTLobbyInfo, null);

			serverZalderenLink = ZalbeZa<NCSLink>.Instance;
			serverZalderenLink.RegisterAnswerHandler ((ServiceId)dstId, ansPayload.Id, handlerAnswer);
		}

		public override void Request ()
		{
			srcId = ZalbeZa<MyInfo>.Instance.USN;

			Options _payload = new Options();
			// Flags is always 1; no caller input changes it.
			_payload.Flags = 1;
			base.Request (_payload);
		}
	}
}
