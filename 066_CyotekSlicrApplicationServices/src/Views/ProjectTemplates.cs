/*
 * Registers the templates panel as a properties viewer with order index 20. Its control is a
 * ProjectTemplatesView, and the viewer is identified by that view's ViewName, "templates".
 */
using System.Windows.Forms;
using Cyotek.ApplicationServices;

namespace Cyotek.Slicr.ApplicationServices.Views
{
  /// <summary>
  /// The project templates view, opened by <see cref="Commands.ViewTemplateEditorCommand"/>.
  /// </summary>
  [AutoLoad]
  public class ProjectTemplates : ViewerBase
  {
    #region Constructors

    public ProjectTemplates()
      : base(ProjectTemplatesView.ViewName)
    {
      this.Text = "Templates";
      this.OrderIndex = 20;
      this.Type = ViewerType.Properties;
      this.SmallImageName = "project.png";
    }

    #endregion

    #region Methods

    /// <summary>
    /// Each call builds a new ProjectTemplatesView, which hands the project to its list editor when
    /// it is reloaded.
    /// </summary>
    protected override Control CreateControl()
    {
      return new ProjectTemplatesView();
    }

    #endregion
  }
}
