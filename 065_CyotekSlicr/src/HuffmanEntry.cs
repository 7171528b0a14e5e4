/// <summary>
/// Pairs a symbol value with the bit length of its Huffman code.
/// </summary>
internal struct HuffmanEntry
{
  #region Fields

  public int Symbol;

  public int Length;

  #endregion
}
