using System;
using System.Collections;
using System.Collections.Generic;

namespace Cyotek.Drawing
{
  /// <summary>
  /// Compares two RGB colours and returns a value indicating whether one is less than, equal to, or greater than the other.
  /// </summary>
  public abstract class ColorComparer : IComparer, IEqualityComparer, IComparer<ColorEntry>, IEqualityComparer<ColorEntry>
  {
    #region Public Static Properties

    /// <summary>
    /// Gets a comparer by comparing colours by their brightness.
    /// </summary>
    /// <value>
    /// The brightness.
    /// </value>
    public static ColorComparer Brightness { get; } = new BrightnessComparer();
    /// <summary>
    /// Gets a comparer by comparing colours by their hue.
    /// </summary>
    /// <value>
    /// The hue.
    /// </value>
    public static ColorComparer Hue { get; } = new HueComparer();
    /// <summary>
    /// Gets a comparer by comparing colours by their value.
    /// </summary>
    /// <value>
    /// The value.
    /// </value>
    public static ColorComparer Value { get; } = new ValueComparer();

    #endregion Public Static Properties

    #region Public Methods

    /// <summary>
    /// When overridden in a derived class, compares two colours, returns a value indicating whether one is less than, equal to or greater than another.
    /// </summary>
    /// <param name="x">First colour to compare.</param>
    /// <param name="y">Second colour to compare.</param>
    /// <returns>
    /// A signed integer that indicates the relative values of x and y, as shown in the following table.
    /// Value Meaning Less than zero x is less than y. Zero x equals y. Greater than zero x is greater than y.
    /// </returns>
    public abstract int Compare(ColorEntry x, ColorEntry y);

    /// <summary>
    /// Compares two colours, returns a value indicating whether one is less than, equal to or greater than another.
    /// </summary>
    /// <param name="x">First instance to comparer.</param>
    /// <param name="y">Second instance to comparer.</param>
    /// <returns>
    /// A signed integer that indicates the relative values of x and y, as shown in the following table.
    /// Value Meaning Less than zero x is less than y. Zero x equals y. Greater than zero x is greater than y.
    /// </returns>
    /// <exception cref="ArgumentException">Neither <paramref name="x">x</paramref> or <paramref name="y">y</paramref> implement <see cref="IComparable"/></exception>
    public int Compare(object x, object y)
    {
      int result;

      // Covers both the same reference and the case where both arguments are null.
      if (x == y)
      {
        // instance is the same
        result = 0;
      }
      else if (x == null)
      {
        // x is nothing, return -1
        result = -1;
      }
      else if (y == null)
      {
        // y is nothing, return 1
        result = 1;
      }
      else
      {
        ColorEntry color1;
        ColorEntry color2;

        color1 = x as ColorEntry;
        color2 = y as ColorEntry;

        // Only when both are ColorEntry does the colour-specific ordering of the derived comparer
        // apply.
        if (color1 != null && color2 != null)
        {
          result = this.Compare(color1, color2);
        }
        else
        {
          IComparable comparableX;

          comparableX = x as IComparable;

          if (comparableX != null)
          {
            // Mixed or non-colour arguments fall back to the left argument's own IComparable
            // ordering.
            result = comparableX.CompareTo(y);
          }
          else
          {
            // Raised only when x cannot compare itself; a non-comparable y is left to x.CompareTo.
            throw new ArgumentException("Argument does not implement IComparable.", "y");
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Determines whether two instances of <see cref="ColorEntry"/> are equal.
    /// </summary>
    /// <param name="x">First instance to comparer.</param>
    /// <param name="y">Second instance to comparer.</param>
    /// <returns><c>true</c> if the instances are equal; otherwise <c>false</c>.</returns>
    public new bool Equals(object x, object y)
    {
      bool result;

      if (x == y)
      {
        // reference same or both null
        result = true;
      }
      else if (x == null || y == null)
      {
        // one of the two is null
        result = false;
      }
      else
      {
        ColorEntry color1;
        ColorEntry color2;

        color1 = x as ColorEntry;
        color2 = y as ColorEntry;

        if (color1 != null && color2 != null)
        {
          // Routes to the virtual typed Equals so a derived comparer can redefine colour equality.
          result = this.Equals(color1, color2);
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
    /// <param name="obj">colour or object for which a hash code is to be returned.</param>
    /// <returns>A hash code for the specified object.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="obj">obj</paramref> is null.</exception>
    public int GetHashCode(object obj)
    {
      int result;

      if (obj == null)
      {
        throw new ArgumentNullException("obj");
      }

      // A ColorEntry uses its own hash; anything else uses its object hash, matching the fallback
      // in Equals.
      result = (obj as ColorEntry)?.GetHashCode() ?? obj.GetHashCode();

      return result;
    }

    /// <summary>
    /// Determines whether two instances of <see cref="ColorEntry"/> are equal.
    /// </summary>
    /// <param name="x">First instance to comparer.</param>
    /// <param name="y">Second instance to comparer.</param>
    /// <returns><c>true</c> if the instances are equal; otherwise <c>false</c>.</returns>
    public virtual bool Equals(ColorEntry x, ColorEntry y)
    {
      // Throws NullReferenceException when x is null and y is not; a null y is passed to x.Equals.
      return ReferenceEquals(x, y) || x.Equals(y);
    }

    /// <summary>
    /// Returns a hash code for the specified object.
    /// </summary>
    /// <param name="obj">colour for which a hash code is to be returned.</param>
    /// <returns>A hash code for the specified object.</returns>
    public virtual int GetHashCode(ColorEntry obj)
    {
      // Throws NullReferenceException when obj is null, unlike the object overload, which throws
      // ArgumentNullException.
      return obj.GetHashCode();
    }

    #endregion Public Methods
  }
}
