/*
 * Help-preference command that selects the internal browser, with accelerator 'e'; checking and
 * storing the preference come from the SetHelpPreferenceCommand base.
 */
using Cyotek.ApplicationServices.Windows.Forms.Properties;

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  public sealed class SetHelpPreferenceInternalBrowserCommand : SetHelpPreferenceCommand
  {
    #region  Constructors

    public SetHelpPreferenceInternalBrowserCommand(IApplication application)
      : base(application, Resources.SetHelpPreferenceInternalBrowserCommand_Name, HelpPreference.InternalBrowser)
    {
      this.Accelerator = 'e';
    }

    #endregion  Constructors
  }
}
