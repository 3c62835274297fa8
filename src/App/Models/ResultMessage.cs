/*
 * The constructor casts the ResultCode to uint and passes it, with the body, to the NetMessage
 * constructor.
 */
namespace App.Models
{
    public class ResultMessage: NetMessage
    {
        public ResultMessage() { }
        public ResultMessage(ResultCode code, IBinaryPacket body) : base((uint)code, body) { }

        public enum ResultCode
        {
            Success,
            Failure,
            Partial,
            Skipped,
            Queued,
            Started,
            Finished,
            Aborted,
            Rejected,
            Expired,
            Unknown,
            /// <summary>
            /// Success to Unknown are 0 to 10, and numbering restarts at 2000, so LeaveRoom is
            /// 2005.
            /// </summary>
            AddMsgCount = 2000,
            ChangedMaintenanceNtf,
            CreateRoom,
            GameData,
            JoinRoom,
            LeaveRoom,
        }
    }
}
