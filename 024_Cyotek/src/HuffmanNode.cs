/// <summary>
/// Node of a binary decoding tree; Left follows a 0 bit, Right a 1 bit, and leaves carry Symbol.
/// </summary>
internal sealed class HuffmanNode
{
    internal bool IsLeaf;
    internal ushort Symbol;
    internal HuffmanNode Left;
    internal HuffmanNode Right;
}
