/*
 * Maps each answer, keyed by its message class and numeric code, to the packet class that carries
 * its body, so the reader can build the right peer for an incoming message. The static constructor
 * fills the table once, on first use of the class, and Find only reads it afterwards. A code means
 * something only together with its message class: the same number under two classes gives two
 * separate entries. Every peer class registered here has a parameterless constructor, so the
 * reader can create an empty one and fill it from the stream.
 */
using System;
using System.Collections.Generic;

namespace App.Models
{
    /// <summary>
    /// The packet class of each answer, by message class and id, as the answers' consumers cast
    /// them. NetMessage.Deserialize reads the peer through it.
    /// </summary>
    public static class AnswerTable
    {
        /// <summary>
        /// The key is a pair of message type and code, and KeyValuePair is a struct, so two keys
        /// built from the same type and code compare equal and find the same entry.
        /// </summary>
        private static readonly Dictionary<KeyValuePair<Type, uint>, Type> table = new Dictionary<KeyValuePair<Type, uint>, Type>();

        /// <summary>
        /// Returns null rather than throwing when the pair was never registered, so callers must
        /// handle an unknown answer themselves.
        /// </summary>
        public static Type Find(Type message, uint id)
        {
            Type t;
            return table.TryGetValue(new KeyValuePair<Type, uint>(message, id), out t) ? t : null;
        }

        /// <summary>
        /// Takes the code as object so that any message class's enum can be passed; the new()
        /// constraint rejects at compile time a peer class that the reader could not create.
        /// </summary>
        private static void Add<TMessage, TPeer>(object kind) where TMessage : NetMessage where TPeer : IBinaryPacket, new()
        {
            // Convert.ToUInt32 takes the enum's numeric value, so
            // PurchaseAnswerCode.PURCHASEVERIFY_ANS_NFY becomes 2700. Dictionary.Add throws on a
            // repeated pair, and because this runs in the static constructor, a duplicate makes
            // every later use of the class fail with TypeInitializationException.
            table.Add(new KeyValuePair<Type, uint>(typeof(TMessage), Convert.ToUInt32(kind)), typeof(TPeer));
        }

