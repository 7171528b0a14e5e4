/// <summary>
/// Decoding tree node: a leaf holds Symbol; otherwise Left follows bit 0 and Right follows bit 1.
/// </summary>
internal sealed class HuffmanNode
{
  #region Fields

  internal bool IsLeaf;

  internal ushort Symbol;

  internal HuffmanNode Left;

  internal HuffmanNode Right;

  #endregion
}
