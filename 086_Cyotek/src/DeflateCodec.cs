/*
 * Supplies shared tables and helpers for Deflate Huffman coding: fixed and canonical codes,
 * decoding trees, lookups for length and distance symbols, limiting of code lengths, and
 * run-length coding of code-length sequences. Frequencies go through LimitLengths to give
 * per-symbol lengths. BuildSymbols turns those lengths into canonical codes, and BuildTrees turns
 * the codes into binary trees that are walked one bit at a time. The static constructor fills the
 * fixed literal and distance tables and their trees once, before any static member is used.
 * ComputeCost and ComputeFixedCost let a caller compare dynamic and fixed code sizes for the same
 * frequencies.
 */
using System;

internal sealed class DeflateCodec
{
  #region Static Fields

  /// <summary>
  /// Fixed distance codes: all 32 symbols use 5 bits, and each code equals its symbol.
  /// </summary>
  internal static StaticHuffmanTable[] FixedDistanceSymbols;

  /// <summary>
  /// Fixed literal/length codes for symbols 0-287, filled by the static constructor.
  /// </summary>
  internal static StaticHuffmanTable[] FixedLiteralSymbols;

  /// <summary>
  /// Decoding trees built once from the two fixed tables and shared by every caller.
  /// </summary>
  internal static HuffmanTrees FixedTrees;

  /// <summary>
  /// The base offsets used to find an actual distance.
  /// </summary>
  internal static readonly int[] DistanceBase =
  {
    1,
    2,
    3,
    4,
    5,
    7,
    9,
    13,
    17,
    25,
    33,
    49,
    65,
    97,
    129,
    193,
    257,
    385,
    513,
    769,
    1025,
    1537,
    2049,
    3073,
    4097,
    6145,
    8193,
    12289,
    16385,
    24577
  };

  /// <summary>
  /// The additional bits required to find the real distance.
  /// </summary>
  internal static readonly int[] DistanceExtraBits =
  {
    0,
    0,
    0,
    0,
    1,
    1,
    2,
    2,
    3,
    3,
    4,
    4,
    5,
    5,
    6,
    6,
    7,
    7,
    8,
    8,
    9,
    9,
    10,
    10,
    11,
    11,
    12,
    12,
    13,
    13
  };

  /// <summary>
  /// The offset for each code.
  /// </summary>
  internal static readonly int[] LengthBase =
  {
    3,
    4,
    5,
    6,
    7,
    8,
    9,
    10,
    11,
    13,
    15,
    17,
    19,
    23,
    27,
    31,
    35,
    43,
    51,
    59,
    67,
    83,
    99,
    115,
    131,
    163,
    195,
    227,
    258
  };

  /// <summary>
  /// The bits required to generate length codes.
  /// </summary>
  internal static readonly int[] LengthExtraBits =
  {
    0,
    0,
    0,
    0,
    0,
    0,
    0,
    0,
    1,
    1,
    1,
    1,
    2,
    2,
    2,
    2,
    3,
    3,
    3,
    3,
    4,
    4,
    4,
    4,
    5,
    5,
    5,
    5,
    0
  };

  /// <summary>
  /// The order in which we must map the alphabets.
  /// </summary>
  internal static readonly int[] CodeLengthOrder =
  {
    16,
    17,
    18,
    0,
    8,
    7,
    9,
    6,
    10,
    5,
    11,
    4,
    12,
    3,
    13,
    2,
    14,
    1,
    15
  };

  #endregion

  #region Constructors

  static DeflateCodec()
  {
    FixedLiteralSymbols = new StaticHuffmanTable[288];
    FixedDistanceSymbols = new StaticHuffmanTable[32];

    // The values are canonical for these lengths. The 24 seven-bit codes (symbols 256-279) take
    // 0-23. The 8-bit codes start at (0+24)<<1 = 48 for symbols 0-143 and continue at 192 for
    // symbols 280-287. The 9-bit codes start at (48+152)<<1 = 400. This matches what
    // AssignCanonicalCodes would produce.
    for (int i = 0; i <= 143; i++)
    {
      FixedLiteralSymbols[i].Value = 48 + i;
      FixedLiteralSymbols[i].Bits = 8;
    }

    for (int i = 144; i <= 255; i++)
    {
      FixedLiteralSymbols[i].Value = 400 + i - 144;
      FixedLiteralSymbols[i].Bits = 9;
    }

    for (int i = 256; i <= 279; i++)
    {
      FixedLiteralSymbols[i].Value = i - 256;
      FixedLiteralSymbols[i].Bits = 7;
    }

    for (int i = 280; i <= 287; i++)
    {
      FixedLiteralSymbols[i].Value = 192 + i - 280;
      FixedLiteralSymbols[i].Bits = 8;
    }

    for (int i = 0; i <= 31; i++)
    {
      FixedDistanceSymbols[i].Value = i;
      FixedDistanceSymbols[i].Bits = 5;
    }

    FixedTrees = BuildTrees(FixedLiteralSymbols, FixedDistanceSymbols);
  }

