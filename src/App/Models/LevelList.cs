/*
 * A list of ints that also implements IBinaryPacket, with no added members.
 */
using System.Collections.Generic;
namespace App.Models{
    #region type: LevelList
    public class LevelList: System.Collections.Generic.List<int>, IBinaryPacket
    {
        public LevelList()
        {}
    }
    #endregion
}
