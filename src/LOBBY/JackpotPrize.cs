/*
 * Listens for the jackpot-prize answer from lobby service 3 on the shared NCSLink. It sets no
 * request payload, and Request sends nothing.
 */
using DrareVo;
using App.Models;
using DrareVo.Common;
using CONNECTION;
using DrareVo.Network;

namespace LOBBY
{
    public class JackpotPrize : NmZalderenHandler<NCSLink, JackpotPrize>
    {
        public JackpotPrize() {}

        public override void InitZalderenHandler()
        {
            protocol = ProtocolKind.ZALDEREN;
            dstId = 3;

            ansPayload = new StatusMessage(StatusMessage.StatusCode.JackpotPrize, null);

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