  public DeflateCodec()
  {
  }

  #endregion

  #region Static Methods

  /// <summary>
  /// Returns the bits taken by the coded symbols alone (frequency times code length), with no extra
  /// bits or header. lengths needs at least as many entries as frequencies. For frequencies {3,1}
  /// and lengths {1,2}, the cost is 3*1 + 1*2 = 5.
  /// </summary>
  internal static int ComputeCost(int[] frequencies, int[] lengths)
  {
    int num;

    num = 0;

    for (int symbol = 0; symbol < frequencies.Length; symbol++)
    {
      num += frequencies[symbol] * lengths[symbol];
    }

    return num;
  }

  /// <summary>
  /// Computes the same sum against the fixed tables, so literalFrequencies may have at most 288
  /// entries and distanceFrequencies at most 32. Extra bits are not counted.
  /// </summary>
  internal static int ComputeFixedCost(int[] literalFrequencies, int[] distanceFrequencies)
  {
    int num;

    num = 0;

    for (int symbol = 0; symbol < literalFrequencies.Length; symbol++)
    {
      num += literalFrequencies[symbol] * FixedLiteralSymbols[symbol].Bits;
    }

    for (int symbol = 0; symbol < distanceFrequencies.Length; symbol++)
    {
      num += distanceFrequencies[symbol] * FixedDistanceSymbols[symbol].Bits;
    }

    return num;
  }

  /// <summary>
  /// Copies the lengths into a fresh table with every Value at 0, then assigns canonical codes. A
  /// symbol of length 0 stays unused with Value 0.
  /// </summary>
  internal static StaticHuffmanTable[] BuildSymbols(int[] bits)
  {
    StaticHuffmanTable[] table;

    table = new StaticHuffmanTable[bits.Length];

    for (int bitSymbol = 0; bitSymbol < bits.Length; bitSymbol++)
    {
      table[bitSymbol].Bits = bits[bitSymbol];
    }

    AssignCanonicalCodes(table);

    return table;
  }

  /// <summary>
  /// Generates a canonical encoding for each literal
  /// </summary>
  internal static void AssignCanonicalCodes(StaticHuffmanTable[] lit)
  {
    // Requires a non-empty table; the longest length sets the size of the per-length arrays.
    int maxBits = lit[0].Bits;

    for (int i = 1; i < lit.Length; i++)
    {
      if (lit[i].Bits > maxBits)
      {
        maxBits = lit[i].Bits;
      }
    }

    int[] counts;
    counts = new int[maxBits + 1];

    for (int i = 0; i < lit.Length; i++)
    {
      counts[lit[i].Bits]++;
    }

    int[] temp;
    temp = new int[maxBits + 1];

    int code = 0;

    // Unused symbols of length 0 must not take code space, or they would shift the first 1-bit
    // code.
    counts[0] = 0;

    // temp[bits] becomes the first code of each length: the previous first code plus the count at
    // the previous length, shifted left. For lengths {2,1,3,3}, the first codes are 0, 2 and 6.
    for (int bits = 1; maxBits >= bits; bits++)
    {
      code = (code + counts[bits - 1]) << 1;
      temp[bits] = code;
    }

    // Symbols of the same length get consecutive codes in symbol order. In the example above, the
    // four symbols receive 2 (10), 0 (0), 6 (110) and 7 (111).
    for (int i = 0; i < lit.Length; i++)
    {
      if (lit[i].Bits != 0)
      {
        lit[i].Value = temp[lit[i].Bits];
        temp[lit[i].Bits]++;
      }
    }
  }

