/// <summary>
/// Holds one symbol's code bits and its code length.
/// </summary>
internal struct CodeEntry
{
  #region Fields

  public int Code;

  public int Length;

  #endregion
}
