namespace App.Models
{
   /// <summary>
   /// Message whose kind is one of the OutcomeKind values, 0 to 19.
   /// </summary>
   public class SymbolSet : NetMessage
   {
      public enum OutcomeKind : int
      {
         Outcome0 = 0,
         Outcome1 = 1,
         Outcome2 = 2,
         Outcome3 = 3,
         Outcome4 = 4,
         Outcome5 = 5,
         Outcome6 = 6,
         Outcome7 = 7,
         Outcome8 = 8,
         Outcome9 = 9,
         Outcome10 = 10,
         Outcome11 = 11,
         Outcome12 = 12,
         Outcome13 = 13,
         Outcome14 = 14,
         Outcome15 = 15,
         Outcome16 = 16,
         Outcome17 = 17,
         Outcome18 = 18,
         Outcome19 = 19
      }

      public SymbolSet()
      {
      }

      /// <summary>
      /// The enum value is passed to the base as its uint kind, so renumbering members changes what
      /// is sent.
      /// </summary>
      public SymbolSet(SymbolSet.OutcomeKind kind, IBinaryPacket packet) : base((uint)kind, packet)
      {
      }
   }
}
