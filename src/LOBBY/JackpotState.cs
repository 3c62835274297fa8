/*
 * Listens for the jackpot-state answer from lobby service 3 on the shared NCSLink. It sets no
 * request payload, and Request sends nothing.
 */
using DrareVo;
using App.Models;
using DrareVo.Common;
using CONNECTION;
using DrareVo.Network;
using UnityEngine;

namespace LOBBY
{
    public class JackpotState : NmZalderenHandler<NCSLink, JackpotState>
    {
        public JackpotState() {}

        public override void InitZalderenHandler()
        {
            protocol = ProtocolKind.ZALDEREN;
            dstId = 3;

            ansPayload = new StatusMessage(StatusMessage.StatusCode.JackpotState, null);

            serverZalderenLink = ZalbeZa<NCSLink>.Instance;
            // Registered under service 3 and the answer payload's Id, so dstId and ansPayload must
            // be set before this line.
            serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id, handlerAnswer);
        }

        public override void Request()
        {
            //EMPTY
        }
    }
}
