namespace App.Models
{
    /// <summary>
    /// Incoming message whose kind code is passed to NetMessage.
    /// </summary>
    public class Reply : NetMessage
    {
        /// <summary>
        /// Mode0 to Mode17 run from 0 to 17 in order; the named tags share the slot tags' values.
        /// Inserting or reordering entries shifts every later code.
        /// </summary>
        public enum ReplyKind
        {
            Mode0 = 0,

            Mode1 = Mode0 + 1,

            Mode2 = Mode1 + 1,

            Mode3 = Mode2 + 1,

            Mode4 = Mode3 + 1,

            Mode5 = Mode4 + 1,

            Mode6 = Mode5 + 1,

            Mode7 = Mode6 + 1,

            Mode8 = Mode7 + 1,

            Mode9 = Mode8 + 1,

            Mode10 = Mode9 + 1,

            Mode11 = Mode10 + 1,

            Mode12 = Mode11 + 1,

            Mode13 = Mode12 + 1,

            Mode14 = Mode13 + 1,

            Mode15 = Mode14 + 1,

            Mode16 = Mode15 + 1,

            Mode17 = Mode16 + 1,
            ResetReq = 1,
            BettingNtf = 3,
            SpinReq = 4,
            BonusShotReq = 5,
            BonusGameReq = 6,
            UserInfoReq = 20,
        }

        public Reply()
        {}

        /// <summary>
        /// The kind becomes its unsigned integer value; for example, Mode17 becomes 17.
        /// </summary>
        public Reply(Reply.ReplyKind kind, IBinaryPacket body)
            : base((uint)(int)kind, body)
        {}
    }
}
