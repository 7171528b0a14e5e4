/*
 * Registers a properties-type viewer, marked for automatic loading, whose content is a new
 * ProjectCommentsView returned by CreateControl.
 */
using System.Windows.Forms;
using Cyotek.ApplicationServices;

namespace Cyotek.Spriter.Ui.Views
{
  [AutoLoad]
  public class ProjectComments : ViewerBase
  {
    #region Constructors

    public ProjectComments()
      : base("{3CA1FC5F-C632-41AB-B3CC-A3896C75CF52}")
    {
      this.Text = Strings.ProjectCommentsTitle;
      this.SmallImageName = ImageNames.Comment;
      this.Type = ViewerType.Properties;
      // Ordering value among viewers: 40 here, while ProjectProperties uses 10.
      this.OrderIndex = 40;
    }

    #endregion

    #region Methods

    protected override Control CreateControl()
    {
      return new ProjectCommentsView();
    }

    #endregion
  }
}
