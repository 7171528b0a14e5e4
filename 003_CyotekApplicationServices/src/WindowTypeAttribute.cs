using System;
using System.Diagnostics.CodeAnalysis;

namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Specifies a <see cref="WindowType"/> associated with a <see cref="IWindow"/> object.
  /// </summary>
  [AttributeUsage(AttributeTargets.Class, Inherited = false)]
  [SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix", Justification = "This really is an attribute")]
  public sealed class WindowTypeAttribute : Attribute
  {
    #region Fields

    private readonly string _guid;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="WindowTypeAttribute"/> class.
    /// </summary>
    /// <param name="guid">The GUID.</param>
    public WindowTypeAttribute(string guid)
    {
      // Stored unparsed, like WindowViewTypeAttribute; Value returns exactly the string given.
      _guid = guid;
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// Gets the value represented by this object.
    /// </summary>
    /// <value>The value.</value>
    public string Value
    {
      get
      {
        return _guid;
      }
    }

    #endregion Properties
  }
}
