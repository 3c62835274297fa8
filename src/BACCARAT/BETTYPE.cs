namespace BACCARAT
{
  /// <summary>
  /// Bet type of a result bet entry, numbered like the winner codes (OUTCOME).
  /// </summary>
  public enum BETTYPE : short
  {
    PLAYER = 0,
    BANKER = 3,
  }
}
