/*
 * Requests one tournament's board detail from service 10. Request(long) sends a Timer payload
 * whose Duration field holds the tournament id.
 */
using DrareVo;
using App.Models;
using DrareVo.Common;
using DataPool;
using CONNECTION;
using DrareVo.Network;

namespace TOURNAMENT
{
    public class GetBoardDetail : NmZalderenHandler<NCSLink, GetBoardDetail>
    {
        public GetBoardDetail() { }

        public override void InitZalderenHandler()
        {
            protocol = ProtocolKind.ZALDEREN;
            dstId = 10;
            reqPayload = new NotificationMessage(NotificationMessage.NotificationKind.GetBoardDetail, null);
            ansPayload = new ActionPacket(ActionPacket.ActionKind.GetBoardDetail, null);

            serverZalderenLink = ZalbeZa<NCSLink>.Instance;
            serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id, handlerAnswer);
        }

        /// <summary>
        /// Sends nothing; the detail request needs a tournament id.
        /// </summary>
        public override void Request()
        {
            // EMPTY
        }

        public void Request(long tournamentID)
        {
            srcId = ZalbeZa<MyInfo>.Instance.USN;

            Timer _payload = new Timer();
            // The id is carried in Duration unchanged: tournament 42 is sent with Duration 42.
            _payload.Duration = tournamentID;
            base.Request(_payload);
        }
    }
}
