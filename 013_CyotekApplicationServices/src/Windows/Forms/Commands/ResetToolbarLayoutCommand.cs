/*
 * Resets the main window's toolbars to their default layout, but only after the user answers Yes
 * to a translated confirmation prompt.
 */
using System.Windows.Forms;
using Cyotek.ApplicationServices.Commands;
using Cyotek.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  [AutoRegister]
  public class ResetToolbarLayoutCommand : Command
  {
    #region Constructors

    public ResetToolbarLayoutCommand(IApplication application)
      : base(application, "ResetToolbarLayout")
    {
      this.Accelerator = 'r';
    }

    #endregion

    #region Overridden Methods

    public override void Execute(CommandSource source, params object[] arguments)
    {
      base.Execute(source, arguments);

      // Any answer other than Yes, including closing the prompt, leaves the toolbar layout as it
      // is.
      if (MessageWindow.Show("ResetToolbarLayout.Prompt", "ResetToolbarLayout.Title", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
      {
        WindowsFormsApplication window;

        // The cast requires the application to be a WindowsFormsApplication; any other
        // IApplication throws InvalidCastException here.
        window = (WindowsFormsApplication)this.Application;
        window.Window.ResetToolbarLayout();
      }
    }

    #endregion
  }
}
