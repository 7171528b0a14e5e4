/*
 * Registers the project description panel as a properties viewer with order index 50. Its control
 * is a ProjectCommentsView, and the viewer is identified by that view's ViewName, "comments".
 */
using System.Windows.Forms;
using Cyotek.ApplicationServices;

namespace Cyotek.Slicr.ApplicationServices.Views
{
  /// <summary>
  /// The project description view, opened by <see cref="Commands.ViewProjectCommentsCommand"/>.
  /// </summary>
  [AutoLoad]
  public class ProjectComments : ViewerBase
  {
    #region Constructors

    public ProjectComments()
      : base(ProjectCommentsView.ViewName)
    {
      this.Text = "Description";
      this.OrderIndex = 50;
      this.Type = ViewerType.Properties;
      this.SmallImageName = "description.png";
    }

    #endregion

    #region Methods

    /// <summary>
    /// Each call builds a new ProjectCommentsView, which loads the comments when it is reloaded.
    /// </summary>
    protected override Control CreateControl()
    {
      return new ProjectCommentsView();
    }

    #endregion
  }
}
