/// <summary>
/// Node of a Huffman tree.
/// </summary>
internal sealed class HuffmanNode
{
  #region Fields

  /// <summary>
  /// Leaves carry a decoded symbol; inner nodes branch on one bit, where 1 goes right and 0 goes
  /// left.
  /// </summary>
  internal bool isLeaf;
  internal ushort symbol;
  internal HuffmanNode left;
  internal HuffmanNode right;

  #endregion
}
