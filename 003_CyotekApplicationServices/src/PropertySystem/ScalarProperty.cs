/*
 * Property base for comparable value types, adding Minimum and Maximum bounds and static and
 * instance helpers for ordering, equality and clamping, all built on IComparable<T>.CompareTo.
 */
using System;

namespace Cyotek.ApplicationServices.PropertySystem
{
  public abstract class ScalarProperty<T> : Property<T>
    where T : struct, IComparable<T>, IEquatable<T>
  {
    #region Constructors

    protected ScalarProperty(string name, T defaultValue, T minimum, T maximum, bool isReadOnly)
      : this(name, defaultValue, minimum, maximum, isReadOnly, null)
    {
    }

    protected ScalarProperty(string name, T defaultValue, T minimum, T maximum, bool isReadOnly, string labelText)
      : base(name, defaultValue, isReadOnly, labelText)
    {
      Minimum = minimum;
      Maximum = maximum;
    }

    /// <summary>
    /// These constructors leave Minimum and Maximum at default(T), for example zero for int, until
    /// they are set.
    /// </summary>
    protected ScalarProperty(string name, T defaultValue, bool isReadOnly)
      : this(name, defaultValue, isReadOnly, null)
    {
    }

    protected ScalarProperty(string name, T defaultValue, bool isReadOnly, string labelText)
      : base(name, defaultValue, isReadOnly, labelText)
    {
    }

    #endregion Constructors

    #region Properties

    public T Maximum { get; set; }

    public T Minimum { get; set; }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Throws when min exceeds max; otherwise the bounds are inclusive, so Clamp(15, 0, 10) returns
    /// 10, Clamp(-3, 0, 10) returns 0 and Clamp(4, 0, 10) returns 4.
    /// </summary>
    public static T Clamp(T value, T min, T max)
    {
      if (IsGreaterThan(min, max))
        throw new ArgumentOutOfRangeException(nameof(min), min, $"{nameof(min)} is greater than {nameof(max)}, requires min <= max");

      return IsGreaterThan(value, max) ? max : (IsLessThan(value, min) ? min : value);
    }

    /// <summary>
    /// Uses CompareTo rather than Equals, so equality follows the type's ordering.
    /// </summary>
    public static bool IsEqualTo(T lhs, T rhs)
    {
      return lhs.CompareTo(rhs) == 0;
    }

    public static bool IsEqualTo(ScalarProperty<T> lhs, ScalarProperty<T> rhs)
    {
      return IsEqualTo(lhs.Value, rhs.Value);
    }

    public static bool IsGreaterThan(ScalarProperty<T> lhs, ScalarProperty<T> rhs)
    {
      return IsGreaterThan(lhs.Value, rhs.Value);
    }

    public static bool IsGreaterThan(T lhs, T rhs)
    {
      return lhs.CompareTo(rhs) > 0;
    }

    public static bool IsLessThan(ScalarProperty<T> lhs, ScalarProperty<T> rhs)
    {
      return IsLessThan(lhs.Value, rhs.Value);
    }

    public static bool IsLessThan(T lhs, T rhs)
    {
      return lhs.CompareTo(rhs) < 0;
    }

    /// <summary>
    /// Returns the clamped value without assigning it to Value, and throws if Minimum is greater
    /// than Maximum.
    /// </summary>
    public T Clamp(T newValue)
    {
      return Clamp(newValue, Minimum, Maximum);
    }

    /// <summary>
    /// Instance comparisons compare this property's Value with the Value of rhs, not their bounds.
    /// </summary>
    public bool IsEqualTo(ScalarProperty<T> rhs)
    {
      return IsEqualTo(this, rhs);
    }

    public bool IsGreaterThan(ScalarProperty<T> rhs)
    {
      return IsGreaterThan(this, rhs);
    }

    public bool IsLessThan(ScalarProperty<T> rhs)
    {
      return IsLessThan(this, rhs);
    }

    #endregion Methods
  }
}
