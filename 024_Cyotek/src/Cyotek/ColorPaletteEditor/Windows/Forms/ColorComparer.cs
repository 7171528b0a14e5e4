using System;
using System.Collections;
using System.Collections.Generic;
using Cyotek.Drawing;

namespace Cyotek.ColorPaletteEditor.Windows.Forms
{
  /// <summary>
  /// Provides comparison functions for sorting colors.
  /// </summary>
  public abstract class ColorComparer : IComparer, IEqualityComparer, IComparer<ColorEntry>, IEqualityComparer<ColorEntry>
  {
    #region Public Static Properties

    /// <summary>
    /// Gets a comparer that sorts using the alpha channel of a <see cref="ColorEntry"/>.
    /// </summary>
    /// <value>A comparer that sorts using the alpha channel of a <see cref="ColorEntry"/>.</value>
    public static ColorComparer Alpha
    {
      get { return _alpha; }
    }

    /// <summary>
    /// Gets a comparer that sorts using the blue channel of a <see cref="ColorEntry"/>.
    /// </summary>
    /// <value>A comparer that sorts using the blue channel of a <see cref="ColorEntry"/>.</value>
    public static ColorComparer Blue
    {
      get { return _blue; }
    }

    /// <summary>
    /// Gets a comparer that sorts using the brightness channel of a <see cref="ColorEntry"/>.
    /// </summary>
    /// <value>A comparer that sorts using the brightness channel of a <see cref="ColorEntry"/>.</value>
    public static ColorComparer Brightness
    {
      get { return _brightness; }
    }

    /// <summary>
    /// Gets a comparer that sorts using the green channel of a <see cref="ColorEntry"/>.
    /// </summary>
    /// <value>A comparer that sorts using the green channel of a <see cref="ColorEntry"/>.</value>
    public static ColorComparer Green
    {
      get { return _green; }
    }

    /// <summary>
    /// Gets a comparer that sorts using the hue channel of a <see cref="ColorEntry"/>.
    /// </summary>
    /// <value>A comparer that sorts using the hue channel of a <see cref="ColorEntry"/>.</value>
    public static ColorComparer Hue
    {
      get { return _hue; }
    }

    /// <summary>
    /// Gets a comparer that sorts using the luminance channel of a <see cref="ColorEntry"/>.
    /// </summary>
    /// <value>A comparer that sorts using the luminance channel of a <see cref="ColorEntry"/>.</value>
    public static ColorComparer Luminance
    {
      get { return _luminance; }
    }

    /// <summary>
    /// Gets a comparer that sorts using the red channel of a <see cref="ColorEntry"/>.
    /// </summary>
    /// <value>A comparer that sorts using the red channel of a <see cref="ColorEntry"/>.</value>
    public static ColorComparer Red
    {
      get { return _red; }
    }

    /// <summary>
    /// Gets a comparer that sorts using the saturation channel of a <see cref="ColorEntry"/>.
    /// </summary>
    /// <value>A comparer that sorts using the saturation channel of a <see cref="ColorEntry"/>.</value>
    public static ColorComparer Saturation
    {
      get { return _saturation; }
    }

    /// <summary>
    /// Gets a comparer that sorts using the value channel of a <see cref="ColorEntry"/>.
    /// </summary>
    /// <value>A comparer that sorts using the value channel of a <see cref="ColorEntry"/>.</value>
    public static ColorComparer Value
    {
      get { return _value; }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Compares two objects and returns a value indicating whether one is less than, equal to, or greater than the other.
    /// </summary>
    /// <param name="x">The first object to compare.</param>
    /// <param name="y">The second object to compare.</param>
    /// <returns>Negative if <paramref name="x"/> is less than <paramref name="y"/>, zero if they are equal or positive
    /// if <paramref name="x"/> is greater than<paramref name="y"/>.</returns>
    public int Compare(object x, object y)
    {
      // Identical references, including two nulls, compare as equal before any type test.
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
        ColorEntry left;
        ColorEntry right;

        left = x as ColorEntry;
        right = y as ColorEntry;

        // Both arguments must be ColorEntry to use the ordering of the derived class. A mix of
        // types falls through to the IComparable path below.
        if (left != null && right != null)
        {
          result = Compare(left, right);
        }
        else
        {
          IComparable comparable;

          // Only x is checked for IComparable. If y is of a type that x's CompareTo does not
          // accept, the result or exception comes from that CompareTo.
          comparable = x as IComparable;

          if (comparable != null)
          {
            result = comparable.CompareTo(y);
          }
          else
          {
            // Non-null arguments that are neither both ColorEntry nor comparable cannot be
            // ordered, so this throws.
            throw new ArgumentException(nameof(x), nameof(x));
          }
        }
      }

      return result;
    }

