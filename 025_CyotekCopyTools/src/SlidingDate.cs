/*
 * A date that is either fixed or that slides, counting back a set number of days from today.
 * Equality and hashing compare the two stored fields rather than the resolved Value.
 */
using System;

namespace Cyotek.CopyTools
{
  public readonly struct SlidingDate : IEquatable<SlidingDate>
  {
    private readonly DateTime _absoluteDate;

    private readonly int _age;

    public SlidingDate(DateTime absoluteDate, int slidingAge)
    {
      _absoluteDate = absoluteDate;
      _age = slidingAge;
    }

    public SlidingDate(DateTime absoluteDate) : this(absoluteDate, 0)
    {
    }

    public SlidingDate(int slidingAge) : this(DateTime.MinValue, slidingAge)
    {
    }

    #region Public Static Fields 

    /// <summary>
    /// Any value with DateTime.MinValue and age 0 counts as empty, including new
    /// SlidingDate(DateTime.MinValue).
    /// </summary>
    public static readonly SlidingDate @Empty = new SlidingDate(DateTime.MinValue, 0);

    #endregion

    #region  Public Properties 

    public DateTime AbsoluteDate
    {
      get
      {
        return _absoluteDate;
      }
    }

    public bool IsEmpty
    {
      get
      {
        return this.Equals(SlidingDate.Empty);
      }
    }

    public int SlidingAge
    {
      get
      {
        return _age;
      }
    }

    /// <summary>
    /// The date meant: the fixed date, or today less the sliding number of days.
    /// </summary>
    public DateTime Value
    {
      get
      {
        // A non-zero age overrides the fixed date: with age 7 this gives today minus 7 days, and
        // with age -3 it gives three days ahead. Age 0 returns the fixed date, so new
        // SlidingDate(0) gives DateTime.MinValue.
        return _age != 0 ? DateTime.Today.AddDays(-_age) : _absoluteDate;
      }
    }

    #endregion

    #region  Public Methods 

    public override bool Equals(object obj)
    {
      return obj is SlidingDate && this.Equals((SlidingDate)obj);
    }

    public override int GetHashCode()
    {
      int hash;
      int num;

      hash = 17;
      num = 23;

      // Combines the same two fields that Equals compares, so equal values always get the same
      // hash; overflow wraps around in the default unchecked context.
      hash = hash * num + _absoluteDate.GetHashCode();
      hash = hash * num + _age.GetHashCode();

      return hash;
    }

    /// <summary>
    /// Two instances that resolve to the same Value but are stored differently are not equal.
    /// </summary>
    public bool Equals(SlidingDate other)
    {
      return _absoluteDate == other.AbsoluteDate &&
             _age == other.SlidingAge;
    }

    public static bool operator == (SlidingDate left, SlidingDate right)
    {
      return left.Equals(right);
    }

    public static bool operator != (SlidingDate left, SlidingDate right)
    {
      return !(left == right);
    }

    #endregion

  }
}
