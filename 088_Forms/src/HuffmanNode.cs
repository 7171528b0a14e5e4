/// <summary>
/// Binary tree node for bit-by-bit decoding: leaves hold Symbol, while inner nodes branch to Left
/// on 0 and Right on 1.
/// </summary>
internal sealed class HuffmanNode
{
  #region Instance Fields

  internal bool IsLeaf;

  internal ushort Symbol;

  internal HuffmanNode Left;

  internal HuffmanNode Right;

  #endregion
}
