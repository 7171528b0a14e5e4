/*
 * Registers an automatically loaded properties-type viewer that hosts a new ProjectPropertiesView
 * returned by CreateControl.
 */
using System.Windows.Forms;
using Cyotek.ApplicationServices;

namespace Cyotek.Spriter.Ui.Views
{
  [AutoLoad]
  public class ProjectProperties : ViewerBase
  {
    #region Constructors

    public ProjectProperties()
      : base("{FD4DE979-F949-4A0F-9F4A-EF21AA56152D}")
    {
      this.Text = Strings.ProjectPropertiesTitle;
      this.SmallImageName = ImageNames.Image;
      this.Type = ViewerType.Properties;
      // An OrderIndex of 10 is lower than the 40 that the comments viewer uses.
      this.OrderIndex = 10;
    }

    #endregion

    #region Methods

    protected override Control CreateControl()
    {
      return new ProjectPropertiesView();
    }

    #endregion
  }
}
