/*
 * Listens for the add-player notice from tournament service 10 on the shared NCSLink. No request
 * payload is set, and Request sends nothing.
 */
using DrareVo;
using App.Models;
using DrareVo.Common;
using CONNECTION;
using DrareVo.Network;

namespace TOURNAMENT
{
    public class AddPlayerNtf : NmZalderenHandler<NCSLink, AddPlayerNtf>
    {
        public AddPlayerNtf() { }

        public override void InitZalderenHandler()
        {
            protocol = ProtocolKind.ZALDEREN;
            dstId = 10;

            ansPayload = new ActionPacket(ActionPacket.ActionKind.AddPlayerNtf, null);

            serverZalderenLink = ZalbeZa<NCSLink>.Instance;
            // Registered under service 10 and the ActionPacket answer's Id.
            serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id, handlerAnswer);
        }

        public override void Request() 
        {
            // EMPTY
        }
    }
}
