/*
 * Registers to receive the server-shutdown answer over the NCS protocol on the shared NCSLink; it
 * sends no request.
 */
using DrareVo;
using App.Models;
using DrareVo.Common;
using DrareVo.Network;

namespace CONNECTION
{
    public class ServerShutdown : NmZalderenHandler<NCSLink, ServerShutdown>
    {
        public ServerShutdown() { }

        public override void InitZalderenHandler()
        {
            protocol = ProtocolKind.NCS;
            ansPayload = new KindEntry(KindEntry.KindCode.ServerShutdown, null);

            serverZalderenLink = ZalbeZa<NCSLink>.Instance;
            // dstId is not assigned in this class, so this key uses whatever value dstId already
            // holds.
            serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id, handlerAnswer);
        }

        public override void Request()
        {
            //Empty
        }
    }
}
