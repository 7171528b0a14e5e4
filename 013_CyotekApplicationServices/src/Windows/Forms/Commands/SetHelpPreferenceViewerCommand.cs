/*
 * Help-preference command that selects the help viewer, with accelerator 'v'; checking and storing
 * the preference come from the SetHelpPreferenceCommand base.
 */
using Cyotek.ApplicationServices.Windows.Forms.Properties;

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  public sealed class SetHelpPreferenceViewerCommand : SetHelpPreferenceCommand
  {
    #region  Constructors

    public SetHelpPreferenceViewerCommand(IApplication application)
      : base(application, Resources.SetHelpPreferenceViewerCommand_Name, HelpPreference.HelpViewer)
    {
      this.Accelerator = 'v';
    }

    #endregion  Constructors
  }
}
