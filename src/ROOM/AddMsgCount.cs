/*
 * Listens for the room's add-message-count answer from service 4 on the shared NCSLink; it has no
 * request payload and sends nothing. It is separate from the lobby class of the same name by
 * namespace, service id and answer payload type.
 */
using DrareVo;
using App.Models;
using DrareVo.Common;
using CONNECTION;
using DrareVo.Network;

namespace ROOM
{
    public class AddMsgCount : NmZalderenHandler<NCSLink, AddMsgCount>
    {
        public AddMsgCount() { }

        public override void InitZalderenHandler()
        {
            protocol = ProtocolKind.ZALDEREN;
            dstId = 4;

            ansPayload = new ResultMessage(ResultMessage.ResultCode.AddMsgCount, null);

            serverZalderenLink = ZalbeZa<NCSLink>.Instance;
            serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id, handlerAnswer);
        }

        public override void Request()
        {
            //EMPTY
        }
    }
}
