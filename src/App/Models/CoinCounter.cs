/*
 * Holds one int count behind a get/set property; Clone returns a new CoinCounter built by the copy
 * constructor, which throws NullReferenceException for a null source.
 */
namespace App.Models
{
   public class CoinCounter : System.ICloneable, IBinaryPacket
   {
      private int count;

      public CoinCounter()
      {
      }

      public CoinCounter(CoinCounter other)
      {
         count = other.count;
      }

      public int Count
      {
         get
         {
            return count;
         }
         set
         {
            count = value;
         }
      }

      public virtual object Clone()
      {
         CoinCounter copy = new CoinCounter(this);
         return copy;
      }
   }
}
