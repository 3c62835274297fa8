/*
 * A list of ints that also implements IBinaryPacket, adding nothing else.
 */
using System.Collections.Generic;
namespace App.Models{
    #region type: ScoreList
    public class ScoreList: System.Collections.Generic.List<int>, IBinaryPacket
    {
        public ScoreList()
        {}
    }
    #endregion
}
