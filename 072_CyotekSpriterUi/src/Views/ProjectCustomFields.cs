/*
 * Describes a properties-type viewer with its caption, icon and position. Each call to
 * CreateControl builds a new ProjectCustomFieldsView.
 */
using System.Windows.Forms;
using Cyotek.ApplicationServices;

namespace Cyotek.Spriter.Ui.Views
{
  /// <summary>
  /// Registers the custom fields view, which ViewCustomFieldsCommand activates.
  /// </summary>
  [AutoLoad]
  public class ProjectCustomFields : ViewerBase
  {
    #region Constructors

    public ProjectCustomFields()
      : base(Constants.ViewNames.Fields)
    {
      this.Text = Resources.ViewCustomFieldsCommand_Text;
      this.SmallImageName = Bitmaps.CustomFields;
      this.Type = ViewerType.Properties;
      // Ordered 50, which places it before the watched folders viewer (60).
      this.OrderIndex = 50;
    }

    #endregion

    #region Methods

    protected override Control CreateControl()
    {
      return new ProjectCustomFieldsView();
    }

    #endregion
  }
}
