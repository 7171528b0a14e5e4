/*
 * Describes a properties viewer whose key is the project properties view's name, and which
 * supplies a new ProjectPropertiesView as its control.
 */
namespace Cyotek.Slicr.ApplicationServices.Views
{
  using Cyotek.ApplicationServices;
  using System.Windows.Forms;

  [AutoLoad]
  public class ProjectProperties : ViewerBase
  {
    #region Constants

    /// <summary>
    /// The viewer's key is the view's own name, so both share one identifier.
    /// </summary>
    private const string DocumentKey = ProjectPropertiesView.ViewName;

    #endregion

    #region Constructors

    public ProjectProperties()
      : base(DocumentKey)
    {
      this.Text = Resources.ProjectProperties_Name;
      this.OrderIndex = 10;
      this.Type = ViewerType.Properties;
      this.SmallImageName = ResourceKeys.ProjectPropertiesSmallImage;
    }

    #endregion

    #region Overrides

    protected override Control CreateControl()
    {
      // Each call builds a fresh view; nothing here caches or reuses an earlier one.
      return new ProjectPropertiesView();
    }

    #endregion
  }
}
