/// <summary>
/// Decoding-tree node: inner nodes branch on one bit through Zero and One, and leaves carry Symbol.
/// </summary>
internal sealed class HuffmanNode {
    internal bool IsLeaf;
    internal ushort Symbol;
    internal HuffmanNode Zero;
    internal HuffmanNode One;

    public HuffmanNode() { }
}
