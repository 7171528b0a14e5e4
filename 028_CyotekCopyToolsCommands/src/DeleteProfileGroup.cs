/*
 * Removes the currently selected profile group from the application's profile set, but only after
 * the user answers Yes to a Yes/No question box; any other answer leaves the groups unchanged.
 */
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.CopyTools.ApplicationServices;
using Cyotek.Windows.Forms;

namespace Cyotek.CopyTools.Commands
{
  public class DeleteProfileGroup : CopyToolsProfileGroupCommand
  {
    #region Public Constructors

    public DeleteProfileGroup() : base(e.ay(37364))
    {
      this.Text = e.ay(37269);
      this.ToolTipText = e.ay(37445);
    }

    #endregion Public Constructors

    #region Public Methods

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      if (
        MessageWindow.Show(e.ay(37485), e.ay(37401), this.Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question)
        == DialogResult.Yes)
      {
        // The group removed is whichever one is selected at the moment the question box closes.
        this.Application.ProfileSet.Groups.Remove(this.Application.SelectedProfileGroup);
      }
    }

    #endregion Public Methods
  }
}
