/*
 * Asks community service 8 for notices, sending a language number and a platform string in a
 * Label3 payload. The reply goes to handlerAnswer, which is registered during InitZalderenHandler.
 */
using DrareVo.Network;
using DrareVo.Common;
using DrareVo.Lib.Service.Zalderen;
using App.Models;

namespace COMMUNITY
{
	public class Notice : NmZalderenHandler <CONNECTION.NCSLink, Notice>
	{
		public Notice() {}
		
		public override void InitZalderenHandler() {
			
			protocol = ProtocolKind.ZALDEREN_COMMUNITY;
			dstId = 8;
			
			reqPayload = new SlotPacket(SlotPacket.SlotKind.NOTICE_REQ);
			ansPayload = new Command(Command.CommandKind.NOTICE_ANS);
			
			serverZalderenLink = ZalbeZa<CONNECTION.NCSLink>.Instance;
			serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id , handlerAnswer);
			
		}
		
		public override void Request() {
		}
		
		
		public void Request(int gameLanguage, string platformType)
		{
			
			srcId = ZalbeZa<DataPool.MyInfo>.Instance.USN;
			
			
			Label3 payload = new Label3();
			// gameLanguage goes in as an int and platformType as text, with no range or null
			// check.
			payload.LabelId = gameLanguage;
			payload.Text = platformType;
			
			base.Request(payload);
		}
		
		
	}
}
