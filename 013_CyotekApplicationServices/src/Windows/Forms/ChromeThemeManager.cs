using System;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  /// <summary>
  /// Provides functionality to manage themes for WinForms applications.
  /// </summary>
  public class ChromeThemeManager : ThemeManager
  {
    #region Constructors

    /// <summary>Initializes a new instance of the <see cref="ChromeThemeManager"/> class.</summary>
    public ChromeThemeManager()
    {
      // Every ITheme type in this assembly is created through its parameterless constructor, so
      // each theme type needs one or construction of the manager fails.
      foreach (Type type in this.GetType().Assembly.GetTypes<ITheme>())
      {
        this.RegisterTheme((ITheme)Activator.CreateInstance(type));
      }
    }

    #endregion
  }
}
