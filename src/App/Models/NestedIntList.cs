/*
 * A list of IntList2 lists, itself usable as IBinaryPacket.
 */
using System.Collections.Generic;

namespace App.Models
{
    public class NestedIntList : System.Collections.Generic.List<IntList2>, IBinaryPacket
    {
        public NestedIntList()
        {
        }
    }

}
