/// <summary>
/// Roots for decoding literal/length symbols and distance symbols.
/// </summary>
internal sealed class HuffmanTree
{
    internal HuffmanNode LiteralRoot;
    internal HuffmanNode DistanceRoot;
}
