/*
 * Shows the window list dialog owned by the main application window and, when the user confirms
 * with OK and the dialog reports an active document, brings that document's host form to the
 * front.
 */
using System.Windows.Forms;
using Cyotek.ApplicationServices.Commands;
using Cyotek.ApplicationServices.Windows.Forms.Properties;

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  public class WindowListCommand : Command
  {
    #region  Constructors

    public WindowListCommand(IApplication application)
      : base(application, Resources.WindowListCommand_Name)
    {
      this.Accelerator = 'w';
    }

    #endregion  Constructors

    #region Methods

    public override void Execute(CommandSource source, params object[] arguments)
    {
      Form owner;

      base.Execute(source, arguments);

      owner = this.Application.GetApplicationWindow();

      using (WindowListDialog dialog = new WindowListDialog(this.Application))
      {
        // The host is cast directly to Form, so this branch requires the document's host to be a
        // Form.
        if (dialog.ShowDialog(owner) == DialogResult.OK && dialog.ActiveDocument != null)
        {
          ((Form)((IWindowComponent)dialog.ActiveDocument).Host).BringToFront();
        }
      }
    }

    #endregion Methods
  }
}
