/*
 * A List<int> that can also be passed wherever an IBinaryPacket is expected.
 */
using System.Collections.Generic;
using UnityEngine;
using zalderen;

namespace App.Models
{
    /// <summary>
    /// [Data Obj]
    /// </summary>
    public class IntList2 : System.Collections.Generic.List<int>, IBinaryPacket
    {
        public IntList2()
        {
        }
    }

}
