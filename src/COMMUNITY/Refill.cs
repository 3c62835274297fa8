/*
 * Sends a refill request to community service 8 and routes the answer to handlerAnswer. The
 * Shipment payload holds three ints from the caller (msn, platformType, refillType) plus the
 * client platform from ClientInfo.
 */
using DrareVo.Network;
using DrareVo.Common;
using DrareVo.Lib.Service.Zalderen;
using App.Models;

namespace COMMUNITY
{
	public class Refill : NmZalderenHandler <CONNECTION.NCSLink, Refill>
	{
		public Refill() {}
		
		public override void InitZalderenHandler() {
			
			protocol = ProtocolKind.ZALDEREN_COMMUNITY;
			dstId = 8;
			
			reqPayload = new SlotPacket(SlotPacket.SlotKind.REFILL_REQ);
			ansPayload = new Command(Command.CommandKind.REFILL_ANS);
			
			serverZalderenLink = ZalbeZa<CONNECTION.NCSLink>.Instance;
			serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id , handlerAnswer);
			
		}
		
		public override void Request() {
		}
		
		
		public void Request(int msn, int platformType, int refillType)
		{
			
			srcId = ZalbeZa<DataPool.MyInfo>.Instance.USN;
			
			
			Shipment payload = new Shipment();
			payload.Parcels = msn;
			payload.Pallets = platformType;
			payload.Boxes = refillType;
			// The caller's platformType and ClientInfo's Platform are both sent, in separate
			// fields.
			payload.TrackingCode = ZalbeZa<DataPool.ClientInfo>.Instance.Platform;
			
			base.Request(payload);
		}
		
		
	}
}
