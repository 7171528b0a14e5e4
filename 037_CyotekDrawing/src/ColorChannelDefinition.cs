/*
 * Immutable description of one colour channel: its name, an integer minimum and maximum, and the
 * TypeCode of its data. Equality and hashing use all four values, so two definitions built from
 * the same arguments are interchangeable as dictionary keys.
 */
using System;

namespace Cyotek.Drawing
{
  public struct ColorChannelDefinition : IEquatable<ColorChannelDefinition>
  {
    #region Private Fields

    private readonly TypeCode _dataType;
    private readonly int _maximum;
    private readonly int _minimum;
    private readonly string _name;

    #endregion Private Fields

    #region Public Constructors

    public ColorChannelDefinition(string name, int minimum, int maximum, TypeCode dataType)
      : this()
    {
      this._name = name;
      this._minimum = minimum;
      this._maximum = maximum;
      this._dataType = dataType;
    }

    #endregion Public Constructors

    #region Public Properties

    public TypeCode DataType
    {
      get { return this._dataType; }
    }

    public int Maximum
    {
      get { return this._maximum; }
    }

    public int Minimum
    {
      get { return this._minimum; }
    }

    public string Name
    {
      get { return this._name; }
    }

    #endregion Public Properties

    #region Public Methods

    public override bool Equals(object obj)
    {
      // Requires the exact same runtime type. Any other type, or null, gives false before the
      // cast, so the unboxing cast cannot fail.
      return obj != null && ReferenceEquals(this.GetType(), obj.GetType()) && this.Equals((ColorChannelDefinition)obj);
    }

    public override int GetHashCode()
    {
      unchecked
      {
        int result = 17;

        if (this._name != null)
        {
          // A null name is skipped, so a default instance still hashes. unchecked lets the
          // multiplications wrap instead of throwing.
          result = result * 486187739 + this._name.GetHashCode();
        }

        result = result * 486187739 + this._minimum.GetHashCode();
        result = result * 486187739 + this._maximum.GetHashCode();
        result = result * 486187739 + this._dataType.GetHashCode();

        return result;
      }
    }

    public bool Equals(ColorChannelDefinition other)
    {
      // The static String.Equals handles null names, and two null names are equal.
      return String.Equals(other.Name, this._name) && this._maximum == other.Maximum && this._minimum == other.Minimum && this._dataType == other.DataType;
    }

    #endregion Public Methods
  }
}
