/// <summary>
/// Decoding-tree node: bit 0 goes Left, 1 goes Right, and leaves hold the symbol.
/// </summary>
internal sealed class HuffmanNode
{
  internal bool IsLeaf;
  internal ushort Value;
  internal HuffmanNode Left;
  internal HuffmanNode Right;
}
