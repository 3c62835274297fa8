/*
 * Sends the channel-init request to service 1 over the shared NCSLink once InitZalderenHandler has
 * registered the matching answer handler. Request(uint) packs the given ssn into a PairRecord2
 * with Offset fixed at 1.
 */
using DrareVo;
using App.Models;
using CONNECTION;
using DrareVo.Common;
using DrareVo.Network;
using DataPool;

namespace LBM
{
    /// <summary>
    /// Channel init handler on service id 1 over ZALDEREN.
    /// </summary>
    public class InitChannel : NmZalderenHandler<NCSLink, InitChannel>
    {
        public InitChannel() {}

        public override void InitZalderenHandler()
        {
            protocol = ProtocolKind.ZALDEREN;
            dstId = 1;

            reqPayload = new StateEntry(StateEntry.StateCode.InitChannel, null);
            ansPayload = new PhaseEntry(PhaseEntry.PhaseCode.InitChannel, null);

            serverZalderenLink = ZalbeZa<NCSLink>.Instance;
            serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id, handlerAnswer);
        }

        /// <summary>
        /// Sends nothing; requests go through Request(uint).
        /// </summary>
        public override void Request()
        {
            //EMPTY
        }

        public void Request(uint ssn)
        {
            srcId = ZalbeZa<MyInfo>.Instance.USN;
            try
            {
                PairRecord2 _payload = new PairRecord2();
                // The unchecked cast wraps values above int.MaxValue: an ssn of 3000000000 is sent
                // as -1294967296.
                _payload.Amount      = (int)ssn;
                _payload.Offset      = 1u;

                base.Request(_payload);
            }
            catch
            {
                throw;
            }
        }
    }
}
