using System;

namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Contains event information for events which include a menu.
  /// </summary>
  public class MenuEventArgs : EventArgs
  {
    #region Fields

    /// <summary>
    /// Fixed at construction and may be null.
    /// </summary>
    private readonly IMenu _menu;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="MenuEventArgs"/> class.
    /// </summary>
    /// <param name="menu">The menu.</param>
    public MenuEventArgs(IMenu menu)
    {
      // Stored as given, with no null check.
      _menu = menu;
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// Gets the menu.
    /// </summary>
    public IMenu Menu
    {
      get { return _menu; }
    }

    #endregion Properties
  }
}
