/// <summary>
/// Pairs Bits with Value; the dynamic table reader stores code lengths in Value before AssignCodes
/// runs.
/// </summary>
internal struct TableEntry
{
  #region Instance Fields

  public int Bits;

  public int Value;

  #endregion
}
