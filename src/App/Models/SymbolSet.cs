namespace App.Models
{
   /// <summary>
   /// Message whose kind is one of the OutcomeKind values.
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
         Outcome19 = 19,
         RESET_REQ = 1,
         ROOM_BETTING_REQ = 3,
         SPIN_REQ = 4,
         BONUS_SHOT_REQ = 5,
         BETTING_NTF = 20,
         BONUS_KEEP_SHOT_REQ = 21,
         GAME_OVER_NTF = 22,
         INIT_BET_NTF = 23,
         RESET_DEV_REQ = 24,
      }

      /// <summary>
      /// Tags the D00 reset sends besides its own group: SAFEBOX_REQ goes to group 2 with {0}, the
      /// same message the other slot types send there as tag 3 after a reset.
      /// </summary>
      public enum jc : int
      {
         SAFEBOX_REQ = 3,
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