  /// <summary>
  /// Builds the literal and distance trees independently; the first parameter holds literal/length
  /// codes, not bare lengths.
  /// </summary>
  internal static HuffmanTrees BuildTrees(StaticHuffmanTable[] lengths, StaticHuffmanTable[] distances)
  {
    HuffmanTrees tree;

    tree = new HuffmanTrees
    {
      LiteralTree = BuildTree(lengths),
      DistanceTree = BuildTree(distances),
    };

    return tree;
  }

  /// <summary>
  /// Gathers only the symbols with a nonzero length, keeping each symbol index beside its code,
  /// then splits them recursively, starting from the empty prefix.
  /// </summary>
  internal static HuffmanNode BuildTree(StaticHuffmanTable[] table)
  {
    int count;
    SymbolEntry[] nodes;
    HuffmanNode tree;

    nodes = new SymbolEntry[table.Length];
    count = 0;

    for (int i = 0; i < table.Length; i++)
    {
      if (table[i].Bits > 0)
      {
        SymbolEntry entry;

        entry = default(SymbolEntry);
        entry.Code = table[i];
        entry.Symbol = (ushort)i;

        nodes[count++] = entry;
      }
    }

    tree = BuildSubtree(nodes, count, 0, 0);

    return tree;
  }

  /// <summary>
  /// Every entry passed in shares the prefix code, which is bits wide. An entry whose whole code
  /// equals the prefix makes this node a leaf. Other entries are split on their next bit below the
  /// prefix: zeros go Left and ones go Right. For code 110 (Bits 3) at prefix 1, the shift is 1 and
  /// (6&gt;&gt;1)&amp;1 = 1, so it goes right. At prefix 11 its bit is 0, so it goes left and
  /// becomes a leaf.
  /// </summary>
  private static HuffmanNode BuildSubtree(SymbolEntry[] nodes, int length, int code, int bits)
  {
    HuffmanNode tree;
    SymbolEntry[] zeros;
    SymbolEntry[] ones;
    int oneIndex;
    int zeroIndex;
    SymbolEntry node;

    zeros = new SymbolEntry[length];
    ones = new SymbolEntry[length];
    tree = new HuffmanNode();
    tree.IsLeaf = false;
    zeroIndex = 0;
    oneIndex = 0;

    for (int i = 0; i < length; i++)
    {
      node = nodes[i];

      if (node.Code.Bits == bits && node.Code.Value == code)
      {
        tree.IsLeaf = true;
        tree.Symbol = node.Symbol;
      }
      else if ((node.Code.Value >> (node.Code.Bits - bits - 1) & 1) == 0)
      {
        zeros[zeroIndex++] = node;
      }
      else
      {
        ones[oneIndex++] = node;
      }
    }

    // A side with no codes keeps a null child, for example the Right child of a tree holding only
    // the 1-bit code 0.
    if (!tree.IsLeaf)
    {
      if (zeroIndex > 0)
      {
        tree.Left = BuildSubtree(zeros, zeroIndex, code << 1, bits + 1);
      }

      if (oneIndex > 0)
      {
        tree.Right = BuildSubtree(ones, oneIndex, code << 1 | 1, bits + 1);
      }
    }

    return tree;
  }

  /// <summary>
  /// symbol must be 257-285. For example, 266 maps to index 9: base 13 with 1 extra bit, which
  /// covers lengths 13 and 14.
  /// </summary>
  internal static void GetLengthCode(int symbol, out int baseLength, out int extraBits)
  {
    baseLength = LengthBase[symbol - 257];
    extraBits = LengthExtraBits[symbol - 257];
  }

  /// <summary>
  /// Finds the largest LengthBase entry not above length. On a miss the search returns the
  /// complement of the insertion point, so ~result - 1 is the entry before it. Length 14 misses at
  /// insertion point 10, giving index 9, symbol 266, extraLength 1 and 1 extra bit. Length 258 hits
  /// index 28 exactly, giving symbol 285 with no extra bits.
  /// </summary>
  internal static void GetLengthCodeDetail(int length, out int symbol, out int extraLength, out int extraBits)
  {
    int compareResult;

    compareResult = Array.BinarySearch(LengthBase, length);

    if (compareResult < 0)
    {
      compareResult = ~compareResult - 1;
    }

    symbol = compareResult + 257;
    extraLength = length - LengthBase[compareResult];
    extraBits = LengthExtraBits[compareResult];
  }

