/// <summary>
/// Decode-tree node: bit 1 follows One, bit 0 Zero; leaves hold Symbol.
/// </summary>
internal sealed class HuffmanNode
{
	internal bool IsLeaf;

	internal ushort Symbol;

	internal HuffmanNode Zero;

	internal HuffmanNode One;
}
