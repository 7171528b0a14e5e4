/// <summary>
/// Holds one symbol's Huffman code and its bit length; arrays of it are indexed by symbol.
/// </summary>
internal struct HuffmanEntry
{
    public int Code;
    public int Length;
}
