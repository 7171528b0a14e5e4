/*
 * Provides a command that opens the event log dialog. It scans the application's open forms for an
 * existing dialog and, if found, makes it visible and brings it to the front; otherwise it creates
 * a new dialog owned by the main form.
 */
using System.Windows.Forms;
using Cyotek.ApplicationServices;

namespace Cyotek.CopyTools.EventViewer
{
  /// <summary>
  /// Defines a command which will open the current event viewer window
  /// </summary>
  [AutoLoad]
  public sealed class ViewEventLogCommand : CommandBase
  {
    #region Constructors

    public ViewEventLogCommand()
      : base("debug.events")
    {
      this.Text = "View Event Log...";
    }

    #endregion

    #region Public Methods

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      LogViewerDialog form;

      base.Execute(commandSource, arguments);

      form = null;

      foreach (Form item in System.Windows.Forms.Application.OpenForms)
      {
        LogViewerDialog actual;

        actual = item as LogViewerDialog;

        if (actual != null)
        {
          form = actual;

          break;
        }
      }

      // Reusing a found dialog keeps a second copy from being opened while one is still open.
      if (form == null)
      {
        form = new LogViewerDialog();

        form.Show(this.Application.MainForm);
      }
      else
      {
        form.Visible = true;
        form.BringToFront();
      }
    }

    #endregion
  }
}
