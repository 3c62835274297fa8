/*
 * An int list, [Serializable] and IBinaryPacket, whose two methods pass the stream to
 * MessageMarker.idd.
 */
namespace zalderen
{
   [System.Serializable]
   public class SlotMachineD00_Matrix_Row : System.Collections.Generic.List<int>, App.Models.IBinaryPacket
   {
      public SlotMachineD00_Matrix_Row()
      {
      }

      public void Deserialize(System.IO.MemoryStream stream)
      {
         App.Models.MessageMarker.idd<int>(stream, this, App.Models.MessageStub.idb);
      }

      public void Serialize(System.IO.MemoryStream stream)
      {
         System.Collections.Generic.List<int> values = null;
         // AddRange appends whatever list idd leaves in values and throws ArgumentNullException if
         // it is still null.
         App.Models.MessageMarker.idd<int>(stream, ref values, App.Models.MessageStub.pqt);
         base.AddRange(values);
      }
   }
}
