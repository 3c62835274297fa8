/*
 * Listens for the add-message-count answer from lobby service 3 on the shared NCSLink. It sets no
 * request payload, and Request sends nothing.
 */
using DrareVo;
using App.Models;
using DrareVo.Common;
using CONNECTION;
using DrareVo.Network;

namespace LOBBY
{
    public class AddMsgCount : NmZalderenHandler<NCSLink, AddMsgCount>
    {
        public AddMsgCount() {}

        public override void InitZalderenHandler()
        {
            protocol = ProtocolKind.ZALDEREN;
            dstId = 3;

            ansPayload = new StatusMessage(StatusMessage.StatusCode.AddMsgCount, null);

            serverZalderenLink = ZalbeZa<NCSLink>.Instance;
            // The key is service 3 plus the StatusMessage answer's Id; both are assigned just
            // above, so this call must stay last.
            serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id, handlerAnswer);
        }

        public override void Request()
        {
            //EMPTY
        }
    }
}
