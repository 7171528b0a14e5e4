/*
 * Opens the template editor on the project's HTML templates, with the built-in HTML default set
 * passed in as well. The project's templates are replaced only when the editor run reports
 * success.
 */
using Cyotek.ApplicationServices;
using Cyotek.Spriter.ApplicationServices;

namespace Cyotek.Spriter.Ui.Commands
{
  [AutoLoad]
  public class HtmlTemplateEditorCommand : CommandBase
  {
    #region *Constructors*

    public HtmlTemplateEditorCommand()
      : base(Constants.CommandNames.HtmlTemplateEditor)
    {
      this.Text = Resources.HtmlTemplateEditorCommand_Text;
    }

    #endregion

    #region Instance methods

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      HtmlTemplateCollection templates;
      TemplateEditorDialog window;

      base.Execute(commandSource, arguments);

      ISpriterApplication application = (ISpriterApplication)this.Application;
      SpriterProject project          = application.Project;
      SpriterProjectBuilder builder   = application.ProjectBuilder;

      window = new TemplateEditorDialog(project, builder, project.HtmlTemplates, TemplateCollection.HtmlDefault);

      try
      {
        // The edited templates are copied into a new HtmlTemplateCollection and assigned to the
        // project. If the run returns false, project.HtmlTemplates keeps its previous collection.
        if (window.Run())
        {
          templates = new HtmlTemplateCollection();
          templates.AddRange(window.Templates);

          project.HtmlTemplates = templates;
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