    /// <summary>
    /// When implemented in a derived class, compares two <see cref="ColorEntry"/> and returns a value indicating whether one is less than, equal to, or greater than the other.
    /// </summary>
    /// <param name="x">The first <see cref="ColorEntry"/> to compare.</param>
    /// <param name="y">The second <see cref="ColorEntry"/> to compare.</param>
    /// <returns>Negative if <paramref name="x"/> is less than <paramref name="y"/>, zero if they are equal or positive
    /// if <paramref name="x"/> is greater than<paramref name="y"/>.</returns>
    public abstract int Compare(ColorEntry x, ColorEntry y);

    /// <summary>
    /// Compares whether two <see cref="ColorEntry"/> instances are equal.
    /// </summary>
    /// <param name="x">The first <see cref="ColorEntry"/> to compare.</param>
    /// <param name="y">The second <see cref="ColorEntry"/> to compare.</param>
    /// <returns><c>true</c> if the instances are equal; otherwise, <c>false</c>.</returns>
    public bool Equals(object x, object y)
    {
      bool result;

      // Same reference, or both null, counts as equal. Exactly one null counts as unequal, so the
      // typed overload below never sees a null there.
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
        ColorEntry left;
        ColorEntry right;

        left = x as ColorEntry;
        right = y as ColorEntry;

        // Equality uses ColorEntry.Equals, not the sort key of this comparer. Two entries that
        // compare as 0 here, such as equal hue, can still be unequal.
        if (left != null && right != null)
        {
          result = Equals(left, right);
        }
        else
        {
          result = x.Equals(y);
        }
      }

      return result;
    }

    /// <summary>
    /// Indicates whether a specified <c>object</c> and another <c>object</c> are equal.
    /// </summary>
    /// <param name="x">The first <c>object</c> to compare. </param>
    /// <param name="y">The second <c>object</c> to compare. </param>
    /// <returns>true if the specified objects are equal; otherwise, false.</returns>
    public virtual bool Equals(ColorEntry x, ColorEntry y)
    {
      // The reference check comes first. x must not be null unless y is the same reference,
      // because x.Equals is called directly.
      return (object)x == (object)y || x.Equals(y);
    }

    /// <summary>
    /// Returns a <c>hash value</c> for the specified <c>object</c>.
    /// </summary>
    /// <param name="obj">The <c>object</c> for which a hash value is to be returned. </param>
    /// <returns>A <c>hash value</c> for the specified <c>object</c>. </returns>
    public int GetHashCode(object obj)
    {
      // A null argument throws, as the IEqualityComparer contract expects, rather than hashing to
      // a fixed value.
      if (obj == null)
      {
        throw new ArgumentNullException(nameof(obj));
      }

      ColorEntry entry;

      entry = obj as ColorEntry;

      // The hash follows the object's own GetHashCode, so it stays consistent with the Equals
      // methods above.
      return entry != null ? entry.GetHashCode() : obj.GetHashCode();
    }

    /// <summary>
    /// Returns a <c>hash value</c> for the specified <c>ColorEntry</c>.
    /// </summary>
    /// <param name="obj">The <c>ColorEntry</c> for which a hash value is to be returned. </param>
    /// <returns>A <c>hash value</c> for the specified <c>ColorEntry</c>. </returns>
    public virtual int GetHashCode(ColorEntry obj)
    {
      return obj.GetHashCode();
    }

    #endregion

    #region Type Fields