  /// <summary>
  /// Uses the same search over DistanceBase, with the index itself as the symbol. Distance 100
  /// lands on base 97 at index 13, giving symbol 13, extraDistance 3 and 5 extra bits.
  /// </summary>
  internal static void GetDistanceCode(int distance, out int symbol, out int extraDistance, out int extraBits)
  {
    int compareResult;

    compareResult = Array.BinarySearch(DistanceBase, distance);

    if (compareResult < 0)
    {
      compareResult = ~compareResult - 1;
    }

    symbol = compareResult;
    extraDistance = distance - DistanceBase[compareResult];
    extraBits = DistanceExtraBits[compareResult];
  }

  /// <summary>
  /// The returned lengths are indexed by symbol, and 0 marks a symbol whose frequency is zero.
  /// </summary>
  internal static int[] LimitLengths(int[] frequencies, int maxBits)
  {
    return LengthLimiter.ComputeLimitedLengths(frequencies, maxBits);
  }

  /// <summary>
  /// 15 is the longest code length Deflate allows for literal/length and distance codes.
  /// </summary>
  internal static int[] LimitLengthsTo15(int[] frequencies)
  {
    return LengthLimiter.ComputeLimitedLengths(frequencies, 15);
  }

  /// <summary>
  /// Code-length symbols 16, 17 and 18 are repeat codes followed by 2, 3 and 7 extra bits; symbols
  /// 0-15 are plain lengths with no extra bits.
  /// </summary>
  internal static int GetCodeLengthExtraBits(int bits)
  {
    switch (bits)
    {
      case 16: return 2;
      case 17: return 3;
      case 18: return 7;
      default: return 0;
    }
  }

  /// <summary>
  /// Produces a flat sequence in which each 16, 17 or 18 is followed by its extra-bit value, not
  /// yet bit-packed; every other entry is a literal length. Only codeLengths[offset] through
  /// codeLengths[offset+items-1] are read.
  /// </summary>
  internal static int[] RunLengthEncodeLengths(int[] codeLengths, int offset, int items)
  {
    int i;
    int code;
    int codeBits;
    int repeat;
    IntList result;

    result = new IntList();
    i = 0;

    while (i < items)
    {
      if (codeLengths[offset + i] == 0)
      {
        codeBits = 0;

        // Counts the zero run starting here, capped at 138, the most one 18 can carry (11 + 127).
        do
        {
          codeBits++;
        } while (i + codeBits < items && codeBits < 138 && codeLengths[offset + i + codeBits] == 0);

        // Runs of 1-2 zeros are written literally. Runs of 3-10 become 17 with count-3 (0-7, which
        // fits 3 bits). Runs of 11-138 become 18 with count-11 (0-127, which fits 7 bits).
        if (codeBits < 3)
        {
          if (codeBits >= 1)
          {
            result.Add(0);
          }

          if (codeBits >= 2)
          {
            result.Add(0);
          }
        }
        else if (codeBits < 11)
        {
          result.Add(17);
          result.Add(codeBits - 3);
        }
        else
        {
          result.Add(18);
          result.Add(codeBits - 11);
        }

        i += codeBits;
      }
      else
      {
        // A nonzero length is always written once; up to 6 following copies of it can then be
        // folded into a single 16.
        code = codeLengths[offset + i++];
        result.Add(code);

        repeat = 0;

        while (i + repeat < items && repeat < 6 && codeLengths[offset + i + repeat] == code)
        {
          repeat++;
        }

        // With fewer than 3 copies, nothing is consumed and the copies are written on later
        // passes. Eight 5s give 5, 16, 3 (six copies), then a lone 5.
        if (repeat >= 3)
        {
          result.Add(16);
          result.Add(repeat - 3);

          i += repeat;
        }
      }
    }

    return result.ToArray();
  }

  #endregion

  #region Nested Types

