/// <summary>
/// Decoding tree node: inner nodes branch on a bit, leaves carry Symbol.
/// </summary>
internal sealed class HuffmanNode
{
    internal bool IsLeaf;
    internal ushort Symbol;
    internal HuffmanNode Zero;
    internal HuffmanNode One;
}
