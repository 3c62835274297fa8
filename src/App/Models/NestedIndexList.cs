/*
 * Gives a list of IndexList lists its own type implementing IBinaryPacket.
 */
using System.Collections.Generic;

namespace App.Models
{
    public class NestedIndexList : List<IndexList>, IBinaryPacket
    {
    }
}
