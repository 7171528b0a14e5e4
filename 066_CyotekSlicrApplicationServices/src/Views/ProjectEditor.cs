/*
 * Registers the project editor as the document-type viewer with order index 0, building a
 * ProjectEditorView on demand. The view's name "Project Editor" serves both as the viewer
 * identifier and as its title text.
 */
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.Slicr.Resources;

namespace Cyotek.Slicr.ApplicationServices.Views
{
  /// <summary>
  /// The project editor document view.
  /// </summary>
  [AutoLoad]
  public class ProjectEditor : ViewerBase
  {
    #region Constructors

    public ProjectEditor()
      : base(ProjectEditorView.ViewName)
    {
      this.Text = ProjectEditorView.ViewName;
      this.OrderIndex = 0;
      this.Type = ViewerType.Document;
      this.SmallImageName = SlicrResources.PhotoScape_16;
    }

    #endregion

    #region Methods

    protected override Control CreateControl()
    {
      return new ProjectEditorView();
    }

    #endregion
  }
}