  /// <summary>
  /// Turns symbol frequencies into code lengths no longer than maxBits by running package-merge on
  /// the nonzero frequencies.
  /// </summary>
  private sealed class LengthLimiter
  {
    /// <summary>
    /// Sorts the frequencies ascending while carrying their symbol indices, skips the zero ones,
    /// solves for the rest in sorted order, then maps the lengths back to symbols. With no used
    /// symbols, every length is 0. A single used symbol gets length 1, so it still has a code.
    /// </summary>
    internal static int[] ComputeLimitedLengths(int[] frequencies, int maxBits)
    {
      int[] symbols;
      int[] sortedFrequencies;
      int[] usedFrequencies;
      int[] lengths;
      int[] result;
      int firstUsed;

      symbols = new int[frequencies.Length];
      sortedFrequencies = new int[frequencies.Length];

      for (int i = 0; i < symbols.Length; i++)
      {
        symbols[i] = i;
      }

      // Sorting a copy leaves the caller's array untouched; symbols is reordered alongside it as
      // the sort's item array.
      Array.Copy(frequencies, sortedFrequencies, frequencies.Length);
      Array.Sort(sortedFrequencies, symbols);

      firstUsed = 0;

      while (firstUsed < sortedFrequencies.Length && sortedFrequencies[firstUsed] == 0)
      {
        firstUsed++;
      }

      usedFrequencies = new int[sortedFrequencies.Length - firstUsed];
      Array.Copy(sortedFrequencies, firstUsed, usedFrequencies, 0, usedFrequencies.Length);

      if (usedFrequencies.Length == 0)
      {
        lengths = new int[0];
      }
      else if (usedFrequencies.Length == 1)
      {
        lengths = new[] { 1 };
      }
      else
      {
        lengths = PackageMerge(usedFrequencies, maxBits);
      }

      result = new int[frequencies.Length];

      for (int i = 0; i < lengths.Length; i++)
      {
        result[symbols[i + firstUsed]] = lengths[i];
      }

      return result;
    }

    /// <summary>
    /// weights must be sorted ascending. Level 0 is the weights themselves. Each higher level
    /// merges the weights with pairwise sums (packages) of the level below, and an odd last item
    /// stays unpaired.
    /// </summary>
    private static int[] PackageMerge(int[] weights, int maxBits)
    {
      int[][] levels;
      int[] packages;
      int[] merged;
      int[] lengths;
      int symbolCount;
      int remaining;

      symbolCount = weights.Length;
      levels = new int[maxBits][];
      levels[0] = weights;

      packages = new int[weights.Length / 2];

      for (int i = 0; i < packages.Length; i++)
      {
        packages[i] = weights[i * 2] + weights[i * 2 + 1];
      }

      for (int level = 1; level < maxBits; level++)
      {
        merged = Merge(packages, weights);
        levels[level] = merged;

        packages = new int[merged.Length / 2];

        for (int i = 0; i < packages.Length; i++)
        {
          packages[i] = merged[i * 2] + merged[i * 2 + 1];
        }
      }

      lengths = new int[symbolCount];
      remaining = symbolCount - 1;

      // Walks from the top level down, starting with the first 2*(n-1) items. Each weight seen
      // adds 1 to its symbol's length, and the number of packages seen sets how many pairs to take
      // at the next level down. For weights 1,1,2,4 and maxBits 3, the top level is
      // 1,1,2,2,4,4,10. Its first 6 items hold 4 weights and 2 packages; the next level gives 3
      // weights and 1 package, and the bottom gives 2 weights. The lengths are 3,3,2,1.
      for (int level = maxBits - 1; level >= 0; level--)
      {
        int[] items;
        int packageCount;
        int symbol;

        items = levels[level];
        packageCount = 0;
        symbol = 0;

        for (int i = 0; i < remaining * 2; i++)
        {
          // Weights are recognised by value, in ascending order. This relies on Merge placing a
          // weight before any package of equal value.
          if (symbol < weights.Length && weights[symbol] == items[i])
          {
            lengths[symbol]++;
            symbol++;
          }
          else
          {
            packageCount++;
          }
        }

        remaining = packageCount;
      }

      return lengths;
    }

    /// <summary>
    /// Two-way merge of sorted arrays; on ties, the item from array2 comes first.
    /// </summary>
    private static int[] Merge(int[] array1, int[] array2)
    {
      int[] result;
      int current, j, total;

      result = new int[array1.Length + array2.Length];
      current = 0;
      j = 0;
      total = 0;

      while (current < array1.Length && j < array2.Length)
      {
        if (array1[current] < array2[j])
        {
          result[total++] = array1[current++];
        }
        else
        {
          result[total++] = array2[j++];
        }
      }

      while (current < array1.Length)
      {
        result[total++] = array1[current++];
      }

      while (j < array2.Length)
      {
        result[total++] = array2[j++];
      }

      return result;
    }
  }

  /// <summary>
  /// Keeps a symbol's index next to its code, so the index survives the filtering out of unused
  /// symbols.
  /// </summary>
  private struct SymbolEntry
  {
    internal StaticHuffmanTable Code;

    internal ushort Symbol;
  }

  #endregion
}
