/*
 * Opens the template editor on the project's CSS templates, with the built-in CSS default set
 * passed in as well. The project's templates are replaced only when the editor run reports
 * success.
 */
using Cyotek.ApplicationServices;
using Cyotek.Spriter.ApplicationServices;

namespace Cyotek.Spriter.Ui.Commands
{
  [AutoLoad]
  public class CssTemplateEditorCommand : CommandBase
  {
    #region *Constructors*

    public CssTemplateEditorCommand()
      : base(Constants.CommandNames.CssTemplateEditor)
    {
      this.Text = Resources.CssTemplateEditorCommand_Text;
    }

    #endregion

    #region Instance methods

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      CssTemplateCollection templates;
      TemplateEditorDialog  window;

      base.Execute(commandSource, arguments);

      ISpriterApplication application = (ISpriterApplication)this.Application;
      SpriterProject project          = application.Project;
      SpriterProjectBuilder builder   = application.ProjectBuilder;

      window = new TemplateEditorDialog(project, builder, project.CssTemplates, TemplateCollection.CssDefault);

      try
      {
        // The edited templates are copied into a new collection and assigned to the project. If
        // the run returns false, project.CssTemplates keeps its previous collection.
        if (window.Run())
        {
          templates = new CssTemplateCollection();
          templates.AddRange(window.Templates);

          project.CssTemplates = templates;
        }
      }
      finally
      {
        // The dialog is disposed whether Run returns true, returns false or throws.
        window?.Dispose();
      }
    }

    #endregion
  }
}
