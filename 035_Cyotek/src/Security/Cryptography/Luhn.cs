using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;

namespace Cyotek.Security.Cryptography
{
  /// <summary>
  /// Luhn Algorithm class.
  /// </summary>
  public static class Luhn
  {
    #region Public Methods

    /// <summary>
    /// Generates the specified length.
    /// </summary>
    /// <param name="length">The length.</param>
    public static string Generate(int length)
    {
      return Luhn.Generate(string.Empty, length, 0);
    }

    /// <summary>
    /// Generates the specified length.
    /// </summary>
    /// <param name="length">The length.</param>
    /// <param name="groupSize">Size of the group.</param>
    public static string Generate(int length, int groupSize)
    {
      return Luhn.Generate(string.Empty, length, groupSize);
    }

    /// <summary>
    /// Generates the specified prefix.
    /// </summary>
    /// <param name="prefix">The prefix.</param>
    /// <param name="length">The length.</param>
    /// <exception cref="System.ArgumentException">Prefix string too long</exception>
    public static string Generate(string prefix, int length)
    {
      return Luhn.Generate(prefix, length, 0);
    }

    /// <summary>
    /// Generates the specified prefix.
    /// </summary>
    /// <param name="prefix">The prefix.</param>
    /// <param name="length">The length.</param>
    /// <param name="groupSize">Size of the group.</param>
    /// <exception cref="System.ArgumentException">Prefix string too long</exception>
    public static string Generate(string prefix, int length, int groupSize)
    {
      Random random;
      const int initialSize = 16;
      StringBuilder numberSb;
      List<int> numberSeq;
      int total;

      // At least two positions must remain after the prefix, one random digit and the check digit;
      // e.g. length 16 allows a prefix of up to 14 characters.
      if ((!string.IsNullOrEmpty(prefix)) && (prefix.Length > (length - 2)))
      {
        throw new ArgumentException("Prefix string too long", "prefix");
      }

      numberSb = StringBuilderCache.Acquire(initialSize);

      random = new Cyotek.Security.Cryptography.MersenneTwister();

      numberSeq = new List<int>();

      // write prefix if available and pre-populate our sequence numbers
      if (!string.IsNullOrEmpty(prefix))
      {
        numberSb.Append(prefix);
        foreach (char c in prefix)
        {
          // Prefix characters must be digits, since Convert.ToInt32 throws FormatException
          // otherwise. Inserting at the front keeps numberSeq ordered right to left.
          numberSeq.Insert(0, Convert.ToInt32(c.ToString(System.Globalization.CultureInfo.InvariantCulture)));
        }
      }

      // "Add" rest of the number with random digits
      while (numberSb.Length < length - 1)
      {
        int digit;

        // NextDouble is below 1, so the digit is always 0 to 9.
        digit = (int)Math.Floor(random.NextDouble() * 10);
        numberSb.Append(digit);
        numberSeq.Insert(0, digit); // insert digits at front of sequence
      }

      // calc
      total = 0;
      // Index 0 is the digit next to the check digit, so the digits at even indices are the ones
      // doubled.
      for (int i = 0; i < length - 1; i += 2)
      {
        int num;

        // double a digit
        num = (int)numberSeq[i] * 2;
        // if product over 9, subtract 9
        if (num > 9) num -= 9;
        // update the total
        total = total + num;
        // the evens don't need to be worked
        // the odds just add total
        if (i != length - 2)
        {
          // When i is length - 2, no digit exists at i + 1, so the check above keeps this read in
          // range.
          total = total + (int)numberSeq[i + 1];
        }
      }
      // the algorithm:
      // Take total, find next number ending in zero for current number, subtract total
      total = Convert.ToInt32(((Math.Floor(total / (decimal)10) + 1) * 10 - total) % 10);

      // The check digit tops the total up to the next multiple of ten; e.g. total 67 gives 70 - 67
      // = 3, and total 70 gives 80 - 70 = 10, which % 10 turns into 0.
      numberSb.Append(total.ToString(System.Globalization.CultureInfo.InvariantCulture));

      if (groupSize > 0)
      {
        // Spaces are inserted from the right so earlier indices stay valid. Length 16 with group
        // size 4 inserts at 12, 8 and 4, giving "1234 5678 9012 3456", and i > 0 keeps a space off
        // the front.
        for (int i = length - groupSize; i > 0; i -= groupSize)
        {
          numberSb.Insert(i, " ");
        }
      }

      return StringBuilderCache.GetStringAndRelease(numberSb);
    }

    /// <summary>
    /// Validates the specified number.
    /// </summary>
    /// <param name="number">A number.</param>
    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
    public static bool IsValid(string number)
    {
      int length;
      int sum;
      int alt;
      bool flag;

      // number must not be null.
      length = number.Length;
      sum = 0;
      alt = 0;
      flag = true;

      for (int i = length - 1; i >= 0; i--)
      {
        string k = number.Substring(i, 1);

        // Spaces are skipped, so grouped output from Generate validates as is; any other non-digit
        // makes the result false.
        if (k != " ")
        {
          int j;
          if (!int.TryParse(k, out j))
          {
            flag = false;
            break;
          }

          // alt counts only digits, so the rightmost (check) digit is not doubled and every second
          // digit left of it is; e.g. "059" gives 9 + (10 - 9) + 0 = 10, which is valid.
          if (alt % 2 != 0)
          {
            j = j * 2;
            if (j > 9) j -= 9;
          }

          alt++;
          sum = sum + j;
        }
      }

      if (flag == true)
      {
        flag = (sum % 10 == 0);
      }

      return flag;
    }

    #endregion
  }
}
