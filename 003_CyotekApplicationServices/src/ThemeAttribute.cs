using System;

namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Specifies that a class represents a theme.
  /// </summary>  
  [AttributeUsage(AttributeTargets.Class, Inherited = false)]
  public sealed class ThemeAttribute : Attribute
  {
    #region Fields

    /// <summary>
    /// The usage has no AllowMultiple, so a class carries at most one theme name.
    /// </summary>
    private readonly string _name;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ThemeAttribute"/> class.
    /// </summary>
    /// <param name="name">The name of the theme.</param>
    public ThemeAttribute(string name)
    {
      // Stored without validation, so a null or empty name is accepted.
      _name = name;
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    ///  The name of theme.
    /// </summary>
    /// <value>The Name value.</value>
    public string Name
    {
      get
      {
        return _name;
      }
    }

    #endregion Properties
  }
}