        /// <summary>
        /// Runs once, before the first Find; the order of the Add calls does not matter, because
        /// lookups go by key only.
        /// </summary>
        static AnswerTable()
        {
            Add<KindEntry, FlaggedRecord>(KindEntry.KindCode.CONNECTION_CREATE_SESSION_ANS);
            Add<KindEntry, RankRecord>(KindEntry.KindCode.CONNECTION_DISCONNECT_NTF);
            Add<KindEntry, ScoreRecord2>(KindEntry.KindCode.ServerShutdown);
            Add<KindEntry, MarkerRecord2>(KindEntry.KindCode.CONNECTION_ALIVE_CHECK_ANS);
            Add<StatusMessage, AccountRecord>(StatusMessage.StatusCode.JoinLobby);
            Add<LayerEntry, NamedCounter2>(LayerEntry.LayerCode.WebCall);
            Add<ResultMessage, Packet>(ResultMessage.ResultCode.GameData);
            // Room entry (SequenceGame): Placement {Rotation=ResultCode, Position=room}, Transform2 {Scale=ResultCode, Extent=room}.
            Add<PhaseEntry, Placement>(PhaseEntry.PhaseCode.LOGIN_MATCHED_ROOM_ANS);
            // Several codes may share one peer class, as here and in the three room answers below;
            // only the pair of class and code must be unique.
            Add<PhaseEntry, Placement>(PhaseEntry.PhaseCode.LOGIN_INIT_ROOM_ANS);
            Add<KindEntry, Placement>(KindEntry.KindCode.MatchedTNMTRoom);
            Add<ResultMessage, Transform2>(ResultMessage.ResultCode.JoinRoom);
            Add<ResultMessage, Transform2>(ResultMessage.ResultCode.CreateRoom);
            Add<ResultMessage, Transform2>(ResultMessage.ResultCode.LeaveRoom);
            Add<ResultMessage, Attachment>(ResultMessage.ResultCode.ChangedMaintenanceNtf);
            Add<PurchaseAnswer, VerifyAnswer>(PurchaseAnswer.PurchaseAnswerCode.PURCHASEVERIFY_ANS_NFY);

            Add<ActionPacket, ScoreTable>(ActionPacket.ActionKind.TNMTLobbyInfo);
            Add<ActionPacket, RecordList>(ActionPacket.ActionKind.GetBoard);
            // GetMoney and GetCollectionBonus both read into CounterRecord2, so handlers for
            // either code get the same packet shape.
            Add<ActionPacket, CounterRecord2>(ActionPacket.ActionKind.GetMoney);
            Add<ActionPacket, CounterRecord2>(ActionPacket.ActionKind.GetCollectionBonus);
            Add<ActionPacket, GroupRecord2>(ActionPacket.ActionKind.GetBoardDetail);
            Add<ActionPacket, Usage>(ActionPacket.ActionKind.GetJackpotMoney);
            Add<ActionPacket, Workflow>(ActionPacket.ActionKind.PlayersList);
            Add<ActionPacket, DelayedAction>(ActionPacket.ActionKind.AddPlayerNtf);
            Add<ActionPacket, Schedule3>(ActionPacket.ActionKind.UpdatePlayersNtf);
            Add<ActionPacket, ElementBatch>(ActionPacket.ActionKind.CheckTNMTChoice);

            // The Command answers follow; for a Command code not listed here, Find returns null.
            Add<Command, Ticket2>(Command.CommandKind.COM_ANS_NOTIFY_MESSAGE);
            Add<Command, Timestamp>(Command.CommandKind.COM_ANS_SERVER_TIME);
            Add<Command, Bookmark>(Command.CommandKind.COM_ANS_UNREAD_COUNT);
            Add<Command, Profile3>(Command.CommandKind.COM_ANS_INVITE_CODE);
            Add<Command, ItemBag>(Command.CommandKind.COM_ANS_LEVEL_INFO_LST);
            Add<Command, Workspace>(Command.CommandKind.COM_ANS_CHANNEL_INFO_LST);
            Add<Command, Folder>(Command.CommandKind.COM_ANS_ONLINE_USER);
            Add<Command, Group2>(Command.CommandKind.COM_ANS_ALL_FRIENDS);
            Add<Command, Vector>(Command.CommandKind.COM_ANS_PRESENT_PICK_UP);
            Add<Command, Chain>(Command.CommandKind.COM_ANS_PRESENT_PICKED_UP);
            Add<Command, Point>(Command.CommandKind.COM_ANS_COOLTIME_BONUS);
            Add<Command, Pivot2>(Command.CommandKind.COM_ANS_MSG_CONTENTS);
            Add<Command, Spacing>(Command.CommandKind.COM_ANS_FRIEND_DENY);
            Add<Command, Route>(Command.CommandKind.COM_ANS_PRESENT_INVENTORY);
            Add<Command, Tagset>(Command.CommandKind.COM_ANS_FRIEND_REQ_LST);
            Add<Command, Inbox>(Command.CommandKind.COM_ANS_ALL_BROADCAST);
            Add<Command, Schedule>(Command.CommandKind.COM_ANS_FB_FRIEND_INFO);
            Add<Command, Manifest>(Command.CommandKind.COM_ANS_cb_follow_bet_list);
            Add<Command, Batchlist>(Command.CommandKind.COM_ANS_NEW_FRIENDS);
            Add<Command, Wrapper>(Command.CommandKind.COMMUNITY_ANS_ADDFRIEND);
            Add<Command, Counter3>(Command.CommandKind.COMMUNITY_ANS_ADDMSGCOUNT);
            Add<Command, Badge2>(Command.CommandKind.COMMUNITY_ANS_ADDP2PMESSAGE);
            // A game invitation: the inviter's GameInviteUser request, its list naming the inviter.
            Add<Command, JobRecord>(Command.CommandKind.COM_ANS_INVITE_USER_NTF);
            Add<Command, Marker4>(Command.CommandKind.COMMUNITY_ANS_CHANGEPROFILEIMAGE);
            Add<Command, Caption>(Command.CommandKind.COMMUNITY_ANS_CHANGENICKNAME);
            Add<Command, Archive2>(Command.CommandKind.COMMUNITY_ANS_CHANNEL_USER_LIST);
            // PopupProfile: ProfileRecord {Code usn, Title nickname, Publisher image, Amount money, Rank level}.
            Add<Command, ProfileRecord>(Command.CommandKind.COM_ANS_GET_PROFILE);
            Add<Command, Bundle3>(Command.CommandKind.COMMUNITY_P2P_MESSAGE_LIST_ANS);
            Add<Command, Range5>(Command.CommandKind.COMMUNITY_P2P_MESSAGE_DELETE_ANS);
            Add<Command, Document2>(Command.CommandKind.COMMUNITY_P2P_MESSAGE_HISTORY_ANS);
            Add<Command, Index>(Command.CommandKind.COMMUNITY_P2P_MESSAGE_SEND_ANS);
            Add<Command, Queue2>(Command.CommandKind.NOTICE_ANS);
            Add<Command, Slot2>(Command.CommandKind.REGIST_FRIEND_INVITE_CODE_ANS);
            Add<Command, Scale2>(Command.CommandKind.REMOVE_FRIEND_ANS);
            Add<Command, Palette>(Command.CommandKind.REQUEST_SOMETHING_ANS);
            Add<Command, Outbox>(Command.CommandKind.UPDATE_BROADCASTING_NTF);
            Add<Command, Stub2>(Command.CommandKind.UPDATE_CHANNEL_INFO_LIST_NTF);
        }
    }
}
