/*
 * Defines a command that labels itself with FTP text, icon and tooltip, and on execution runs the
 * base command handling before opening the settings dialog for the add-in manager's application
 * instance.
 */
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Windows.Forms;

namespace Cyotek.SitemapCreator.Addins.Ftp
{
  public sealed class FtpSettingsCommand : CommandBase
  {
    #region Constructors

    public FtpSettingsCommand()
      : base("Configure FTP settings")
    {
      this.Text = @"FTP Settings";
      this.SmallImageName = Resources.R.ImageResources.Images_Ftp_Icon_16px_png;
      this.ToolTipText = @"Configure FTP settings";
    }

    #endregion Constructors

    #region Methods

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      // The base handling runs first, so the dialog opens only after it returns.
      base.Execute(commandSource, arguments);

      SettingsDialog.ShowDialog(AddInManager.Instance.ApplicationInstance);
    }

    #endregion Methods
  }
}
