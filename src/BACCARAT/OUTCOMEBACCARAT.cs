/*
 * Records one round's result: a winner code, a score, and whether the player and banker each had a
 * pair. The Flags constructor maps Width, Height, Visible and Locked to those four fields.
 */
using App.Models;

namespace BACCARAT
{
  public struct OUTCOMEBACCARAT
  {
    /// <summary>
    /// SCOREBOARDSTATS.Add counts 0 as player, 2 as tie and 3 as banker.
    /// </summary>
    public int winner;
    public int score;
    public bool isPlayerPair;
    public bool isBankerPair;

    public OUTCOMEBACCARAT( Flags outcome ) { winner = outcome.Width; score = outcome.Height; isPlayerPair = outcome.Visible; isBankerPair = outcome.Locked; }
    public OUTCOMEBACCARAT( int _winner , int _score , bool _isPlayerPair , bool _isBankerPair )
    { winner = _winner; score = _score; isPlayerPair = _isPlayerPair; isBankerPair = _isBankerPair; }

    public override string ToString()
    { return string.Format( "OUTCOME// W:{0} S:{1} PP:{2} BP:{3}" , winner , score , isPlayerPair , isBankerPair ); }
  }
}
