/// <summary>
/// Pairs a symbol with the bit length of its Huffman code.
/// </summary>
internal struct HuffmanCode
{
  public int symbol;

  public int codeLength;
}
