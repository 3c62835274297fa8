/*
 * The constructor casts the FileAction to uint and passes it, with the body, to the NetMessage
 * constructor.
 */
namespace App.Models
{
    public class FileChangeMessage: NetMessage
    {
        public FileChangeMessage() { }
        public FileChangeMessage(FileAction action, IBinaryPacket body) : base((uint)action, body) { }

        public enum FileAction
        {
            Created,
            Updated,
            Deleted,
            Moved,
            Renamed,
            Linked,
            /// <summary>
            /// Numbering jumps here, so GameData is 2101, JoinRoom 2102 and LeaveRoom 2103, while
            /// Created to Linked are 0 to 5.
            /// </summary>
            CreateRoom = 2100,
            GameData,
            JoinRoom,
            LeaveRoom,
        }
    }
}
