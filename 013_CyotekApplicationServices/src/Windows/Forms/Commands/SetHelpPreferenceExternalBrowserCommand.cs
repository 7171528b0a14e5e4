/*
 * Help-preference command that selects the external browser, with accelerator 'b'; checking and
 * storing the preference come from the SetHelpPreferenceCommand base.
 */
using Cyotek.ApplicationServices.Windows.Forms.Properties;

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  public sealed class SetHelpPreferenceExternalBrowserCommand : SetHelpPreferenceCommand
  {
    #region  Constructors

    public SetHelpPreferenceExternalBrowserCommand(IApplication application)
      : base(application, Resources.SetHelpPreferenceExternalBrowserCommand_Name, HelpPreference.ExternalBrowser)
    {
      this.Accelerator = 'b';
    }

    #endregion  Constructors
  }
}
