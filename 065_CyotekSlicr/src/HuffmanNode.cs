/// <summary>
/// Binary decoding tree node: inner nodes branch on one bit via Zero and One, leaves carry Symbol.
/// </summary>
internal sealed class HuffmanNode
{
  #region Fields

  internal bool IsLeaf;

  internal ushort Symbol;

  internal HuffmanNode Zero;

  internal HuffmanNode One;

  #endregion
}
