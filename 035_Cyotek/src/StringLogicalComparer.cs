/*
 * Orders strings so that runs of digits compare by numeric value, for example "file2" before
 * "file10", while other characters compare one by one. The static Compare(s1, s2, zeroesFirst)
 * holds the algorithm. It hands each pair of digit runs to compareTraverse, which measures the
 * runs with findAllDigits and moves both positions to each run's last digit. The shared Default
 * and DefaultZeroesFirst instances and the interface methods supply the zeroesFirst flag and
 * forward string pairs to it.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Cyotek
{
  /// <summary>
  /// Compares strings with support for numeric components.
  /// </summary>
  public sealed class StringLogicalComparer : IComparer, IComparer<string>
  {
    #region Static Fields

    private static readonly StringLogicalComparer _default = new StringLogicalComparer();
    
    private static readonly StringLogicalComparer _defaultZeroesFirst = new StringLogicalComparer(true);

    #endregion

    #region Instance Fields

    /// <summary>
    /// If <c>true</c> then when comparing substrings with equal numeric value, the substring with the fewest leading zeroes will be ordered lower.
    /// </summary>
    /// <remarks>Ordinarily numerically equal substrings, such as 013 and 13, will evaluate to 0. Turning this flag on will order the substrings by the number of leading zeros.</remarks>
    private readonly bool _zeroesFirst;

    #endregion

    #region Constructors

    public StringLogicalComparer()
    {
    }

    public StringLogicalComparer(bool zeroesFirst) : this()
    {
      _zeroesFirst = zeroesFirst;
    }
    #endregion

    #region Static Properties

    public static StringLogicalComparer Default
    {
      get { return _default; }
    }

    /// <summary>
    /// Gets a comparer where when comparing substrings with equal numeric value, the substring with the fewest leading zeroes will be ordered lower.
    /// </summary>
    public static StringLogicalComparer DefaultZeroesFirst
    {
      get { return _defaultZeroesFirst; }
    }

    #endregion

    #region Static Methods

    public static int Compare(string s1, string s2)
    {
      return StringLogicalComparer.Compare(s1, s2, false);
    }

    public static int Compare(string s1, string s2, bool zeroesFirst)
    {
      bool isDigit1;
      bool isDigit2;

      // A null string sorts before any non-null one, and then an empty string sorts before any
      // non-empty one.
      if (s1 == null && s2 == null)
        return 0;
      if (s1 == null)
        return -1;
      if (s2 == null)
        return 1;

      if (s1.Length <= 0 && s2.Length <= 0)
        return 0;
      if (s1.Length <= 0)
        return -1;
      if (s2.Length <= 0)
        return 1;

      // Only the first character is tested here, with IsLetterOrDigit. A string starting with a
      // letter or digit sorts after one starting with any other character, whatever follows.
      isDigit1 = char.IsLetterOrDigit(s1[0]);
      isDigit2 = char.IsLetterOrDigit(s2[0]);

      if (isDigit1 && !isDigit2)
        return 1;
      if (!isDigit1 && isDigit2)
        return -1;

      int pos1, pos2, comp;

      pos1 = 0;
      pos2 = 0;

      while (true)
      {
        char left;
        char right;

        left = s1[pos1];
        right = s2[pos2];

        isDigit1 = char.IsDigit(left);
        isDigit2 = char.IsDigit(right);

        // For two non-digits, letters compare case-insensitively under the invariant culture, two
        // non-letters compare by char code, and a non-letter sorts before a letter.
        if (!isDigit1 && !isDigit2)
        {
          bool isLetter1;
          bool isLetter2;

          isLetter1 = char.IsLetter(left);
          isLetter2 = char.IsLetter(right);

          if (isLetter1 && isLetter2)
          {
            comp = string.Compare(left.ToString(), right.ToString(), StringComparison.InvariantCultureIgnoreCase);
            if (comp != 0)
              return comp;
          }
          else if (!isLetter1 && !isLetter2)
          {
            comp = left.CompareTo(right);

            if (comp != 0)
              return comp;
          }
          else
          {
            if (!isLetter1)
              return -1;

            return 1;
          }
        }
        else if (isDigit1 && isDigit2)
        {
          // compareTraverse leaves pos1 and pos2 on the last digit of each run, so the increments
          // below step past runs of different lengths.
          comp = StringLogicalComparer.compareTraverse(s1, ref pos1, s2, ref pos2, zeroesFirst);
          if (comp != 0)
            return comp;
        }
        else
        {
          // A digit sorts before a non-digit at the same position, so "a1" comes before "ab".
          if (isDigit1)
            return -1;

          return 1;
        }

        pos1 += 1;
        pos2 += 1;

        // If one string ends first with everything else equal, it sorts first, so "ab" precedes
        // "abc".
        if (pos1 >= s1.Length && pos2 >= s2.Length)
          return 0;

        if (pos1 >= s1.Length)
          return -1;

        if (pos2 >= s2.Length)
          return 1;
      }
    }

    /// <summary>
    /// Compares two digit runs in stages. With zeroesFirst, the run with more leading zeros returns
    /// -1 before the values are looked at. Otherwise fewer significant digits means smaller, then
    /// the significant digits compare one by one, and for equal values the longer run returns -1.
    /// For example, "13" against "013" reaches the final length check, 2 against 3, and returns 1.
    /// </summary>
    private static int compareTraverse(string s1, ref int pos1, string s2, ref int pos2, bool zeroesFirst)
    {
      int r1, r2, s1End, s2End;

      findAllDigits(s1, pos1, out s1End, out r1);
      findAllDigits(s2, pos2, out s2End, out r2);

      int start1;
      int start2;

      start1 = pos1;
      pos1 = s1End - 1;
      start2 = pos2;
      pos2 = s2End - 1;

      int lofzr;
      int lofzs;

      if (zeroesFirst)
      {
        lofzr = r1 - start1;
        lofzs = r2 - start2;

        if (lofzr > lofzs)
          return -1;
        if (lofzr < lofzs)
          return 1;
      }

      int left;
      int right;

      left = s1End - r1;
      right = s2End - r2;
      if (left < right)
        return -1;
      if (left > right)
        return 1;

      int s1Offset;
      int s2Offset;

      s1Offset = r1;
      s2Offset = r2;

      // The significant lengths are equal here, so s2Offset stays in range while s1Offset walks to
      // pos1.
      while (s1Offset <= pos1)
      {
        int result;

        result = s1[s1Offset].CompareTo(s2[s2Offset]);
        if (result != 0)
          return result;

        s1Offset++;
        s2Offset++;
      }

      lofzr = s1End - start1;
      lofzs = s2End - start2;
      if (lofzr == lofzs)
        return 0;
      if (lofzr > lofzs)
        return -1;

      return 1;
    }

    /// <summary>
    /// Expects str[pos] to be a digit. end becomes the index just past the run, and firstNonZero
    /// the index of its first non-zero digit, or end if the run is all zeros. For "x007y" at pos 1,
    /// end is 4 and firstNonZero is 3.
    /// </summary>
    private static void findAllDigits(string str, int pos, out int end, out int firstNonZero)
    {
      bool firstFound;

      firstNonZero = pos;
      end = pos;
      firstFound = true;

      while (char.IsDigit(str, end))
      {
        if (firstFound && str[end].Equals('0'))
          firstNonZero++;
        else
          firstFound = false;

        end++;

        // Stops at the end of the string, because char.IsDigit(str, end) throws for an index past
        // it.
        if (end >= str.Length)
          break;
      }
    }

    #endregion

    #region Interface Implementations

    /// <inheritdoc />
    public int Compare(object x, object y)
    {
      if (x == null && y == null)
        return 0;
      if (x == null)
        return -1;
      if (y == null)
        return 1;

      // A string paired with a non-string also falls through to Comparer.Default.
      if (x is string && y is string)
        return StringLogicalComparer.Compare((string)x, (string)y, _zeroesFirst);

      // In case we are given two non-strings, see if they have their own compare implementation.
      return Comparer.Default.Compare(x, y);
    }

    /// <inheritdoc />
    int IComparer<string>.Compare(string s1, string s2)
    {
      return StringLogicalComparer.Compare(s1, s2, _zeroesFirst);
    }
    #endregion
  }
}
