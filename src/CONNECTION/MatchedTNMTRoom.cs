/*
 * Sends the matched-tournament-room request to service 1 over the shared NCSLink and registers to
 * receive its answer. InitZalderenHandler must run first. Request(Size3D) then builds an
 * IndexedRecord from the room id, the player's base info and client details, and hands it to the
 * inherited Request.
 */
using DrareVo;
using App.Models;
using DrareVo.Common;
using DrareVo.Network;

namespace CONNECTION
{
    /// <summary>
    /// Handler for the matched tournament room message on the connection server, service id 1,
    /// using the NCS protocol rather than ZALDEREN.
    /// </summary>
    public class MatchedTNMTRoom : NmZalderenHandler<NCSLink, MatchedTNMTRoom>
    {
        public MatchedTNMTRoom() { }

        /// <summary>
        /// The answer handler is keyed by dstId and ansPayload.Id, so both must be assigned before
        /// RegisterAnswerHandler runs.
        /// </summary>
        public override void InitZalderenHandler()
        {
            protocol = ProtocolKind.NCS;
            dstId = 1;

            reqPayload = new ModeEntry(ModeEntry.ModeKind.MatchedTNMTRoom, null);

            ansPayload = new KindEntry(KindEntry.KindCode.MatchedTNMTRoom, null);

            serverZalderenLink = ZalbeZa<NCSLink>.Instance;
            serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id, handlerAnswer);
        }

        /// <summary>
        /// Sends nothing. The payload needs a room id, so sending goes through Request(Size3D).
        /// </summary>
        public override void Request()
        {
        }

        public void Request(Size3D roomID)
        {
            // srcId is refreshed from the current user's USN on every call, before the payload is
            // built.
            srcId = ZalbeZa<DataPool.MyInfo>.Instance.USN;

            try
            {
                IndexedRecord _payload = new IndexedRecord();
                // The room id's Depth becomes Sequence and, below, also FrameCount: a Depth of 7
                // puts 7 in both fields.
                _payload.Sequence = (int)roomID.Depth;
                _payload.Code = CommonTools.RoomPrefixToString(roomID);

                ContactInfo _basePayload = ZalbeZa<DataPool.MyInfo>.Instance.GetUserBaseInfo();
                _payload.Style.Kind                = _basePayload.Kind;
                _payload.Style.Username            = _basePayload.Username;
                _payload.Style.Email               = _basePayload.Email;
                _payload.Style.Phone               = _basePayload.Phone;
                _payload.Style.Address             = _basePayload.Address;
                _payload.Style.Platform            = ZalbeZa<DataPool.ClientInfo>.Instance.Platform;
                _payload.Style.ServiceCategory     = ZalbeZa<DataPool.ClientInfo>.Instance.ServiceType;
                _payload.Style.DeviceInfo          = ZalbeZa<DataPool.ClientInfo>.Instance.DeviceInfo;
                _payload.Style.PublicIp            = ZalbeZa<DataPool.ClientInfo>.Instance.publicIP;
                _payload.Style.DeviceUniqueId      = ZalbeZa<DataPool.ClientInfo>.Instance.DeviceUniqueID;
                // City is filled from MembershipUtil.GetByPassKey, not from the base info.
                _payload.Style.City                = MembershipUtil.GetByPassKey();
                _payload.Style.SlotChanGroup       = ZalbeZa<DataPool.MyInfo>.Instance.SlotChanGroup;

                _payload.Extra = new ImageInfo();
                _payload.Extra.FrameCount          = (uint)_payload.Sequence;

                base.Request(_payload);
            }
            catch
            {
                // Rethrows the original exception unchanged, so a failure while building or
                // sending reaches the caller.
                throw;
            }
        }
    }
}
