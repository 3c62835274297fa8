/*
 * Creates a room on service 4. InitZalderenHandler registers the answer handler on the shared
 * NCSLink. Request(Size3D, ImageInfo) then builds a Snapshot2 from the room id's width and height,
 * the user's base info with client details, and the caller's room options, and sends it.
 */
using DrareVo;
using App.Models;
using DrareVo.Common;
using DataPool;
using CONNECTION;
using DrareVo.Network;

namespace ROOM
{
    public class CreateRoom : NmZalderenHandler<NCSLink, CreateRoom>
    {
        public CreateRoom() { }

        public override void InitZalderenHandler()
        {
            protocol = ProtocolKind.ZALDEREN;
            dstId = 4;

            reqPayload = new FileChangeMessage(FileChangeMessage.FileAction.CreateRoom, null);

            ansPayload = new ResultMessage(ResultMessage.ResultCode.CreateRoom, null);

            serverZalderenLink = ZalbeZa<NCSLink>.Instance;
            serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id, handlerAnswer);
        }

        /// <summary>
        /// Sends nothing. Room creation needs an id and options, so it goes through the
        /// two-argument overload.
        /// </summary>
        public override void Request()
        {

        }

        public void Request(Size3D roomID, ImageInfo roomOption)
        {
            srcId = ZalbeZa<MyInfo>.Instance.USN;
            try
            {
                Snapshot2 _payload = new Snapshot2();
                // Only Width and Height are taken from roomID; its Depth is not sent.
                _payload.Dimensions.Width                = ((Size2D)roomID).Width;
                _payload.Dimensions.Height               = roomID.Height;

                ContactInfo _basePayload = ZalbeZa<MyInfo>.Instance.GetUserBaseInfo();
                _payload.Customer.Kind                   = _basePayload.Kind;
                _payload.Customer.Username               = _basePayload.Username;
                _payload.Customer.Email                  = _basePayload.Email;
                _payload.Customer.Phone                  = _basePayload.Phone;
                _payload.Customer.Address                = _basePayload.Address;
                _payload.Customer.Platform               = ZalbeZa<ClientInfo>.Instance.Platform;
                _payload.Customer.ServiceCategory        = ZalbeZa<ClientInfo>.Instance.ServiceType;
                _payload.Customer.DeviceInfo             = ZalbeZa<ClientInfo>.Instance.DeviceInfo;
                _payload.Customer.PublicIp               = ZalbeZa<ClientInfo>.Instance.publicIP;
                _payload.Customer.DeviceUniqueId         = ZalbeZa<ClientInfo>.Instance.DeviceUniqueID;
                // City is filled from MembershipUtil.GetByPassKey, not from the base info.
                _payload.Customer.City                   = MembershipUtil.GetByPassKey();
                _payload.Customer.SlotChanGroup          = ZalbeZa<MyInfo>.Instance.SlotChanGroup;

                // The caller's ImageInfo is attached as given.
                _payload.Image = roomOption;
                base.Request(_payload);
            }
            catch
            {
                // Rethrows unchanged, so failures from building the payload or sending it reach
                // the caller.
                throw;
            }
        }
    }
}
