/*
 * Registers a list-type viewer whose content is a FilesListPropertiesView.
 */
using Cyotek.ApplicationServices;

namespace Cyotek.Spriter.Ui.Views
{
  [AutoLoad]
  public class FilesListProperties : ViewerBase
  {
    #region  Constructors

    public FilesListProperties()
      : base("FilesListProperties")
    {
      this.Text = "File List Properties";
      this.Type = ViewerType.List;
      this.SmallImageName = "INSPECT16";
      this.OrderIndex = 20;
    }

    #endregion

    /// <summary>
    /// Each call returns a new view instance.
    /// </summary>
    protected override System.Windows.Forms.Control CreateControl()
    {
      return new FilesListPropertiesView();
    }
  }
}
