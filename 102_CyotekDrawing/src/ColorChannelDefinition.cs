using System;

namespace Cyotek.Drawing
{
  public readonly struct ColorChannelDefinition : IEquatable<ColorChannelDefinition>
  {
    private readonly string _name;

    private readonly int _maximum;

    private readonly int _minimum;
    private readonly TypeCode _dataType;

    /// <summary>
    /// Minimum and maximum are whole numbers even when DataType says the channel holds floats.
    /// </summary>
    public ColorChannelDefinition(string name, int minimum, int maximum, TypeCode dataType)
    {
      _name = name;
      _minimum = minimum;
      _maximum = maximum;
      this._dataType = dataType;
    }

    public TypeCode DataType => this._dataType;

    public int Maximum => this._maximum;

    public int Minimum => this._minimum;

    public string Name => this._name;

    #region Overrides of Object

    /// <summary>
    /// Determines whether the specified object is equal to the current object.
    /// </summary>
    /// <returns>
    /// true if the specified object  is equal to the current object; otherwise, false.
    /// </returns>
    public override bool Equals(object obj)
    {
      // The type check comes before the unboxing cast, so an object of any other type returns
      // false instead of throwing.
      return obj is not null && this.GetType() == obj.GetType() && this.Equals((ColorChannelDefinition)obj);
    }

    /// <summary>
    /// Serves as a hash function for a particular type.
    /// </summary>
    /// <returns>
    /// A hash code for the current <see cref="T:System.Object"/>.
    /// </returns>
    public override int GetHashCode()
    {
      // A null name is skipped rather than hashed, so two definitions that differ only by a null
      // name still hash the same way for the other fields.
      int hash = 17;

      unchecked
      {
        if (this._name != null)
        {
          hash = hash * 486187739 + this._name.GetHashCode();
        }
        hash = hash * 486187739 + this._minimum.GetHashCode();
        hash = hash * 486187739 + this._maximum.GetHashCode();
        hash = hash * 486187739 + this._dataType.GetHashCode();
      }

      return hash;
    }

    #endregion

    #region Implementation of IEquatable<ColorChannelDefinition>

    /// <summary>
    /// Indicates whether the current object is equal to another object of the same type.
    /// </summary>
    /// <returns>
    /// true if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.
    /// </returns>
    /// <param name="other">An object to compare with this object.</param>
    public bool Equals(ColorChannelDefinition other)
    {
      return string.Equals(other.Name, this._name) && this._maximum == other.Maximum && this._minimum == other.Minimum && this._dataType == other.DataType;
    }

    #endregion
  }
}
