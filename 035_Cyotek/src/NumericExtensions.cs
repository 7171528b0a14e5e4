#region Using Directives

using System;
using System.Globalization;
using System.Resources;

#endregion

namespace Cyotek
{
  /// <summary>
  /// Exposes general extension methods against the integer data types.
  /// </summary>
  public static class NumericExtensions
  {
    #region Public Static Methods

    /// <summary>
    /// Determines if the specified <see cref="T:System.Int32"/> value lies between the indicated minimum and maximum (inclusive).
    /// </summary>
    /// <param name="value">The value to test.</param>
    /// <param name="minimum">The minimum permitted value.</param>
    /// <param name="maximum">The maximum permitted value.</param>
    /// <returns><code>true</code> if <paramref name="value"/> lies between the indicated minimum and maximum (inclusive); otherwise <code>false</code>.</returns>
    /// <example>
    /// <code lang="cs" source="..\Code Snippets\Extensions\NumericExtender.cs" region="Between1" />
    /// <code lang="cs" source="..\Code Snippets\Extensions\NumericExtender.cs" region="Between2" />
    /// </example>
    public static bool Between(this int value, int minimum, int maximum)
    {
      // Both ends are inclusive. If minimum is greater than maximum, no value matches.
      return value >= minimum && value <= maximum;
    }

    /// <summary>
    /// Determines if the specified <see cref="T:System.Double"/> value lies between the indicated minimum and maximum (inclusive).
    /// </summary>
    /// <param name="value">The value to test.</param>
    /// <param name="minimum">The minimum permitted value.</param>
    /// <param name="maximum">The maximum permitted value.</param>
    /// <returns><code>true</code> if <paramref name="value"/> lies between the indicated minimum and maximum (inclusive); otherwise <code>false</code>.</returns>
    /// <example>
    /// <code lang="cs" source="..\Code Snippets\Extensions\NumericExtender.cs" region="BetweenDouble1" />
    /// <code lang="cs" source="..\Code Snippets\Extensions\NumericExtender.cs" region="BetweenDouble2" />
    /// </example>
    public static bool Between(this double value, double minimum, double maximum)
    {
      // NaN compares false with everything, so a NaN value or bound always gives false.
      return value >= minimum && value <= maximum;
    }

    /// <summary>
    /// Determines if the specified <see cref="T:System.Single"/> value lies between the indicated minimum and maximum (inclusive).
    /// </summary>
    /// <param name="value">The value to test.</param>
    /// <param name="minimum">The minimum permitted value.</param>
    /// <param name="maximum">The maximum permitted value.</param>
    /// <returns><code>true</code> if <paramref name="value"/> lies between the indicated minimum and maximum (inclusive); otherwise <code>false</code>.</returns>
    public static bool Between(this float value, float minimum, float maximum)
    {
      // As with the double overload, a NaN value or bound gives false.
      return value >= minimum && value <= maximum;
    }

    /// <summary>
    /// "Clamps" a number between two limiting boundaries.
    /// </summary>
    /// <param name="value">The value to clamp.</param>
    /// <param name="min">The minimum value.</param>
    /// <param name="max">The maximum value.</param>
    /// <returns>An value that is bound by the lower and upper limits specified by <paramref name="min" /> and <paramref name="max"/>.</returns>
    /// <example>
    /// <code lang="cs" source="..\Code Snippets\Extensions\NumericExtender.cs" region="Clamp1" />
    /// <code lang="cs" source="..\Code Snippets\Extensions\NumericExtender.cs" region="Clamp2" />
    /// </example>
    public static int Clamp(this int value, int min, int max)
    {
      // The upper bound is applied first, so when min > max the result is min. For example,
      // Clamp(5, 10, 3) becomes 3 and then 10.
      value = value > max ? max : value;
      value = value < min ? min : value;

      return value;
    }

    /// <summary>
    /// Returns the number of digits in a number, including any negative sign.
    /// </summary>
    /// <param name="value">The value to check.</param>
    /// <returns>Number of digits</returns>
    /// <example>
    /// <code lang="cs" source="..\Code Snippets\Extensions\NumericExtender.cs" region="DigitLength1" />
    /// <code lang="cs" source="..\Code Snippets\Extensions\NumericExtender.cs" region="DigitLength2" />
    /// </example>
    public static int DigitLength(this int value)
    {
      int digits;
      int number;

      // Math.Abs throws OverflowException for int.MinValue, so that value never reaches the digit
      // count.
      number = Math.Abs(value);

      // The magnitude is split in halves so that at most four comparisons are made. For example,
      // 123456 fails < 100000, passes < 10000000, then fails < 1000000, giving 6.
      if (number < 100000)
      {
        if (number < 100)
        {
          digits = number < 10 ? 1 : 2;
        }
        else if (number < 1000)
        {
          digits = 3;
        }
        else
        {
          digits = number < 10000 ? 4 : 5;
        }
      }
      else if (number < 10000000)
      {
        digits = number < 1000000 ? 6 : 7;
      }
      else if (number < 100000000)
      {
        digits = 8;
      }
      else
      {
        // int.MaxValue has 10 digits, so 10 is the most a magnitude can have.
        digits = number < 1000000000 ? 9 : 10;
      }

      // The sign counts as one digit, so -42 gives 3.
      if (value < 0)
      {
        digits++;
      }

      return digits;
    }

