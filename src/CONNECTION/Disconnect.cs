/*
 * Receives disconnect notifications on the connection-manager protocol. It binds only the
 * notification kind and registers handlerAnswer for it, and it sends nothing because Request is
 * empty.
 */
using DrareVo.Network;
using DrareVo.Common;
using DrareVo.Lib.Service.Zalderen;
using App.Models;

namespace CONNECTION
{
	public class Disconnect : NmZalderenHandler <NCSLink, Disconnect>
	{
		public Disconnect() {}
		
		public override void InitZalderenHandler() {
			
			protocol = ProtocolKind.ZALDEREN_ConnectionMgr;
			
			ansPayload = new KindEntry(KindEntry.KindCode.CONNECTION_DISCONNECT_NTF);
			
			serverZalderenLink = ZalbeZa<NCSLink>.Instance;
			serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id , handlerAnswer);
			
		}
		
		public override void Request() {
		}
    }
}
