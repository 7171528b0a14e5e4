using System;

namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Provides meta data describing the parent class.
  /// </summary>
  [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
  public sealed class MetaDataAttribute : Attribute
  {
    #region Fields

    /// <summary>
    /// AllowMultiple lets one class carry several entries, including several of the same type;
    /// nothing here enforces uniqueness.
    /// </summary>
    private readonly MetaDataType _type;

    private readonly string _value;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="MetaDataAttribute" /> class.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <param name="value">The value.</param>
    public MetaDataAttribute(MetaDataType type, string value)
    {
      _type = type;
      // The value is stored as given; null is not rejected.
      _value = value;
    }
    #endregion

    #region Instance Properties

    /// <summary>
    /// Gets the type.
    /// </summary>
    /// <value>The type.</value>
    public MetaDataType Type
    {
      get { return _type; }
    }

    /// <summary>
    /// Gets the value.
    /// </summary>
    /// <value>The value.</value>
    public string Value
    {
      get { return _value; }
    }

    #endregion
  }
}
