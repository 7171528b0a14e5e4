/*
 * Shows the export options dialog when the command runs or F5 is pressed. It then asks before
 * overwriting any file the enabled outputs would write, runs the builder's export and shows a
 * completion dialog on success. One project.ExportOptions instance is passed to both dialogs and
 * read in between, so the checks see the options as they stand after the first dialog closes.
 */
using System.Collections.Generic;
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Windows.Forms;
using Cyotek.Spriter.ApplicationServices;

namespace Cyotek.Spriter.Ui.Commands
{
  [AutoLoad]
  public class ExportCommand : CommandBase
  {
    #region *Constructors*

    public ExportCommand()
      : base(Constants.CommandNames.Export)
    {
      this.Text = Resources.ExportCommand_Text;
      this.ToolTipText = Resources.ExportCommand_ToolTip;
      this.SmallImageName = Bitmaps.ExportMed;
      this.ShortcutKeys = System.Windows.Forms.Keys.F5;
    }

    #endregion

    #region Instance methods

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      ISpriterApplication application = (ISpriterApplication)this.Application;
      SpriterProject project = application.Project;
      SpriterProjectBuilder builder = application.ProjectBuilder;

      using (ExportDialog window = new ExportDialog(project.ExportOptions))
      {
        if (window.ShowDialog(this.Application.MainForm) == System.Windows.Forms.DialogResult.OK)
        {
          // Collects the file name of each enabled output (CSS, sprite sheet image, HTML). With
          // all three enabled it holds three names; with none enabled it is empty.
          List<string> errors = new List<string>();

          if (project.ExportOptions.ExportCss)
          {
            errors.Add(project.ExportOptions.CssFileName);
          }

          if (project.ExportOptions.ExportSpriteSheet)
          {
            errors.Add(project.ExportOptions.ImageFileName);
          }

          if (project.ExportOptions.ExportHtml)
          {
            errors.Add(project.ExportOptions.HtmlFileName);
          }

          // The export runs only if the overwrite confirmation returns true; otherwise the command
          // ends without exporting.
          if (ServiceUiHelpers.ConfirmOverwriteFile(errors.ToArray()))
          {
            // The completion dialog is shown only when the export result reports Success; a failed
            // export shows nothing here.
            if (builder.Export().Success)
            {
              using (ExportCompleteDialog form = new ExportCompleteDialog(project.ExportOptions))
              {
                form.ShowDialog(this.Application.MainForm);
              }
            }
          }
        }
      }
    }

    #endregion
  }
}
