using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.ExceptionHandler;
using Cyotek.Windows.Forms;

namespace Cyotek.Web.Crawler.Ui.Commands
{
  /// <summary>
  /// Captures a form using the <see cref="CaptureFormDialog"/>.
  /// </summary>
  public sealed class CaptureFormCommand : CrawlerCommand
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="CaptureFormCommand"/> class.
    /// </summary>
    public CaptureFormCommand()
      : base("CaptureFormCommand.Name")
    {
      this.SmallImageName = "CaptureFormIcon16";
      this.Text = "Capture &Form...";
      this.ToolTipText = "Captures a form that can be used to authenticate against protected websites";
    }

    #endregion

    #region  Methods

    /// <summary>
    /// Executes the command in response to the <paramref name="commandSource" />.
    /// </summary>
    /// <param name="commandSource">The command source.</param>
    /// <param name="arguments">An optional parameter list.</param>
    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      WebCrawlerProject project;

      base.Execute(commandSource, arguments);

      project = base.Settings;

      if (project != null)
      {
        // Failures while showing or handling the dialog are reported through the exception manager
        // rather than propagating to the caller.
        ExceptionManager.PerformAction(() => { this.ShowDialog(project); }, "Unable to show the form capture window.", "The operation to capture a form failed. See exception details for more information.");
      }
      else
      {
        MessageWindow.Show("This function requires an active document but one could not be identified.", MessageBoxIcon.Warning);
      }
    }

    private void ShowDialog(WebCrawlerProject project)
    {
      using (CaptureFormDialog form = new CaptureFormDialog(this.Settings))
      {
        // Only a confirmed dialog adds a form, and a clone is stored so the project's copy does
        // not share state with the disposed dialog.
        if (form.Run())
        {
          project.Forms.Add(form.Form.Clone());
        }
      }
    }

    #endregion
  }
}
