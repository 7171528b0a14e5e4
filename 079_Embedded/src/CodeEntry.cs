/// <summary>
/// Pairs a code with its bit length; the inflater sets Length for each decoded symbol.
/// </summary>
internal struct CodeEntry
{
  public int Code;

  public int Length;
}
