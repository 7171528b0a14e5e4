/// <summary>
/// Decoding-tree node: inner nodes branch on one bit, and leaves carry a symbol.
/// </summary>
internal sealed class HuffmanNode
{
  #region Fields

  internal bool IsLeaf;

  internal ushort Symbol;

  internal HuffmanNode ZeroChild;

  internal HuffmanNode OneChild;

  #endregion
}
