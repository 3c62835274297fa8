/*
 * Requests the collection bonus from service 10 by sending an Address2 filled with the user's
 * nickname, profile image and client platform.
 */
using DrareVo;
using App.Models;
using DrareVo.Common;
using DataPool;
using CONNECTION;
using DrareVo.Network;

namespace TOURNAMENT
{
    public class GetCollectionBonus : NmZalderenHandler<NCSLink, GetCollectionBonus>
    {
        public GetCollectionBonus() { }

        public override void InitZalderenHandler()
        {
            protocol = ProtocolKind.ZALDEREN;
            dstId = 10;
            reqPayload = new NotificationMessage(NotificationMessage.NotificationKind.GetCollectionBonus, null);
            ansPayload = new ActionPacket(ActionPacket.ActionKind.GetCollectionBonus, null);

            serverZalderenLink = ZalbeZa<NCSLink>.Instance;
            serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id, handlerAnswer);
        }

        public override void Request() 
        {
            srcId = ZalbeZa<MyInfo>.Instance.USN;

            Address2 _payload = new Address2();
			// Street holds the nickname, Town the profile image and PostalCode the client
			// platform; the field names do not describe the values.
			_payload.Street = ZalbeZa<MyInfo>.Instance.NickName;
			_payload.Town = ZalbeZa<MyInfo>.Instance.ProfileImage;
			_payload.PostalCode = ZalbeZa<ClientInfo>.Instance.Platform;
            base.Request(_payload);
        }
    }
}
