/// <summary>
/// Pairs the Huffman tree for literal/length symbols with the tree for match distances.
/// </summary>
internal sealed class BlockTables
{
  #region Fields

  internal HuffmanNode LengthTable;

  internal HuffmanNode DistanceTable;

  #endregion
}
