/*
 * Prompts for a new name, prefilled with the selected group's current name, and assigns it to that
 * group. A null or empty answer leaves the name unchanged.
 */
using Cyotek.ApplicationServices;
using Cyotek.CopyTools.ApplicationServices;
using Cyotek.Windows.Forms;

namespace Cyotek.CopyTools.Commands
{
  public class RenameProfileGroup : CopyToolsProfileGroupCommand
  {
    #region Public Constructors

    public RenameProfileGroup() : base(e.ay(37040))
    {
      this.Text = e.ay(37236);
      this.ToolTipText = e.ay(37125);
    }

    #endregion

    #region Public Methods

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      string newName;
      ProfileGroup group;

      base.Execute(commandSource, arguments);

      // group is assigned inside the call, so the group read for the prompt is the same one
      // renamed afterwards.
      if (
      string.IsNullOrEmpty(newName =
          InputDialog.ShowInputDialog(this.Application.MainForm, e.ay(37142), e.ay(37317), (group = this.Application.SelectedProfileGroup).Name)))
      {
        return;
      }

      group.Name = newName;
    }

    #endregion
  }
}
