/*
 * A list of SlotMachineD00_Matrix_Row rows, tagged IBinaryPacket, adding no members.
 */
namespace App.Models
{
   public class MatrixRowList : System.Collections.Generic.List<zalderen.SlotMachineD00_Matrix_Row>, IBinaryPacket
   {
      public MatrixRowList()
      {
      }
   }
}
