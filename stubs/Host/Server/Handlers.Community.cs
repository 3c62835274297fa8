// Stands in for the community service (service 8): the requests that SequenceCommunity.OnCreateSession sends once
// the session exists (server time, unread count, invite code, level table, message list, channel list) and the
// profile image change. Nothing on the start path waits for them; they are answered with the packet class that the
// client's AnswerTable reads, holding the result code and the values from the small state.
// To add one: Community[request kind] = (answer kind, fill).
using System;
using System.Collections.Generic;
using App.Models;

namespace Host.Server
{
    public static partial class Handlers
    {
        /// <summary>Community requests: the answer's kind and what goes into its blank packet.</summary>
        public static readonly Dictionary<SlotPacket.SlotKind, (Command.CommandKind answer, Action<Session, IBinaryPacket> fill)> Community =
            new Dictionary<SlotPacket.SlotKind, (Command.CommandKind, Action<Session, IBinaryPacket>)>
        {
            // SequenceCommunity.OnGetServerTime: yyyyMMddHHmmss as a number (ClientInfo.SetServerTime).
            [SlotPacket.SlotKind.COM_REQ_SERVER_TIME] = (Command.CommandKind.COM_ANS_SERVER_TIME,
                (s, p) => ((Timestamp)p).Ticks = long.Parse(DateTime.Now.ToString("yyyyMMddHHmmss"))),
            [SlotPacket.SlotKind.COM_REQ_UNREAD_COUNT] = (Command.CommandKind.COM_ANS_UNREAD_COUNT, (s, p) => ((Bookmark)p).Index = 0),
            [SlotPacket.SlotKind.COM_REQ_INVITE_CODE] = (Command.CommandKind.COM_ANS_INVITE_CODE, (s, p) =>
            {
                var a = (Profile3)p;
                a.Id = (int)ResultCode.CMS_ERR_AUTHFRIENDINVITE_NO_SERVICE;
                a.Name = s.Usn.ToString();
            }),
            [SlotPacket.SlotKind.COM_REQ_LEVEL_INFO_LST] = (Command.CommandKind.COM_ANS_LEVEL_INFO_LST, (s, p) => { }),
            [SlotPacket.SlotKind.COMMUNITY_P2P_MESSAGE_LIST_REQ] = (Command.CommandKind.COMMUNITY_P2P_MESSAGE_LIST_ANS,
                (s, p) => ((Bundle3)p).Revision = (int)ResultCode.CMS_OK),
            [SlotPacket.SlotKind.COM_REQ_CHANNEL_INFO_LST] = (Command.CommandKind.COM_ANS_CHANNEL_INFO_LST, (s, p) => { }),
            [SlotPacket.SlotKind.COMMUNITY_REQ_CHANGEPROFILEIMAGE] = (Command.CommandKind.COMMUNITY_ANS_CHANGEPROFILEIMAGE,
                (s, p) => ((Marker4)p).Code = (int)ResultCode.CMS_OK),
        };

        static void RegisterCommunity(GameServer g)
        {
            foreach (var entry in Community)
            {
                var (answer, fill) = entry.Value;
                g.Tcp.On(8, entry.Key, req =>
                {
                    var message = new Command(answer);
                    message.Peer = Blank(message);
                    if (message.Peer != null) fill(req.Session, message.Peer);
                    req.Reply(message);
                });
            }
        }
    }
}
