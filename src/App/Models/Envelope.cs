namespace App.Models
{
    /// <summary>
    /// Outgoing message whose kind code is passed to NetMessage.
    /// </summary>
    public class Envelope : NetMessage
    {
        /// <summary>
        /// Stage0 to Stage11 run from 0 to 11 in order; the named tags share the slot tags' values.
        /// Inserting or reordering entries shifts every later code.
        /// </summary>
        public enum EnvelopeKind
        {
            Stage0 = 0,

            Stage1 = Stage0 + 1,

            Stage2 = Stage1 + 1,

            Stage3 = Stage2 + 1,

            Stage4 = Stage3 + 1,

            Stage5 = Stage4 + 1,

            Stage6 = Stage5 + 1,

            Stage7 = Stage6 + 1,

            Stage8 = Stage7 + 1,

            Stage9 = Stage8 + 1,

            Stage10 = Stage9 + 1,

            Stage11 = Stage10 + 1,
            ReelPlayerResetReq = 1,
            ReelPlayerBettingNtf = 3,
            ReelPlayerSpinReq = 4,
            ReelPlayerBonusShotReq = 5,
            ReelPlayerBonusGameReq = 6,
        }

        public Envelope()
        {}

        /// <summary>
        /// The kind becomes its unsigned integer value; for example, Stage3 becomes 3.
        /// </summary>
        public Envelope(Envelope.EnvelopeKind kind, IBinaryPacket body)
            : base((uint)(int)kind, body)
        {}
    }
}
