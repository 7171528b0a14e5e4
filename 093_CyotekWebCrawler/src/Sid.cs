/*
 * Wraps a single int as a distinct identifier type, so equality, ordering, hashing and formatting
 * all come straight from that one number. Both a zero-value Sid and the default struct read as
 * empty. Converting back to int needs an explicit cast.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Cyotek.Web.Crawler
{
  /// <summary>
  /// Represents a strongly typed identifier value.
  /// </summary>
  [SuppressMessage("Style", "IDE1006:Naming Styles")]
  public struct Sid : IEquatable<Sid>, IComparable<Sid>, IFormattable
  {
    #region Fields

    /// <summary>
    /// default(Sid) also holds 0, so it equals Zero and reports IsEmpty.
    /// </summary>
    public static readonly Sid Zero = new Sid(0);

    private readonly int _id;

    #endregion

    #region Constructors

    public Sid(int value)
    {
      _id = value;
    }

    #endregion

    #region Properties

    public bool IsEmpty => _id == 0;

    #endregion

    #region Public Methods

    /// <summary>
    /// No conversion from int is declared, so a Sid can only be built through the constructor; for
    /// example, (int)new Sid(5) gives 5.
    /// </summary>
    public static explicit operator int(Sid value)
    {
      return value._id;
    }

    public static bool operator !=(Sid left, Sid right)
    {
      return !left.Equals(right);
    }

    public static bool operator <(Sid left, Sid right)
    {
      return left._id < right._id;
    }

    public static bool operator <=(Sid left, Sid right)
    {
      return left._id <= right._id;
    }

    public static bool operator ==(Sid left, Sid right)
    {
      return left.Equals(right);
    }

    public static bool operator >(Sid left, Sid right)
    {
      return left._id > right._id;
    }

    public static bool operator >=(Sid left, Sid right)
    {
      return left._id >= right._id;
    }

    /// <summary>
    /// Ordering is plain numeric, so negative ids sort before Zero.
    /// </summary>
    public int CompareTo(Sid other)
    {
      return _id.CompareTo(other._id);
    }

    public bool Equals(Sid other)
    {
      return _id.Equals(other._id);
    }

    public override int GetHashCode()
    {
      // Returning the id itself keeps hashes consistent with Equals, which compares only this
      // field.
      return _id;
    }

    /// <summary>
    /// Returns a <see cref="String" /> that represents this instance.
    /// </summary>
    /// <returns>A <see cref="String" /> that represents this instance.</returns>
    public override string ToString()
    {
      return _id.ToString();
    }

    public string ToString(string format)
    {
      return _id.ToString(format);
    }

    public string ToString(IFormatProvider provider)
    {
      return _id.ToString(provider);
    }

    public string ToString(string format, IFormatProvider provider)
    {
      return _id.ToString(format, provider);
    }

    #endregion
  }
}
