/// <summary>
/// Describes a single entry of a code table.
/// </summary>
internal struct CodeEntry
{
  #region Fields

  public int Symbol;

  public int Value;

  #endregion Fields
}
