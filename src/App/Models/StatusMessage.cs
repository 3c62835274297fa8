/*
 * The constructor casts the StatusCode to uint and passes it, with the body, to the NetMessage
 * constructor.
 */
namespace App.Models
{
    public class StatusMessage: NetMessage
    {
        public StatusMessage() { }
        public StatusMessage(StatusCode code, IBinaryPacket body) : base((uint)code, body) { }

        public enum StatusCode
        {
            Ok,
            Pending,
            Running,
            Paused,
            Stopped,
            Cancelled,
            Failed,
            Retrying,
            Timeout,
            Deferred,
            Unknown,
            /// <summary>
            /// Ok to Unknown take 0 to 10, and numbering restarts at 1900, so ChangeMoney is 1901
            /// and LeaveLobby is 1908.
            /// </summary>
            AddMsgCount = 1900,
            ChangeMoney,
            ChangedMaintenance,
            GetChannelInfo,
            JackpotMoney,
            JackpotPrize,
            JackpotState,
            JoinLobby,
            LeaveLobby,
        }
    }
}
