namespace BACCARAT
{
  /// <summary>
  /// Winner codes of a round (OUTCOMEBACCARAT.winner), in the order of the bet zones: 0 Player,
  /// 1 Player side with pair, 2 Tie, 3 Banker, 4 Banker side with pair.
  /// </summary>
  public static class OUTCOME
  {
    public const int P = 0;
    public const int PB = 1;
    public const int B = 3;
    public const int BB = 4;
  }
}
