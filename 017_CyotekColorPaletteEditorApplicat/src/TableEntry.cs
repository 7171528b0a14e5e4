/// <summary>
/// Per-symbol entry; ReadDynamicTrees fills only codeLength before passing arrays on.
/// </summary>
internal struct TableEntry
{
  public int length;
  public int codeLength;
}
