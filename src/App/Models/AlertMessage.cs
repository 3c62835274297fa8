/*
 * The constructor casts the AlertLevel to uint and passes it, with the body, to the NetMessage
 * constructor.
 */
namespace App.Models
{
    public class AlertMessage: NetMessage
    {
        public AlertMessage() { }
        public AlertMessage(AlertLevel level, IBinaryPacket body) : base((uint)level, body) { }

        public enum AlertLevel
        {
            Info,
            Warning,
            Error,
            Critical,
            Fatal,
            /// <summary>
            /// Numbering restarts here, so JoinLobby is 1801 and LeaveLobby 1802, while Info to
            /// Fatal are 0 to 4.
            /// </summary>
            GetChannelInfo = 1800,
            JoinLobby,
            LeaveLobby,
        }
    }
}
