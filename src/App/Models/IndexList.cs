/*
 * Gives a list of integers its own type implementing IBinaryPacket.
 */
using System.Collections.Generic;

namespace App.Models
{
    public class IndexList : List<int>, IBinaryPacket
    {
    }
}