    /// <summary>
    /// These are single shared instances handed out by the static properties. The comparers keep no
    /// fields that change, so one instance can serve every sort.
    /// </summary>
    private static readonly ColorComparer _alpha = new AlphaComparer();
    private static readonly ColorComparer _blue = new BlueComparer();
    private static readonly ColorComparer _brightness = new RelativeLuminanceComparer();
    private static readonly ColorComparer _green = new GreenComparer();
    private static readonly ColorComparer _hue = new HueComparer();
    private static readonly ColorComparer _luminance = new BrightnessComparer();
    private static readonly ColorComparer _red = new RedComparer();
    private static readonly ColorComparer _saturation = new SaturationComparer();
    private static readonly ColorComparer _value = new RgbValueComparer();

    #endregion
  }

  #region Type: AlphaComparer

  internal sealed class AlphaComparer : ColorComparer
  {
    #region Public Methods

    /// <summary>
    /// Compares two <see cref="ColorEntry"/> and returns a value indicating whether one is less than, equal to, or greater than the other.
    /// </summary>
    /// <param name="x">The first <see cref="ColorEntry"/> to compare.</param>
    /// <param name="y">The second <see cref="ColorEntry"/> to compare.</param>
    /// <returns>Negative if <paramref name="x"/> is less than <paramref name="y"/>, zero if they are equal or positive
    /// if <paramref name="x"/> is greater than<paramref name="y"/>.</returns>
    public override int Compare(ColorEntry x, ColorEntry y)
    {
      return x.GetRgb32(RgbaChannel.Alpha).CompareTo(y.GetRgb32(RgbaChannel.Alpha));
    }

    #endregion
  }

  #endregion

  #region Type: BlueComparer

  internal sealed class BlueComparer : ColorComparer
  {
    #region Public Methods

    /// <summary>
    /// Compares two <see cref="ColorEntry"/> and returns a value indicating whether one is less than, equal to, or greater than the other.
    /// </summary>
    /// <param name="x">The first <see cref="ColorEntry"/> to compare.</param>
    /// <param name="y">The second <see cref="ColorEntry"/> to compare.</param>
    /// <returns>Negative if <paramref name="x"/> is less than <paramref name="y"/>, zero if they are equal or positive
    /// if <paramref name="x"/> is greater than<paramref name="y"/>.</returns>
    public override int Compare(ColorEntry x, ColorEntry y)
    {
      return x.GetRgb32(RgbaChannel.Blue).CompareTo(y.GetRgb32(RgbaChannel.Blue));
    }

    #endregion
  }

  #endregion

  #region Type: BrightnessComparer

  internal sealed class BrightnessComparer : ColorComparer
  {
    #region Public Methods

    /// <summary>
    /// Compares two <see cref="ColorEntry"/> and returns a value indicating whether one is less than, equal to, or greater than the other.
    /// </summary>
    /// <param name="x">The first <see cref="ColorEntry"/> to compare.</param>
    /// <param name="y">The second <see cref="ColorEntry"/> to compare.</param>
    /// <returns>Negative if <paramref name="x"/> is less than <paramref name="y"/>, zero if they are equal or positive
    /// if <paramref name="x"/> is greater than<paramref name="y"/>.</returns>
    public override int Compare(ColorEntry x, ColorEntry y)
    {
      return x.GetBrightness().CompareTo(y.GetBrightness());
    }

    #endregion
  }

  #endregion

  #region Type: GreenComparer

  internal sealed class GreenComparer : ColorComparer
  {
    #region Public Methods

    /// <summary>
    /// Compares two <see cref="ColorEntry"/> and returns a value indicating whether one is less than, equal to, or greater than the other.
    /// </summary>
    /// <param name="x">The first <see cref="ColorEntry"/> to compare.</param>
    /// <param name="y">The second <see cref="ColorEntry"/> to compare.</param>
    /// <returns>Negative if <paramref name="x"/> is less than <paramref name="y"/>, zero if they are equal or positive
    /// if <paramref name="x"/> is greater than<paramref name="y"/>.</returns>
    public override int Compare(ColorEntry x, ColorEntry y)
    {
      return x.GetRgb32(RgbaChannel.Green).CompareTo(y.GetRgb32(RgbaChannel.Green));
    }

    #endregion
  }

  #endregion

  #region Type: HueComparer

  internal sealed class HueComparer : ColorComparer
  {
    #region Public Methods

    /// <summary>
    /// Compares two <see cref="ColorEntry"/> and returns a value indicating whether one is less than, equal to, or greater than the other.
    /// </summary>
    /// <param name="x">The first <see cref="ColorEntry"/> to compare.</param>
    /// <param name="y">The second <see cref="ColorEntry"/> to compare.</param>
    /// <returns>Negative if <paramref name="x"/> is less than <paramref name="y"/>, zero if they are equal or positive
    /// if <paramref name="x"/> is greater than<paramref name="y"/>.</returns>
    public override int Compare(ColorEntry x, ColorEntry y)
    {
      return x.GetHue().CompareTo(y.GetHue());
    }

    #endregion
  }

  #endregion

  #region Type: RelativeLuminanceComparer

  /// <summary>
  /// Orders colours by perceived lightness. Each sRGB channel is decoded to linear light, weighted,
  /// summed, then encoded back to a 0-255 integer.
  /// </summary>
  internal sealed class RelativeLuminanceComparer : ColorComparer
  {
    #region Fields

    /// <summary>
    /// The three weights add up to 1.0, since 0.212655 + 0.715158 + 0.072187 = 1. White therefore
    /// keeps a linear value of 1.0 and an intensity of 255.
    /// </summary>
    private const double BlueFractional = 0.072187;
    private const double GreenFractional = 0.715158;
    private const double RedFractional = 0.212655;

    #endregion

    #region Public Methods

    /// <summary>
    /// Compares two <see cref="ColorEntry"/> and returns a value indicating whether one is less than, equal to, or greater than the other.
    /// </summary>
    /// <param name="x">The first <see cref="ColorEntry"/> to compare.</param>
    /// <param name="y">The second <see cref="ColorEntry"/> to compare.</param>
    /// <returns>Negative if <paramref name="x"/> is less than <paramref name="y"/>, zero if they are equal or positive
    /// if <paramref name="x"/> is greater than<paramref name="y"/>.</returns>
    public override int Compare(ColorEntry x, ColorEntry y)
    {
      // Both sides reduce to a rounded integer. Colours whose weighted lightness rounds to the
      // same step compare as 0, and alpha is ignored.
      return GetIntensity(x).CompareTo(GetIntensity(y));
    }

    #endregion

    #region Private Members

    /// <summary>
    /// Encodes a linear value in the range 0 to 1 back to the sRGB curve. Values at or below
    /// 0.0031308 use the straight-line part of the curve, and the rest use the 1/2.4 power.
    /// </summary>
    private int GetIntensity(double value)
    {
      if (value <= 0.0031308)
      {
        value *= 12.92;
      }
      else
      {
        value = (1.055 * Math.Pow(value, 1 / 2.4)) - 0.055;
      }

      // Adding 0.5 before the cast rounds to the nearest step instead of truncating. For example,
      // 0.5 * 255 = 127.5, which becomes 128.
      return (int)((value * 255) + 0.5);
    }

    private int GetIntensity(ColorEntry color)
    {
      double value;

      // Each call here takes an int, so it resolves to the overload that returns a linear double.
      // Changing the argument type would silently pick the encoding overload instead.
      value = (RedFractional * GetIntensity(color.GetRgb32(RgbaChannel.Red))) +
              GreenFractional * GetIntensity(color.GetRgb32(RgbaChannel.Green)) +
              BlueFractional * GetIntensity(color.GetRgb32(RgbaChannel.Blue));

      // This call takes a double, so it resolves to the overload that encodes and rounds. A mid
      // grey of 128 decodes to about 0.216 and encodes back to 128.
      return GetIntensity(value);
    }

    /// <summary>
    /// Decodes an 8-bit sRGB channel to linear light in the range 0 to 1. Inputs at or below
    /// 0.04045, about 10/255, are on the linear segment and are divided by 12.92.
    /// </summary>
    private double GetIntensity(int value)
    {
      double result = value / 255d;

      if (result <= 0.04045)
      {
        result /= 12.92;
      }
      else
      {
        result = Math.Pow((result + 0.055) / 1.055, 2.4);
      }

      return result;
    }

    #endregion
  }

  #endregion

  #region Type: RedComparer

  internal sealed class RedComparer : ColorComparer
  {
    #region Public Methods

    /// <summary>
    /// Compares two <see cref="ColorEntry"/> and returns a value indicating whether one is less than, equal to, or greater than the other.
    /// </summary>
    /// <param name="x">The first <see cref="ColorEntry"/> to compare.</param>
    /// <param name="y">The second <see cref="ColorEntry"/> to compare.</param>
    /// <returns>Negative if <paramref name="x"/> is less than <paramref name="y"/>, zero if they are equal or positive
    /// if <paramref name="x"/> is greater than<paramref name="y"/>.</returns>
    public override int Compare(ColorEntry x, ColorEntry y)
    {
      return x.GetRgb32(RgbaChannel.Red).CompareTo(y.GetRgb32(RgbaChannel.Red));
    }

    #endregion
  }

  #endregion

  #region Type: RgbValueComparer

  /// <summary>
  /// Provides comparison functions for sorting colors by their RGB values.
  /// </summary>
  internal sealed class RgbValueComparer : ColorComparer
  {
    #region Public Methods

    /// <summary>
    /// Compares two <see cref="ColorEntry"/> and returns a value indicating whether one is less than, equal to, or greater than the other.
    /// </summary>
    /// <param name="x">The first <see cref="ColorEntry"/> to compare.</param>
    /// <param name="y">The second <see cref="ColorEntry"/> to compare.</param>
    /// <returns>Negative if <paramref name="x"/> is less than <paramref name="y"/>, zero if they are equal or positive
    /// if <paramref name="x"/> is greater than<paramref name="y"/>.</returns>
    public override int Compare(ColorEntry x, ColorEntry y)
    {
      // less efficient but more readable
      int red1;
      int green1;
      int blue1;
      int left;

      int red2;
      int green2;
      int blue2;
      int right;

      // Packs the colour as 0xRRGGBB, so red outweighs green, which outweighs blue. For example,
      // (1,0,0) gives 65536 and sorts after (0,255,255), which gives 65535.
      red1 = x.GetRgb32(RgbaChannel.Red) << 16;
      green1 = x.GetRgb32(RgbaChannel.Green) << 8;
      blue1 = x.GetRgb32(RgbaChannel.Blue);
      // OR-ing only works if each channel is in the range 0-255. A larger value would spill into
      // the neighbouring channel's bits.
      left = red1 | green1 | blue1;

      red2 = y.GetRgb32(RgbaChannel.Red) << 16;
      green2 = y.GetRgb32(RgbaChannel.Green) << 8;
      blue2 = y.GetRgb32(RgbaChannel.Blue);
      right = red2 | green2 | blue2;

      // The maximum 0xFFFFFF is below int.MaxValue, so the packed value is never negative. Alpha
      // takes no part in the comparison.
      return left.CompareTo(right);
    }

    #endregion
  }

  #endregion

  #region Type: SaturationComparer

  internal sealed class SaturationComparer : ColorComparer
  {
    #region Public Methods

    /// <summary>
    /// Compares two <see cref="ColorEntry"/> and returns a value indicating whether one is less than, equal to, or greater than the other.
    /// </summary>
    /// <param name="x">The first <see cref="ColorEntry"/> to compare.</param>
    /// <param name="y">The second <see cref="ColorEntry"/> to compare.</param>
    /// <returns>Negative if <paramref name="x"/> is less than <paramref name="y"/>, zero if they are equal or positive
    /// if <paramref name="x"/> is greater than<paramref name="y"/>.</returns>
    public override int Compare(ColorEntry x, ColorEntry y)
    {
      return x.GetSaturation().CompareTo(y.GetSaturation());
    }

    #endregion
  }

  #endregion
}
