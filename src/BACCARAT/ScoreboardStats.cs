/*
 * Counts rounds won by player, banker or tie, and rounds that had a player pair or a banker pair.
 * Add tallies one OUTCOMEBACCARAT and Reset zeroes all five counters. The Stats constructor maps
 * Strength, Agility, Intellect, Stamina and Spirit onto the counters in that order.
 */
using App.Models;

namespace BACCARAT
{
  public struct SCOREBOARDSTATS
  {
    public int NumberOfPlayers;
    public int NumberOfBankers;
    public int NumberOfTies;
    public int NumberOfPlayerPairs;
    public int NumberOfBankerPairs;

    public SCOREBOARDSTATS( Stats stats )
    {
      NumberOfPlayers = stats.Strength;
      NumberOfBankers = stats.Agility;
      NumberOfTies = stats.Intellect;
      NumberOfPlayerPairs = stats.Stamina;
      NumberOfBankerPairs = stats.Spirit;
    }

    public SCOREBOARDSTATS( SCOREBOARDSTATS stats )
    {
      NumberOfPlayers = stats.NumberOfPlayers;
      NumberOfBankers = stats.NumberOfBankers;
      NumberOfTies = stats.NumberOfTies;
      NumberOfPlayerPairs = stats.NumberOfPlayerPairs;
      NumberOfBankerPairs = stats.NumberOfBankerPairs;
    }

    public void Set( SCOREBOARDSTATS stats )
    {
      NumberOfPlayers = stats.NumberOfPlayers;
      NumberOfBankers = stats.NumberOfBankers;
      NumberOfTies = stats.NumberOfTies;
      NumberOfPlayerPairs = stats.NumberOfPlayerPairs;
      NumberOfBankerPairs = stats.NumberOfBankerPairs;
    }

    /// <summary>
    /// Adds at most one win count per outcome, and pairs are counted separately from the win. A
    /// winner of 3 with both pair flags set raises three counters. A winner code other than 0, 2 or
    /// 3 adds to no win counter.
    /// </summary>
    public void Add( OUTCOMEBACCARAT outcome )
    {
      NumberOfPlayers += outcome.winner == 0 ? 1 : 0;
      NumberOfBankers += outcome.winner == 3 ? 1 : 0;
      NumberOfTies += outcome.winner == 2 ? 1 : 0;
      NumberOfPlayerPairs += outcome.isPlayerPair ? 1 : 0;
      NumberOfBankerPairs += outcome.isBankerPair ? 1 : 0;
    }

    public void Reset()
    {
      NumberOfPlayers = 0;
      NumberOfBankers = 0;
      NumberOfTies = 0;
      NumberOfPlayerPairs = 0;
      NumberOfBankerPairs = 0;
    }
  }
}
