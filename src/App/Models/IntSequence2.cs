/*
 * Like IntList2, a List<int> usable as IBinaryPacket.
 */
using System.Collections.Generic;

namespace App.Models
{
    public class IntSequence2 : System.Collections.Generic.List<int>, IBinaryPacket
    {
        public IntSequence2()
        {
        }
    }

}