    /// <summary>
    /// Breaks out the bits in a <see cref="T:System.Byte"/> value in to component <see cref="T:System.Boolean"/> values.
    /// </summary>
    /// <param name="value">Specifies the original value</param>
    /// <returns>An array of 8 <see cref="T:System.Boolean"/> values.</returns>
    public static bool[] GetBits(this byte value)
    {
      // Index 0 is the least significant bit. For example, 5 gives true, false, true, then five
      // false values.
      return new[]
             {
               IsBitSet(value, 0),
               IsBitSet(value, 1),
               IsBitSet(value, 2),
               IsBitSet(value, 3),
               IsBitSet(value, 4),
               IsBitSet(value, 5),
               IsBitSet(value, 6),
               IsBitSet(value, 7),
             };
    }

    /// <summary>
    /// Indicates if a specific bit in a <see cref="T:System.Byte"/> value is set.
    /// </summary>
    /// <param name="value">Specifies the value to test</param>
    /// <param name="pos">Specifies the bit in the byte value to test</param>
    /// <returns>True if the bit is set; otherwise False.</returns>
    /// <example>
    /// <code lang="cs" source="..\Code Snippets\System\Byte.cs" region="IsBitSetExample1" />
    /// <code lang="cs" source="..\Code Snippets\System\Byte.cs" region="IsBitSetExample2" />
    /// </example>
    public static bool IsBitSet(this byte value, int pos)
    {
      // C# masks an int shift count to its low 5 bits, so pos 8 to 31 tests bits outside the byte
      // and gives false, and pos 32 acts like 0.
      return (value & (1 << pos)) != 0;
    }

    /// <summary>
    /// Indicates whether a number is the result of another number raised to the power of 2; otherwise, <code>false</code>.
    /// </summary>
    /// <param name="value">A number to evaluate.</param>
    /// <returns><code>true</code> if <paramref name="value"/> is a power of 2; otherwise, <code>false</code>.</returns>
    public static bool IsPowerOfTwo(this int value)
    {
      return CyotekMath.IsPowerOfTwo(value);
    }

    /// <summary>
    /// Pads out the number's string representation so that at least the specified number of elements are present.
    /// </summary>
    /// <param name="value">The value to format.</param>
    /// <param name="elementCount">The minimum number of elements that should be present in the value.</param>
    /// <returns>The padded number.</returns>
    /// <example>
    /// The following example demonstrates padding an integer.
    /// <code language="cs">
    /// int number;
    /// string padded;
    /// 
    /// // pad the integer to a minimum of 3 elements
    /// number = 4;
    /// padded = number.Pad(3);
    /// 
    /// // result of padded is 004
    /// </code>
    /// </example>
    public static string Pad(this int value, int elementCount)
    {
      // The "D" format pads with zeros to elementCount digits without counting the sign, so
      // (-4).Pad(3) gives "-004". Longer numbers are not cut, so 12345.Pad(3) gives "12345".
      return value.ToString("D" + elementCount.ToString(CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Indicates the value of a specified bit in a supplied <see cref="T:System.Byte"/> value.
    /// </summary>
    /// <param name="value">The original value</param>
    /// <param name="pos">The bit to set</param>
    /// <param name="flag">The value of the bit</param>
    /// <returns>New value with the specified bit adjusted accordingly.</returns>
    public static byte SetBit(this byte value, int pos, bool flag)
    {
      if (flag)
      {
        // The cast back to byte drops bits above 7, so pos 8 to 31 leaves the value unchanged. For
        // example, SetBit(1, 3, true) gives 9 and SetBit(9, 0, false) gives 8.
        value = (byte)(value | (1 << pos));
      }
      else
      {
        value = (byte)(value & ~(1 << pos));
      }

      return value;
    }

    /// <summary>
    /// Converts the value of an integer to the equivalent byte. If the value exceeds the byte's range, it is posted to 0-255.
    /// </summary>
    /// <param name="value">Specifies the value to convert</param>
    /// <returns>The converted value</returns>
    /// <remarks>
    /// This method is obsolete and expects to be removed in the next API revision. It has been
    /// marked as an error.
    /// </remarks>
    [Obsolete("This API is obsolete.", true)]
    public static byte ToByte(this int value)
    {
      // The value saturates, so -5 gives 0 and 300 gives 255. Marking it obsolete as an error
      // stops any caller from compiling against it.
      if (value < 0)
      {
        value = 0;
      }
      else if (value > 255)
      {
        value = 255;
      }

      return (byte)value;
    }

    #endregion
  }
}
