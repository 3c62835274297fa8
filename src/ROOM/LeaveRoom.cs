/*
 * Leaves the current room on service 4 by sending an empty Idle payload tagged with the user's
 * USN. InitZalderenHandler must first register the answer handler on the shared NCSLink.
 */
using DrareVo;
using App.Models;
using DrareVo.Common;
using DataPool;
using CONNECTION;
using DrareVo.Network;

namespace ROOM
{
    public class LeaveRoom : NmZalderenHandler<NCSLink, LeaveRoom>
    {
        public LeaveRoom() { }

        public override void InitZalderenHandler()
        {
            protocol = ProtocolKind.ZALDEREN;
            dstId = 4;

            reqPayload = new FileChangeMessage(FileChangeMessage.FileAction.LeaveRoom, null);

            ansPayload = new ResultMessage(ResultMessage.ResultCode.LeaveRoom, null);

            serverZalderenLink = ZalbeZa<NCSLink>.Instance;
            serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id, handlerAnswer);
        }

        public override void Request()
        {
            // Here the parameterless Request does the sending, as leaving takes no arguments from
            // the caller.
            srcId = ZalbeZa<MyInfo>.Instance.USN;
            try
            {
                Idle _payload = new Idle();

                base.Request(_payload);
            }
            catch
            {
                throw;
            }
        }
    }
}
