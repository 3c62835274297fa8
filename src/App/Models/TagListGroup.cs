/*
 * A list of TagList, forming a two-level int list that is an IBinaryPacket.
 */
using System.Collections.Generic;
namespace App.Models{
    #region type: TagListGroup
    public class TagListGroup: System.Collections.Generic.List<TagList>, IBinaryPacket
    {
        public TagListGroup()
        {}
    }
    #endregion
}
