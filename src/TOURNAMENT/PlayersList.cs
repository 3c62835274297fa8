/*
 * Requests a tournament's player list from service 10. Request(int, long) sends a Status2 with the
 * channel id in Code and the tournament id in Timestamp.
 */
using DrareVo;
using App.Models;
using DrareVo.Common;
using DataPool;
using CONNECTION;
using DrareVo.Network;

namespace TOURNAMENT
{
    public class PlayersList : NmZalderenHandler<NCSLink, PlayersList>
    {
        public PlayersList() { }

        public override void InitZalderenHandler()
        {
            protocol = ProtocolKind.ZALDEREN;
            dstId = 10;
            reqPayload = new NotificationMessage(NotificationMessage.NotificationKind.PlayersList, null);
            ansPayload = new ActionPacket(ActionPacket.ActionKind.PlayersList, null);

            serverZalderenLink = ZalbeZa<NCSLink>.Instance;
            serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id, handlerAnswer);
        }

        /// <summary>
        /// Sends nothing; both ids are required.
        /// </summary>
        public override void Request()
        {
            // EMPTY
        }

        public void Request(int channelID, long tournamentID)
        {
            srcId = ZalbeZa<MyInfo>.Instance.USN;

            Status2 _payload = new Status2();
            _payload.Code = channelID;
			// Timestamp carries the tournament id, not a time: channel 3 with tournament 900 gives
			// Code 3 and Timestamp 900.
			_payload.Timestamp = tournamentID;
            base.Request(_payload);
        }
    }
}
