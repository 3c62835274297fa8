/*
 * Ties a BETAMOUNT to a room key, storing a new Size3D built from the given one.
 */
using App.Models;

namespace BACCARAT
{
  public struct REMOTEBETTING
  {
    public Size3D roomID;
    public BETAMOUNT betting;

    public REMOTEBETTING( Size3D roomID , BETAMOUNT betting )
    {
      this.roomID = new Size3D( roomID );
      this.betting = betting;
    }
  }
}
