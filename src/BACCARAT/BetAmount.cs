/*
 * Holds one stake per betting zone (player, player pair, tie, banker and banker pair) as five long
 * values in a value type. It can be copied, cleared, read or written by zone, totalled, compared
 * and added or subtracted one zone at a time. It converts to and from App.Models Timing by mapping
 * Start, Duration, End, Delay and Interval onto the five zones in that order. BetAmount wraps one
 * such value in a reference type.
 */
using App.Models;

namespace BACCARAT
{
  public class BetAmount
  {
    public BETAMOUNT amount;
  }

  public struct BETAMOUNT
  {
    public long Player;
    public long PlayerPair;
    public long Tie;
    public long Banker;
    public long BankerPair;

    public BETAMOUNT( long _player , long _playerpair , long _tie , long _banker , long _bankerpair )
    {
      Player = _player;
      PlayerPair = _playerpair;
      Tie = _tie;
      Banker = _banker;
      BankerPair = _bankerpair;
    }

    public BETAMOUNT( BETAMOUNT betting )
    {
      Player = betting.Player;
      PlayerPair = betting.PlayerPair;
      Tie = betting.Tie;
      Banker = betting.Banker;
      BankerPair = betting.BankerPair;
    }

    /// <summary>
    /// Uses the same field order as GetBetAmount, so converting to Timing and back gives the same
    /// stakes.
    /// </summary>
    public BETAMOUNT( Timing betAmount )
    {
      Player = betAmount.Start;
      PlayerPair = betAmount.Duration;
      Tie = betAmount.End;
      Banker = betAmount.Delay;
      BankerPair = betAmount.Interval;
    }

    public static BETAMOUNT Clone( BETAMOUNT a ) { return new BETAMOUNT( a ); }
    public static BETAMOUNT Clone( Timing a ) { return new BETAMOUNT( a ); }
    public static Timing GetBetAmount( BETAMOUNT a ) { return new Timing { Start = a.Player , Duration = a.PlayerPair , End = a.Tie , Delay = a.Banker , Interval = a.BankerPair }; }

    /// <summary>
    /// A null or non-BETAMOUNT argument makes the unboxing cast throw, and the catch turns that
    /// into false rather than an exception.
    /// </summary>
    public override bool Equals( object o ) { try { return this == (BETAMOUNT)o; } catch { return false; } }
    public override int GetHashCode() { return base.GetHashCode(); }

    public void Clear()
    {
      Player = 0;
      PlayerPair = 0;
      Tie = 0;
      Banker = 0;
      BankerPair = 0;
    }

    public bool IsClear()
    {
      return
        Player == 0 && PlayerPair == 0 &&
        Tie == 0 && Banker == 0 && BankerPair == 0;
    }

    public void Set( BETAMOUNT betting )
    {
      Player = betting.Player;
      PlayerPair = betting.PlayerPair;
      Tie = betting.Tie;
      Banker = betting.Banker;
      BankerPair = betting.BankerPair;
    }

    public void Set( Timing betAmount )
    {
      Player = betAmount.Start;
      PlayerPair = betAmount.Duration;
      Tie = betAmount.End;
      Banker = betAmount.Delay;
      BankerPair = betAmount.Interval;
    }

    /// <summary>
    /// Any BonusKind other than the five zones returns 0, so an unknown kind reads as no stake.
    /// </summary>
    public long GetZone( BonusKind zone )
    {
      return
        zone == BonusKind.Player ? Player :
        zone == BonusKind.PlayerPair ? PlayerPair :
        zone == BonusKind.Tie ? Tie :
        zone == BonusKind.Banker ? Banker :
        zone == BonusKind.BankerPair ? BankerPair : 0;
    }

    /// <summary>
    /// Any BonusKind other than the five zones leaves every field unchanged.
    /// </summary>
    public void SetZone( BonusKind zone , long a )
    {
      if ( zone == BonusKind.Player ) Player = a;
      else if ( zone == BonusKind.PlayerPair ) PlayerPair = a;
      else if ( zone == BonusKind.Tie ) Tie = a;
      else if ( zone == BonusKind.Banker ) Banker = a;
      else if ( zone == BonusKind.BankerPair ) BankerPair = a;
    }

    /// <summary>
    /// For example, Player 100 and Tie 50 with the rest at 0 gives 150; ToString prints this sum
    /// after the five fields.
    /// </summary>
    public long Total() { return Player + PlayerPair + Tie + Banker + BankerPair; }

    public override string ToString()
    {
      string str = string.Format( "P: {0} / PP: {1} / T: {2} / B: {3} / BB: {4} // sum: {5}" ,
        Player , PlayerPair , Tie , Banker , BankerPair , Total() );
      return str;
    }

    public static bool operator ==( BETAMOUNT a , BETAMOUNT b )
    {
      return a.Player == b.Player && a.PlayerPair == b.PlayerPair &&
        a.Tie == b.Tie && a.Banker == b.Banker && a.BankerPair == b.BankerPair;
    }
    /// <summary>
    /// This is the exact negation of ==, so the two operators never disagree.
    /// </summary>
    public static bool operator !=( BETAMOUNT a , BETAMOUNT b )
    {
      return a.Player != b.Player || a.PlayerPair != b.PlayerPair ||
        a.Tie != b.Tie || a.Banker != b.Banker || a.BankerPair != b.BankerPair;
    }
    public static BETAMOUNT operator +( BETAMOUNT a , BETAMOUNT b )
    {
      return new BETAMOUNT( a.Player + b.Player , a.PlayerPair + b.PlayerPair , a.Tie + b.Tie , a.Banker + b.Banker , a.BankerPair + b.BankerPair );
    }
    /// <summary>
    /// Works one zone at a time, so (100,0,0,50,0) minus (40,0,0,50,0) gives (60,0,0,0,0), which
    /// IsClear reports as not clear.
    /// </summary>
    public static BETAMOUNT operator -( BETAMOUNT a , BETAMOUNT b )
    {
      return new BETAMOUNT( a.Player - b.Player , a.PlayerPair - b.PlayerPair , a.Tie - b.Tie , a.Banker - b.Banker , a.BankerPair - b.BankerPair );
    }
  }
}
