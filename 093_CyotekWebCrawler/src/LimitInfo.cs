/*
 * Holds an integer limit together with a flag that switches it on. Both are set through
 * UpdateAssignment in the property setters, and two limits compare equal when both values match.
 */
using System;
using System.ComponentModel;

namespace Cyotek.Web.Crawler
{
  public class LimitInfo : PropertyNotificationObject, IEquatable<LimitInfo>
  {
    #region Fields

    private bool _enabled;

    private int _value;

    #endregion

    #region Constructors

    public LimitInfo()
    {
    }

    /// <summary>
    /// A limit built from a value alone starts enabled.
    /// </summary>
    public LimitInfo(int value)
      : this(value, true)
    {
    }

    public LimitInfo(int value, bool enabled)
      : this()
    {
      _value = value;
      _enabled = enabled;
    }

    #endregion

    #region Static Methods

    /// <summary>
    /// object.Equals handles null on either side before calling the virtual Equals.
    /// </summary>
    public static bool operator ==(LimitInfo left, LimitInfo right)
    {
      return object.Equals(left, right);
    }

    public static bool operator !=(LimitInfo left, LimitInfo right)
    {
      return !object.Equals(left, right);
    }

    #endregion

    #region Properties

    [Category("Behavior")]
    [DefaultValue(false)]
    public bool Enabled
    {
      get { return _enabled; }
      set { this.UpdateAssignment(ref _enabled, value); }
    }

    public bool IsEmpty
    {
      // Empty when switched off or zero, e.g. (5, false) and (0, true) are both empty.
      get { return !_enabled || _value == 0; }
    }

    [Category("Data")]
    [DefaultValue(0)]
    public int Value
    {
      get { return _value; }
      set { this.UpdateAssignment(ref _value, value); }
    }

    #endregion

    #region Methods

    public virtual LimitInfo Clone()
    {
      return new LimitInfo(_value, _enabled);
    }

    #endregion

    public override bool Equals(object obj)
    {
      bool result;

      if (obj == null)
      {
        result = false;
      }
      else if (ReferenceEquals(this, obj))
      {
        result = true;
      }
      else if (obj.GetType() != this.GetType())
      {
        result = false;
      }
      else
      {
        result = this.Equals((LimitInfo)obj);
      }

      return result;
    }

    public override int GetHashCode()
    {
      return (_enabled.GetHashCode() * 397) ^ _value;
    }

    /// <summary>
    /// Writes the fields directly, bypassing the UpdateAssignment path the setters use.
    /// </summary>
    public void Reset()
    {
      _enabled = false;
      _value = 0;      
    }

    /// <summary>
    /// (5, false) and (5, true) are unequal, since the flag is compared as well as the value.
    /// </summary>
    public bool Equals(LimitInfo other)
    {
      if (other is null)
        return false;
      if (this.Enabled != other.Enabled)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      return this.Value == other.Value;
    }
  }
}
