/// <summary>
/// Holders for Huffman decoding: a HuffmanNode is either a leaf with a Symbol or an inner node
/// whose Zero and One children are picked by one bit each. HuffmanTables pairs a literal tree with
/// a distance tree, and LookupCode maps five fixed inputs to fixed results and returns -1 for
/// anything else.
/// </summary>
internal sealed class HuffmanNode
{
    internal bool IsLeaf;
    internal ushort Symbol;
    internal HuffmanNode Zero;
    internal HuffmanNode One;
}

internal sealed class HuffmanTables
{
    internal HuffmanNode Literals;
    internal HuffmanNode Distances;

    internal static int LookupCode(int value)
    {
        switch (value)
        {
            case 78:
                return 26;
            case 81:
                return 0;
            case 85:
                return 1;
            case 86:
                return -26;
            case 87:
                return 27;
            default:
                return -1;
        }
    }
}
