/*
 * Gives a list of IntBucket lists its own type implementing IBinaryPacket.
 */
using System.Collections.Generic;

namespace App.Models
{
    public class BucketList : List<IntBucket>, IBinaryPacket
    {
    }
}
