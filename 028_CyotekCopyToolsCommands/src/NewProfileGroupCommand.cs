/*
 * Asks the user for a name, then adds a profile group with that name to the profile set and makes
 * it the selected group. A null or empty result does nothing, and a name the groups already
 * contain only shows a warning.
 */
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.CopyTools.ApplicationServices;
using Cyotek.Windows.Forms;

namespace Cyotek.CopyTools.Commands
{
  public class NewProfileGroupCommand : CopyToolsCommand
  {
    #region Public Constructors

    public NewProfileGroupCommand() : base(e.ay(36939))
    {
      this.Text = e.ay(36969);
      this.ToolTipText = e.ay(36890);
    }

    #endregion

    #region Public Methods

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      string name;

      base.Execute(commandSource, arguments);
      name = InputDialog.ShowInputDialog(this.Application.MainForm, e.ay(36904), e.ay(37081));

      if (string.IsNullOrEmpty(name))
      {
        return;
      }

      // Checked before Add so that a name the collection already reports is not added a second
      // time.
      if (this.Application.ProfileSet.Groups.Contains(name))
      {
        MessageWindow.Show(e.ay(37039), e.ay(37189), this.Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
      }
      else
      {
        ProfileGroup profileGroup;

        profileGroup = this.Application.ProfileSet.Groups.Add(name);
        this.Application.SelectedProfileGroup = profileGroup;
      }
    }

    #endregion Public Methods
  }
}
