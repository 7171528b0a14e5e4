/*
 * Defines a command that toggles a boolean setting for automatic RSS updates. It passes its
 * command name, the setting key and a default of true to the base settings command.
 */
namespace Cyotek.Extensions.Rss.Commands
{
  using Cyotek.ApplicationServices;
  using Cyotek.ApplicationServices.Commands;

  [AutoRegister]
  public class RssAutomaticUpdateToggleCommand : BooleanSettingsCommand
  {
    #region Constructors

    public RssAutomaticUpdateToggleCommand(IApplication application)
      : base(application, "RssAutomaticUpdateToggle", "rss_automatic_update_enabled", true)
    {
      this.Accelerator = 'a';
    }

    #endregion Constructors
  }
}
