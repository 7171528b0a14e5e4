/*
 * Base for commands that each select one help preference and behave like radio items: executing
 * writes this command's preference to the application settings, and Checked tracks whether the
 * current setting equals that preference.
 */
using System;
using Cyotek.ApplicationServices.Commands;

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  [AutoBind]
  public abstract class SetHelpPreferenceCommand : Command
  {
    #region Fields

    private HelpPreference _helpPreference;

    #endregion Fields

    #region Constructors

    protected SetHelpPreferenceCommand(IApplication application, string name, HelpPreference preference)
      : base(application, name)
    {
      this.HelpPreference = preference;
    }

    #endregion Constructors

    #region Properties

    protected HelpPreference HelpPreference
    {
      get { return _helpPreference; }
      set { _helpPreference = value; }
    }

    #endregion Properties

    #region Methods

    public override void Attach(CommandBarItemType hostType, object host)
    {
      base.Attach(hostType, host);
      // Checked is set once on attach and then kept in step by the HelpPreferenceChanged
      // subscription, so every attached sibling command updates when any one of them changes the
      // setting.
      this.Checked = this.Application.Settings.HelpPreference == this.HelpPreference;
      this.Application.Settings.HelpPreferenceChanged += this.Settings_HelpPreferenceChanged;
    }

    public override void Execute(CommandSource source, params object[] arguments)
    {
      base.Execute(source, arguments);
      this.Application.Settings.HelpPreference = this.HelpPreference;
    }

    private void Settings_HelpPreferenceChanged(object sender, EventArgs e)
    {
      this.Checked = this.Application.Settings.HelpPreference == this.HelpPreference;
    }

    #endregion Methods
  }
}
