/*
 * Ties a tier choice to a payload: the two-argument constructor passes the SpinTier, cast to uint,
 * with the IBinaryPacket to the NetMessage base.
 */
using zalderen;

namespace App.Models
{
    public class SpinSettings : NetMessage
    {
        public SpinSettings()
        {
        }

        /// <summary>
        /// Unchecked enum cast: Tier4 becomes 4u, while an out-of-range (SpinTier)(-1) becomes
        /// 4294967295.
        /// </summary>
        public SpinSettings(SpinSettings.SpinTier _varType, IBinaryPacket _vobj) : base((uint)_varType, _vobj)
        {
        }

        public enum SpinTier
        {
            /// <summary>
            /// Tier0 is 0 and each later member counts up by one, so Tier9 is 9.
            /// </summary>
            Tier0 = 0,
            Tier1,
            Tier2,
            Tier3,
            Tier4,
            Tier5,
            Tier6,
            Tier7,
            Tier8,
            Tier9,
        }

    }

}
