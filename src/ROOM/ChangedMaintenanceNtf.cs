/*
 * Listens for the maintenance-change notice from room service 4 on the shared NCSLink. It has no
 * request payload, and both Request overloads are empty.
 */
using System.IO;

using DrareVo;
using App.Models;
using DrareVo.Common;
using DataPool;
using DrareVo.Network;
using CONNECTION;

namespace ROOM
{
    public class ChangedMaintenanceNtf : NmZalderenHandler<NCSLink, ChangedMaintenanceNtf>
    {
        public ChangedMaintenanceNtf() { }

        public override void InitZalderenHandler()
        {
            protocol = ProtocolKind.ZALDEREN;
            dstId = 4;

            ansPayload = new ResultMessage(ResultMessage.ResultCode.ChangedMaintenanceNtf, null);

            serverZalderenLink = ZalbeZa<NCSLink>.Instance;
            serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id, handlerAnswer);
        }

        public override void Request()
        {
            //EMPTY
        }

        /// <summary>
        /// Ignores the stream; nothing is sent.
        /// </summary>
        public void Request(MemoryStream stream)
        {
            //EMPTY
        }
    }
}
