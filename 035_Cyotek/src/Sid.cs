/*
 * Wraps an int as its own identifier value type, with equality, ordering, hashing and formatting
 * all deferring to the wrapped integer. A value of zero marks the empty identifier, and
 * default(Sid) equals it. Turning a Sid back into an int needs an explicit cast, and Parse or
 * TryParse build one from text.
 */
using System;
using System.Globalization;

namespace Cyotek
{
  public struct Sid : IEquatable<Sid>, IComparable<Sid>, IFormattable
  {
    #region Fields

    /// <summary>
    /// default(Sid) holds the same value, so an unset Sid reports IsEmpty.
    /// </summary>
    public static readonly Sid Zero = new Sid(0);

    private readonly int _sid;

    #endregion

    #region Constructors

    public Sid(int value)
    {
      _sid = value;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets a value indicating whether this instance is empty.
    /// </summary>
    /// <value><c>true</c> if this instance is not used; otherwise, <c>false</c>.</value>
    public bool IsEmpty
    {
      get { return _sid == 0; }
    }

    #endregion

    #region Methods

    #region Operators

    public static explicit operator int(Sid value)
    {
      return value._sid;
    }

    public static bool operator !=(Sid left, Sid right)
    {
      return !left.Equals(right);
    }

    public static bool operator <(Sid left, Sid right)
    {
      return left._sid < right._sid;
    }

    public static bool operator <=(Sid left, Sid right)
    {
      return left._sid <= right._sid;
    }

    public static bool operator ==(Sid left, Sid right)
    {
      return left.Equals(right);
    }

    public static bool operator >(Sid left, Sid right)
    {
      return left._sid > right._sid;
    }

    public static bool operator >=(Sid left, Sid right)
    {
      return left._sid >= right._sid;
    }

    #endregion

    #region IComparable<Sid> Members

    public int CompareTo(Sid other)
    {
      return _sid.CompareTo(other._sid);
    }

    #endregion

    #region IEquatable<Sid> Members

    public bool Equals(Sid other)
    {
      return _sid == other._sid;
    }

    public override bool Equals(object obj)
    {
      // A boxed int holding the same number is not a Sid, so it compares unequal.
      if (obj is Sid)
      {
        Sid sid = (Sid)obj;
        return this.Equals(sid);
      }
      return false;
    }

    public override int GetHashCode()
    {
      // The wrapped integer is its own hash, so equal Sids always hash alike.
      return _sid;
    }

    #endregion

    #region IFormattable Members

    public override string ToString()
    {
      return _sid.ToString();
    }

    public string ToString(string format)
    {
      return _sid.ToString(format);
    }

    public string ToString(IFormatProvider provider)
    {
      return _sid.ToString(provider);
    }

    public string ToString(string format, IFormatProvider provider)
    {
      return _sid.ToString(format, provider);
    }

    #endregion

    public static Sid Parse(string s)
    {
      if (string.IsNullOrEmpty(s))
      {
        // Null and empty input both throw FormatException before int.Parse is reached.
        throw new FormatException("s");
      }

      // int.Parse here uses the current culture's number format, and text out of int range such as
      // "3000000000" throws OverflowException.
      return new Sid(int.Parse(s, NumberStyles.Integer));
    }

    public static bool TryParse(string s, out Sid result)
    {
      bool parsed;
      int value;

      parsed = int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);

      // On failure the result is Zero; for example "abc" returns false with Zero, which looks the
      // same as a parsed "0".
      result = parsed ? new Sid(value) : Sid.Zero;

      return parsed;
    }
    #endregion
  }
}
