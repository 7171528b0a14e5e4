/// <summary>
/// Holds the literal/length and distance decoding trees that one compressed block uses.
/// </summary>
internal sealed class HuffmanTrees
{
    internal HuffmanNode LiteralRoot;
    internal HuffmanNode DistanceRoot;
}
