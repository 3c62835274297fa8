/*
 * Builds a ReportHeader2 payload from the sender's and receiver's names and images, a confirm USN,
 * a message type and an amount. It adds the client platform, sends the payload to community
 * service 8, and routes the answer to handlerAnswer.
 */
using DrareVo.Network;
using DrareVo.Common;
using DrareVo.Lib.Service.Zalderen;
using App.Models;

namespace COMMUNITY
{
	public class RequestSomething : NmZalderenHandler <CONNECTION.NCSLink, RequestSomething>
	{
		public RequestSomething() {}
		
		public override void InitZalderenHandler() {
			
			protocol = ProtocolKind.ZALDEREN_COMMUNITY;
			dstId = 8;
			
			reqPayload = new SlotPacket(SlotPacket.SlotKind.REQUEST_SOMETHING_REQ);
			ansPayload = new Command(Command.CommandKind.REQUEST_SOMETHING_ANS);
			
			serverZalderenLink = ZalbeZa<CONNECTION.NCSLink>.Instance;
			serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id , handlerAnswer);
			
		}
		
		public override void Request() {
		}
		
		
		/// <summary>
		/// msgMoney defaults to 0, so a caller that omits it sends a zero amount. For example,
		/// Request(1, a, b, c, d, 7, 2) puts 0 in GeneratedTicks.
		/// </summary>
		public void Request(int msn, string nickName, string imgUrl, string rcvNickName, string rcvImgUrl, int confirmUSN, int msgType, long msgMoney = 0L)
		{
			
			srcId = ZalbeZa<DataPool.MyInfo>.Instance.USN;
			
			
			ReportHeader2 payload = new ReportHeader2();
			payload.ReportId = msn;
			payload.Title = nickName;
			payload.Author = imgUrl;
			payload.Department = rcvNickName;
			payload.Footer = rcvImgUrl;
			payload.PageCount = confirmUSN;
			payload.RowCount = msgType;
			payload.GeneratedTicks = msgMoney;
			payload.Notes = ZalbeZa<DataPool.ClientInfo>.Instance.Platform;
			
			base.Request(payload);
		}
		
		
	}
}
