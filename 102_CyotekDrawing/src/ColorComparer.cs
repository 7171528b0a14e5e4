using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Cyotek.Drawing
{
  /// <summary>
  /// Provides the base class for a color comparer implementation. This class is abstract.
  /// </summary>
  public abstract class ColorComparer : IComparer, IEqualityComparer, IComparer<ColorEntry>, IEqualityComparer<ColorEntry>
  {
    #region Static Properties

    /// <summary>
    /// Gets a color comparer that orders colors by overal brightness.
    /// </summary>
    /// <value>The brightness color comparer.</value>
    public static ColorComparer Brightness { get; } = new BrightnessComparer();

    /// <summary>
    /// Gets a color comparer that orders colors by hue.
    /// </summary>
    /// <value>The hue color comparer.</value>
    public static ColorComparer Hue { get; } = new HueComparer();

    /// <summary>
    /// Gets a color comparer that orders colors by overal intensity.
    /// </summary>
    /// <value>The value color comparer.</value>
    public static ColorComparer Value { get; } = new ValueComparer();

    #endregion

    #region Public Methods

    /// <summary>
    /// Compares two objects and returns a value indicating whether one color is less than
    /// or equal to, equal to, or greater than the other.
    /// </summary>
    /// <param name="x">The first color to compare.</param>
    /// <param name="y">The second color to compare.</param>
    /// <returns>A signed number indicating the relative values of <paramref name="x" /> and <paramref name="y" />.
    /// <list type="table">
    /// <listheader>
    /// <term>Value</term>
    /// <description>Meaning</description>
    /// </listheader>
    /// <item>
    /// <term>Less than zero</term>
    /// <description><paramref name="x" /> is less than than <paramref name="y" />.</description>
    /// </item>
    /// <item>
    /// <term>Zero</term>
    /// <description><paramref name="x" /> and <paramref name="y" /> are equal.</description>
    /// </item>
    /// <item>
    /// <term>Greater than zero</term>
    /// <description><paramref name="x" /> is greater than<paramref name="y" />.</description>
    /// </item>
    /// </list>
    /// </returns>
    /// <exception cref="T:System.ArgumentException">x> and/or <paramref name="y" />.</exception>
    public abstract int Compare(ColorEntry x, ColorEntry y);

    /// <summary>
    /// Compares two objects and returns a value indicating whether one is less than
    /// or equal to, equal to, or greater than the other.
    /// </summary>
    /// <param name="x">The first object to compare.</param>
    /// <param name="y">The second object to compare.</param>
    /// <returns>A signed number indicating the relative values of <paramref name="x" /> and <paramref name="y" />.
    /// <list type="table">
    /// <listheader>
    /// <term>Value</term>
    /// <description>Meaning</description>
    /// </listheader>
    /// <item>
    /// <term>Less than zero</term>
    /// <description><paramref name="x" /> is less than than <paramref name="y" />.</description>
    /// </item>
    /// <item>
    /// <term>Zero</term>
    /// <description><paramref name="x" /> and <paramref name="y" /> are equal.</description>
    /// </item>
    /// <item>
    /// <term>Greater than zero</term>
    /// <description><paramref name="x" /> is greater than<paramref name="y" />.</description>
    /// </item>
    /// </list>
    /// </returns>
    /// <exception cref="T:System.ArgumentException">x> and/or <paramref name="y" />.</exception>
    public int Compare(object x, object y)
    {
      // Null handling mirrors the generic overloads: a null sorts before any non-null value and
      // two nulls, or the same reference twice, compare as equal.
      int result;

      if (x == y)
      {
        result = 0;
      }
      else if (x == null)
      {
        result = -1;
      }
      else if (y == null)
      {
        result = 1;
      }
      else
      {
        ColorEntry xc;
        ColorEntry yc;

        xc = x as ColorEntry;
        yc = y as ColorEntry;

        // Only when both arguments are colour entries is the colour-specific ordering used; mixed
        // or foreign types fall back to the default ordering of the first argument.
        if (xc != null && yc != null)
        {
          result = Compare(xc, yc);
        }
        else
        {
          IComparable comparable;

          comparable = x as IComparable;

          if (comparable != null)
          {
            // Whatever x.CompareTo does with a y of another type decides the result here, so a mix
            // of colour entries and other objects may throw or order inconsistently.
            result = comparable.CompareTo(y);
          }
          else
          {
            // The exception names y although it is x that failed the IComparable test.
            throw new ArgumentException(@"Argument does not implement IComparable.", "y");
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Determines whether two objects are equal
    /// </summary>
    /// <param name="x">The first object to compare.</param>
    /// <param name="y">The second object to compare.</param>
    /// <returns><c>true</c> if the objects are equal, <c>false</c> otherwise.</returns>
    public bool Equals(object x, object y)
    {
      bool result;

      if (x == y)
      {
        result = true;
      }
      else if (x == null || y == null)
      {
        result = false;
      }
      else
      {
        ColorEntry xc;
        ColorEntry yc;

        xc = x as ColorEntry;
        yc = y as ColorEntry;

        if (xc != null && yc != null)
        {
          // Goes through the virtual overload so a derived comparer's notion of equality is
          // honoured for boxed entries too.
          result = Equals(xc, yc);
        }
        else
        {
          result = x.Equals(y);
        }
      }

      return result;
    }

    /// <summary>
    /// Returns a hash code for the specified object.
    /// </summary>
    /// <param name="obj">The object for which a hash code is to be returned.</param>
    /// <returns>A hash code for the specified object.</returns>
    /// <exception cref="T:System.ArgumentNullException">The type of obj is a reference type and obj is <c>null</c>.</exception>
    public int GetHashCode(object obj)
    {
      // ReSharper disable once CanBeReplacedWithTryCastAndCheckForNull
      if (obj == null)
      {
        throw new ArgumentNullException(nameof(obj));
      }

      // The ColorEntry branch and the fallback both end in the object's own GetHashCode, so the
      // hash never depends on the comparer; a derived comparer that redefines Equals must keep
      // equal entries hashing alike.
      return (obj as ColorEntry)?.GetHashCode() ?? obj.GetHashCode();
    }

    /// <summary>
    /// Determines whether the specified objects are equal.
    /// </summary>
    /// <param name="x">The first color to compare.</param>
    /// <param name="y">The second color to compare.</param>
    /// <returns><c>true</c> if the specified objects are equal; otherwise, <c>false</c>.</returns>
    public virtual bool Equals(ColorEntry x, ColorEntry y)
    {
      // If x is null and y is not, the result is false without calling anything on y.
      return ReferenceEquals(x, y) || (x != null && x.Equals(y));
    }

    /// <summary>
    /// Returns a hash code for the specified color.
    /// </summary>
    /// <param name="obj">The color for which a hash code is to be returned.</param>
    /// <returns>A hash code for the specified color.</returns>
    /// <exception cref="T:System.ArgumentNullException">The type of <paramref name="obj" /> is a reference type and <paramref name="obj" /> is <c>null</c>.</exception>
    public virtual int GetHashCode(ColorEntry obj)
    {
      // Throws NullReferenceException on null rather than the ArgumentNullException the object
      // overload raises.
      return obj.GetHashCode();
    }

    #endregion

    #region Protected Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ColorComparer"/> class.
    /// </summary>
    protected ColorComparer()
    {
    }

    #endregion

    #region Private Classes

    /// <summary>
    /// Orders by perceived lightness: each channel is linearised from sRGB, weighted by luminance
    /// factors, and the weighted sum is re-encoded to a 0 to 255 integer.
    /// </summary>
    internal sealed class BrightnessComparer : ColorComparer
    {
      #region Constants

      /// <summary>
      /// The three weights add up to 1.0, so pure white linearises to 1.0 and maps back to 255.
      /// </summary>
      private const double _blueLuminance = 0.072187;

      private const double _greenLuminance = 0.715158;

      private const double _redLuminance = 0.212655;

      #endregion

      #region Public Methods

      /// <summary>
      /// Compares two objects and returns a value indicating whether one color is less than
      /// or equal to, equal to, or greater than the other.
      /// </summary>
      /// <param name="x">The first color to compare.</param>
      /// <param name="y">The second color to compare.</param>
      /// <returns>A signed number indicating the relative values of <paramref name="x" /> and <paramref name="y" />.
      /// <list type="table">
      /// <listheader>
      /// <term>Value</term>
      /// <description>Meaning</description>
      /// </listheader>
      /// <item>
      /// <term>Less than zero</term>
      /// <description><paramref name="x" /> is less than than <paramref name="y" />.</description>
      /// </item>
      /// <item>
      /// <term>Zero</term>
      /// <description><paramref name="x" /> and <paramref name="y" /> are equal.</description>
      /// </item>
      /// <item>
      /// <term>Greater than zero</term>
      /// <description><paramref name="x" /> is greater than<paramref name="y" />.</description>
      /// </item>
      /// </list>
      /// </returns>
      /// <exception cref="T:System.ArgumentException">x> and/or <paramref name="y" />.</exception>
      public override int Compare(ColorEntry x, ColorEntry y)
      {
        int b1;
        int b2;
        int result;

        // A null entry is treated as brightness 0, so it sorts with black rather than throwing.
        b1 = GetBrightness(x);
        b2 = GetBrightness(y);

        // Rounding to an integer means two colours whose luminance differs by less than one step
        // compare as equal.
        if (b1 < b2)
        {
          result = -1;
        }
        else if (b1 > b2)
        {
          result = 1;
        }
        else
        {
          result = 0;
        }

        return result;
      }

      #endregion

      #region Private Methods

      private static int GetBrightness(ColorEntry color)
      {
        int result;

        if (color == null)
        {
          result = 0;
          return result;
        }

        return GetGamma(_redLuminance * GetInverseGamma(color.GetRgb32(RgbaChannel.Red)) + _greenLuminance * GetInverseGamma(color.GetRgb32(RgbaChannel.Green)) + _blueLuminance * GetInverseGamma(color.GetRgb32(RgbaChannel.Blue)));
      }

      /// <summary>
      /// Converts linear light back to the sRGB curve: below the threshold the curve is linear,
      /// above it a power of 1/2.4 applies.
      /// </summary>
      private static int GetGamma(double v)
      {
        if (v <= 0.0031308)
        {
          v *= 12.92;
        }
        else
        {
          v = 1.055 * Math.Pow(v, (1.0 / 2.4)) - 0.055;
        }

        // Adding 0.5 before truncation rounds to the nearest integer, e.g. 0.5 becomes 128 after
        // 0.5 * 255 + 0.5 = 128.0.
        return (int)(v * 255 + 0.5);
      }

      /// <summary>
      /// Converts an 8-bit sRGB channel to linear light in the range 0 to 1; for example 128 gives
      /// about 0.216.
      /// </summary>
      private static double GetInverseGamma(int ic)
      {
        double tmpC;
        double result;

        tmpC = ic / 255.0;

        // Very dark values use the linear part of the curve so the transform stays continuous near
        // zero.
        if (tmpC <= 0.04045)
        {
          result = tmpC / 12.92;
        }
        else
        {
          result = Math.Pow((tmpC + 0.055) / 1.055, 2.4);
        }

        return result;
      }

      #endregion
    }

    /// <summary>
    /// Orders by hue angle ascending; colours without a defined hue, and nulls, both come out as 0
    /// and therefore tie with pure red.
    /// </summary>
    internal sealed class HueComparer : ColorComparer
    {
      #region Public Methods

      /// <summary>
      /// Compares two objects and returns a value indicating whether one color is less than
      /// or equal to, equal to, or greater than the other.
      /// </summary>
      /// <param name="x">The first color to compare.</param>
      /// <param name="y">The second color to compare.</param>
      /// <returns>A signed number indicating the relative values of <paramref name="x" /> and <paramref name="y" />.
      /// <list type="table">
      /// <listheader>
      /// <term>Value</term>
      /// <description>Meaning</description>
      /// </listheader>
      /// <item>
      /// <term>Less than zero</term>
      /// <description><paramref name="x" /> is less than than <paramref name="y" />.</description>
      /// </item>
      /// <item>
      /// <term>Zero</term>
      /// <description><paramref name="x" /> and <paramref name="y" /> are equal.</description>
      /// </item>
      /// <item>
      /// <term>Greater than zero</term>
      /// <description><paramref name="x" /> is greater than<paramref name="y" />.</description>
      /// </item>
      /// </list>
      /// </returns>
      /// <exception cref="T:System.ArgumentException">x> and/or <paramref name="y" />.</exception>
      public override int Compare(ColorEntry x, ColorEntry y)
      {
        float h1;
        float h2;
        int result;

        // Null entries get hue 0 so a list with gaps can still be sorted.
        h1 = x?.GetHue() ?? 0;
        h2 = y?.GetHue() ?? 0;

        if (h1 < h2)
        {
          result = -1;
        }
        else if (h1 > h2)
        {
          result = 1;
        }
        else
        {
          result = 0;
        }

        return result;
      }

      #endregion
    }

    /// <summary>
    /// Orders by the packed 24-bit RGB value, largest first, so the sort is descending unlike the
    /// other comparers.
    /// </summary>
    internal sealed class ValueComparer : ColorComparer
    {
      #region Public Methods

      /// <summary>
      /// Compares two objects and returns a value indicating whether one color is less than
      /// or equal to, equal to, or greater than the other.
      /// </summary>
      /// <param name="x">The first color to compare.</param>
      /// <param name="y">The second color to compare.</param>
      /// <returns>A signed number indicating the relative values of <paramref name="x" /> and <paramref name="y" />.
      /// <list type="table">
      /// <listheader>
      /// <term>Value</term>
      /// <description>Meaning</description>
      /// </listheader>
      /// <item>
      /// <term>Less than zero</term>
      /// <description><paramref name="x" /> is less than than <paramref name="y" />.</description>
      /// </item>
      /// <item>
      /// <term>Zero</term>
      /// <description><paramref name="x" /> and <paramref name="y" /> are equal.</description>
      /// </item>
      /// <item>
      /// <term>Greater than zero</term>
      /// <description><paramref name="x" /> is greater than<paramref name="y" />.</description>
      /// </item>
      /// </list>
      /// </returns>
      /// <exception cref="T:System.ArgumentException">x> and/or <paramref name="y" />.</exception>
      public override int Compare(ColorEntry x, ColorEntry y)
      {
        int v1;
        int v2;
        int result;

        v1 = GetValue(x);
        v2 = GetValue(y);

        // The branches are deliberately reversed relative to the brightness and hue comparers,
        // giving descending order.
        if (v1 > v2)
        {
          result = -1;
        }
        else if (v1 < v2)
        {
          result = 1;
        }
        else
        {
          result = 0;
        }

        return result;
      }

      #endregion

      #region Private Methods

      private static int GetValue(ColorEntry color)
      {
        int result;

        if (color == null)
        {
          result = 0;
          return result;
        }

        // Packs red into bits 16 to 23, green into 8 to 15 and blue into 0 to 7; white gives
        // 0xFFFFFF (16777215). Red therefore dominates: any red of 1 outranks green and blue of
        // 255. Null gives 0, the same as black.
        return (color.GetRgb32(RgbaChannel.Red) << 16) | (color.GetRgb32(RgbaChannel.Green) << 8) | color.GetRgb32(RgbaChannel.Blue);
      }

      #endregion
    }

    #endregion
  }
}
