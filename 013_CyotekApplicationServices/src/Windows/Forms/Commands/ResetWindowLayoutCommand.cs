/*
 * After a yes/no confirmation, closes every window and asks the main window to rebuild its initial
 * layout. The dock panel's layout is suspended while windows close and the layout is
 * reinitialised, and it is resumed on both the success and failure paths. If the main window is
 * not a WindowsFormsApplicationWindow, or if CloseAll returns false, a warning is shown instead.
 */
using System.Windows.Forms;
using Cyotek.ApplicationServices.Commands;
using Cyotek.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  public class ResetWindowLayoutCommand : Command
  {
    #region  Public Constructors 

    public ResetWindowLayoutCommand(IApplication application)
      : base(application, StringResourceLoader.LookupString(5018))
    {
      this.Accelerator = 'r';
    }

    #endregion Public Constructors

    #region  Methods 

    public override void Execute(CommandSource source, params object[] arguments)
    {
      bool windowsClosed;

      base.Execute(source, arguments);

      if (MessageWindow.Show(StringResourceLoader.LookupString(5029), this.Application.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
      {
        WindowsFormsApplicationWindow applicationWindow;

        // windowsClosed becomes true only when CloseAll succeeds, so a main window that is not a
        // WindowsFormsApplicationWindow also leads to the warning.
        windowsClosed = false;
        applicationWindow = base.Application.GetApplicationWindow() as WindowsFormsApplicationWindow;

        if (applicationWindow != null)
        {
          applicationWindow.DockPanel.SuspendLayout();

          if (base.Application.Windows.CloseAll())
          {
            // NotifyInitializeLayout runs only after every window has closed, and before
            // ResumeLayout.
            applicationWindow.NotifyInitializeLayout();

            windowsClosed = true;

            applicationWindow.DockPanel.ResumeLayout();
          }
          else
          {
            applicationWindow.DockPanel.ResumeLayout();
          }
        }

        if (!windowsClosed)
        {
          // This warning appears only when the user answered Yes and the reset did not complete.
          MessageWindow.Show(StringResourceLoader.LookupString(4818), this.Application.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }
      }
    } 
    #endregion
  }
}
