/*
 * A list of ints that also implements IBinaryPacket, with no extra members.
 */
using System.Collections.Generic;
namespace App.Models{
    #region type: TagList
    public class TagList: System.Collections.Generic.List<int>, IBinaryPacket
    {
        public TagList()
        {}
    }
    #endregion
}
