/*
 * Joins a room on service 4 over the shared NCSLink. Request(Size3D, VersionTag) sends a Bundle5
 * with the full room id, the user's base info plus client details, and a VersionTag of join
 * details. The three-argument overload builds that tag from an inviter and a seat type, then
 * delegates. InitZalderenHandler must have registered the answer handler first.
 */
using DrareVo;
using App.Models;
using DrareVo.Common;
using DataPool;
using CONNECTION;
using DrareVo.Network;

namespace ROOM
{
    public class JoinRoom : NmZalderenHandler<NCSLink, JoinRoom>
    {
        public JoinRoom() { }

        public override void InitZalderenHandler()
        {
            protocol = ProtocolKind.ZALDEREN;
            dstId = 4;

            reqPayload = new FileChangeMessage(FileChangeMessage.FileAction.JoinRoom, null);

            ansPayload = new ResultMessage(ResultMessage.ResultCode.JoinRoom, null);

            serverZalderenLink = ZalbeZa<NCSLink>.Instance;
            serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id, handlerAnswer);
        }

        public override void Request()
        {
            //EMPTY
        }

        /// <summary>
        /// joinRoomInfo is optional; a null value is replaced below with a default tag.
        /// </summary>
        public void Request(Size3D roomID, VersionTag joinRoomInfo = null)
        {
            srcId = ZalbeZa<MyInfo>.Instance.USN;
            try
            {
                Bundle5 _payload = new Bundle5();
                // Unlike CreateRoom, the whole Size3D is sent, depth included.
                _payload.Volume                          = roomID;

                ContactInfo _basePayload = ZalbeZa<MyInfo>.Instance.GetUserBaseInfo();
                _payload.Client.Kind                     = _basePayload.Kind;
                _payload.Client.Username                 = _basePayload.Username;
                _payload.Client.Email                    = _basePayload.Email;
                _payload.Client.Phone                    = _basePayload.Phone;
                _payload.Client.Address                  = _basePayload.Address;
                _payload.Client.Platform                 = ZalbeZa<ClientInfo>.Instance.Platform;
                _payload.Client.ServiceCategory          = ZalbeZa<ClientInfo>.Instance.ServiceType;
                _payload.Client.DeviceInfo               = ZalbeZa<ClientInfo>.Instance.DeviceInfo;
                _payload.Client.PublicIp                 = ZalbeZa<ClientInfo>.Instance.publicIP;
                _payload.Client.DeviceUniqueId           = ZalbeZa<ClientInfo>.Instance.DeviceUniqueID;
                _payload.Client.City                     = MembershipUtil.GetByPassKey();
                _payload.Client.SlotChanGroup            = ZalbeZa<MyInfo>.Instance.SlotChanGroup;
                if (joinRoomInfo == null)
                {
                    // Default join info is an empty Label with Major 0 and Minor 0, the same shape
                    // the invite overload fills with real values.
                    joinRoomInfo = new VersionTag();
                    joinRoomInfo.Label = string.Empty;
                    joinRoomInfo.Major = 0;
                    joinRoomInfo.Minor = 0;
                }
                _payload.Version = joinRoomInfo;

                base.Request(_payload);
            }
            catch
            {
                throw;
            }
        }

        public void Request(Size3D roomID, int inviterUSN, int inviteeSeatType)
        {
            VersionTag joinRoomInfo = new VersionTag();
            joinRoomInfo.Label = string.Empty;
            // Inviter USN goes into Major and seat type into Minor: inviter 5021 with seat type 2
            // yields Major 5021, Minor 2.
            joinRoomInfo.Major = inviterUSN;
            joinRoomInfo.Minor = inviteeSeatType;

            // Delegates to the two-argument overload, so invite joins share its payload building
            // and error handling.
            Request(roomID, joinRoomInfo);
        }
    }
}
