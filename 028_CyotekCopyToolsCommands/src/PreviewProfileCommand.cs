/*
 * Previews the selected profiles through the execution flow inherited from ExecuteProfileCommand.
 * It supplies the profiles, the per-profile action and the enabled rule.
 */
using System.Linq;
using Cyotek.ApplicationServices;
using Cyotek.CopyTools.ApplicationServices;
using Cyotek.CopyTools.Properties;

namespace Cyotek.CopyTools.Commands
{
  public class PreviewProfileCommand : ExecuteProfileCommand
  {
    #region Constructors

    public PreviewProfileCommand()
      : base("Preview")
    {
      this.Text = Resources.PreviewProfileCommand_Text;
      this.ToolTipText = Resources.PreviewProfileCommand_ToolTipText;
      this.SmallImageName = Resources.PreviewProfileCommand_SmallImageName;
    }

    #endregion

    #region Methods

    /// <summary>
    /// Profiles come back in selection order, unlike RunProfileCommand, which sorts them.
    /// </summary>
    public override Profile[] GetProfiles() => this.Application.SelectedProfiles.ToArray();

    /// <summary>
    /// The application is fetched from ServiceManager.Current and cast to ICopyToolsApplication to
    /// reach PreviewProfile.
    /// </summary>
    protected override void ExecuteProfile(Profile profile) => ((ICopyToolsApplication)ServiceManager.Current.Application).PreviewProfile(profile);

    /// <summary>
    /// Enabled only while at least one profile is selected.
    /// </summary>
    protected override bool GetEnabledState() => this.Application.SelectedProfiles.Any();

    #endregion
  }
}
