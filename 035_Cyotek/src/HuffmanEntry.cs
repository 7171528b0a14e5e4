/// <summary>
/// Holds one symbol's code and its bit length; ReadDynamicEntries sets Length for each symbol
/// before InflateTables.AssignCodes is called on the array.
/// </summary>
internal struct HuffmanEntry
{
  #region Public Fields

  public int Code;

  public int Length;

  #endregion
}
