/*
 * A list of ints that also implements IBinaryPacket, adding no members.
 */
using System.Collections.Generic;
namespace App.Models{
    #region type: IdList
    public class IdList: System.Collections.Generic.List<int>, IBinaryPacket
    {
        public IdList()
        {}
    }
    #endregion
}
