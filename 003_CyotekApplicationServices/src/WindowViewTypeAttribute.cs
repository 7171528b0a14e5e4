using System;

namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Specifies the <see cref="ViewType"/> for a window.
  /// </summary>
  [AttributeUsage(AttributeTargets.Class, Inherited = false)]
  public sealed class WindowViewTypeAttribute : Attribute
  {
    #region Fields

    private readonly string _guid;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="WindowViewTypeAttribute"/> class.
    /// </summary>
    /// <param name="guid">The GUID.</param>
    public WindowViewTypeAttribute(string guid)
    {
      // The GUID is kept as the raw string and is not parsed, so a malformed value is only
      // detected wherever it is later read.
      _guid = guid;
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// Gets the guid string.
    /// </summary>
    /// <value>The guid string.</value>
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
