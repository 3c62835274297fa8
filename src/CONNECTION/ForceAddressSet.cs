using DrareVo.Network;
using DrareVo.Common;
using DrareVo.Lib.Service.Zalderen;
using App.Models;

namespace CONNECTION
{
	/// <summary>
	/// Sets up the force-address-set request and answer kinds on the connection-manager protocol.
	/// It registers handlerAnswer, keyed by dstId and the answer Id, so replies of that kind reach
	/// this handler.
	/// </summary>
	public class ForceAddressSet : NmZalderenHandler <NCSLink, ForceAddressSet>
	{
		public ForceAddressSet() {}
		
		public override void InitZalderenHandler() {
			
			protocol = ProtocolKind.ZALDEREN_ConnectionMgr;
			
			reqPayload = new ModeEntry(ModeEntry.ModeKind.CONNECTION_FORCE_ADDRESS_SET_REQ);
			ansPayload = new KindEntry(KindEntry.KindCode.CONNECTION_FORCE_ADDRESS_SET_ANS);
			
			serverZalderenLink = ZalbeZa<NCSLink>.Instance;
			// ansPayload must be assigned before this call, because its Id is part of the
			// registration key.
			serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id , handlerAnswer);
			
		}
		
		public override void Request() {
		}
		
		
		public void Request(string IPString, LogicalAddressType logicalAddrType)
		{
		}

		public void Request(uint IP, LogicalAddressType logicalAddrType)
		{
		}
	}
}
