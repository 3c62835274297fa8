/*
 * An int-to-string Dictionary that also implements IBinaryPacket but not ICloneable.
 */
using System.Collections.Generic;

namespace App.Models
{
    public class StringTable: Dictionary<int, string>, IBinaryPacket
    {
        public StringTable() { }
    }
}
