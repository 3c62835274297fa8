/*
 * The constructor casts the NotificationKind to uint and passes it, with the body, to the
 * NetMessage constructor.
 */
namespace App.Models
{
    public class NotificationMessage: NetMessage
    {
        public NotificationMessage() { }
        public NotificationMessage(NotificationKind kind, IBinaryPacket body) : base((uint)kind, body) { }

        public enum NotificationKind
        {
            Created,
            Updated,
            Removed,
            Moved,
            Renamed,
            Linked,
            Unlinked,
            Shared,
            Pinned,
            Archived,
            Restored,
            /// <summary>
            /// Created to Restored take 0 to 10, and numbering restarts at 2300, so GetBoard is
            /// 2301 and TNMTLobbyInfo is 2308.
            /// </summary>
            CheckTNMTChoice = 2300,
            GetBoard,
            GetBoardDetail,
            GetChannelList,
            GetCollectionBonus,
            GetJackpotMoney,
            GetMoney,
            PlayersList,
            TNMTLobbyInfo,
        }
    }
}
