/*
 * A list of IdList, giving a two-level int list that is an IBinaryPacket.
 */
using System.Collections.Generic;
namespace App.Models{
    #region type: IdListGroup
    public class IdListGroup: System.Collections.Generic.List<IdList>, IBinaryPacket
    {
        public IdListGroup()
        {}
    }
    #endregion
}
