/*
 * Holds jackpot values, three ints, two longs and a Grid, behind get/set properties with no range
 * checks, so nothing keeps amount within limit. Clone uses the copy constructor, which copies the
 * scalars and replaces pool with pool.Clone().
 */
namespace App.Models
{
   public class JackpotState2 : System.ICloneable, IBinaryPacket
   {
      private int tier;
      private int index;
      private int level;
      private long amount;
      private Grid pool = new Grid();
      private long limit;

      public JackpotState2()
      {
      }

      /// <summary>
      /// Throws NullReferenceException when other or its pool is null; a Clone result that is not a
      /// Grid leaves pool null through the as cast.
      /// </summary>
      public JackpotState2(JackpotState2 other)
      {
         tier = other.tier;
         index = other.index;
         level = other.level;
         amount = other.amount;
         pool = other.pool.Clone() as Grid;
         limit = other.limit;
      }

      public int Tier
      {
         get
         {
            return tier;
         }
         set
         {
            tier = value;
         }
      }

      public int Index
      {
         get
         {
            return index;
         }
         set
         {
            index = value;
         }
      }

      public int Level
      {
         get
         {
            return level;
         }
         set
         {
            level = value;
         }
      }

      public long Amount
      {
         get
         {
            return amount;
         }
         set
         {
            amount = value;
         }
      }

      public Grid Pool
      {
         get
         {
            return pool;
         }
         set
         {
            pool = value;
         }
      }

      public long Limit
      {
         get
         {
            return limit;
         }
         set
         {
            limit = value;
         }
      }

      public virtual object Clone()
      {
         JackpotState2 copy = new JackpotState2(this);
         return copy;
      }
   }
}
