using System.ComponentModel;

namespace Cyotek.ApplicationServices.Commands
{
  /// <summary>
  /// Command based on theme changes.
  /// </summary>
  [AutoLoad,
   Localizable(true)]
  public class ThemeCommand : CommandBase
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ThemeCommand"/> class.
    /// </summary>
    public ThemeCommand()
      : base("T&heme")
    {
      this.Accelerator = 'h';
    }

    #endregion

    #region Instance Methods

    /// <summary>
    /// Executes the specified command.
    /// </summary>
    /// <param name="commandSource">Specifies the source that is executing the command.</param>
    /// <param name="arguments">Commands parameters</param>
    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      if (arguments.Length > 0)
      {
        // Names that the theme manager does not know are ignored, so nothing is saved and the
        // theme is left as it was.
        string themeName = arguments[0].ToString();
        ITheme theme = ServiceManager.Current.ThemeManager[themeName];

        if (theme != null)
        {
          // The name is saved before activating so the choice is remembered for the next start.
          SettingsKey.DefaultSettings.SaveSetting(Constants.LastThemeSetting, themeName);
          ServiceManager.Current.ThemeManager.ActiveTheme = theme;
        }
      }
    }

    #endregion
  }
}
