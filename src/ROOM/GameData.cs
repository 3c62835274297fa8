/*
 * Sends game data to room service 4 on the shared NCSLink, once InitZalderenHandler has registered
 * the answer handler. Request(MemoryStream) passes the stream to a BinaryChunk's Serialize and
 * sends that chunk.
 */
using System.IO;

using DrareVo;
using App.Models;
using DrareVo.Common;
using DataPool;
using CONNECTION;
using DrareVo.Network;

namespace ROOM
{
    public class GameData : NmZalderenHandler<NCSLink, GameData>
    {
        public GameData() {}

        public override void InitZalderenHandler()
        {
            protocol = ProtocolKind.ZALDEREN;
            dstId = 4;

            reqPayload = new FileChangeMessage(FileChangeMessage.FileAction.GameData, null);

            ansPayload = new ResultMessage(ResultMessage.ResultCode.GameData, null);

            serverZalderenLink = ZalbeZa<NCSLink>.Instance;
            serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id, handlerAnswer);
        }

        public override void Request()
        {
            //EMPTY
        }

        public void Request(MemoryStream stream)
        {
            // A null stream returns at once, before srcId is touched, so nothing is sent and no
            // exception is raised.
            if(stream == null)
            {
                return;
            }

            srcId = ZalbeZa<MyInfo>.Instance.USN;
            try
            {
                BinaryChunk savePayload = new BinaryChunk();
                savePayload.Serialize(stream);

                base.Request(savePayload);
            }
            catch
            {
                // Rethrows errors from Serialize or from the send unchanged.
                throw;
            }
        }
    }
}
