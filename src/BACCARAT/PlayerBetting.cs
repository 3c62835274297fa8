/*
 * Pairs an integer USN with a BETAMOUNT, which can also be converted from a Timing.
 */
using App.Models;

namespace BACCARAT
{
  public struct PLAYERBETTING
  {
    public int USN;
    public BETAMOUNT betting;

    public PLAYERBETTING( int USN , BETAMOUNT betting ) { this.USN = USN; this.betting = betting; }
    public PLAYERBETTING( int USN , Timing betting ) { this.USN = USN; this.betting = new BETAMOUNT( betting ); }
  }
}
