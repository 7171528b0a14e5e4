/// <summary>
/// Pairs the literal/length tree with the distance tree that a compressed block decodes with.
/// </summary>
internal sealed class HuffmanTrees {
    internal HuffmanNode Literals;
    internal HuffmanNode Distances;

    public HuffmanTrees() { }
}
