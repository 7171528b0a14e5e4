/*
 * Registers the custom fields panel as a properties viewer with order index 40. Its control is a
 * new CustomFieldsView, and the viewer and the view share that view's ViewName as their
 * identifier.
 */
using System.Windows.Forms;
using Cyotek.ApplicationServices;

namespace Cyotek.Slicr.ApplicationServices.Views
{
  /// <summary>
  /// The custom fields view, opened by <see cref="Commands.ViewCustomFieldsCommand"/>.
  /// </summary>
  [AutoLoad]
  public class CustomFields : ViewerBase
  {
    #region Constructors

    public CustomFields()
      : base(CustomFieldsView.ViewName)
    {
      this.Text = "Custom Fields";
      this.OrderIndex = 40;
      this.Type = ViewerType.Properties;
      this.SmallImageName = "library.png";
    }

    #endregion

    #region Methods

    /// <summary>
    /// A fresh CustomFieldsView is built on each call; it fills itself from the project when it is
    /// reloaded.
    /// </summary>
    protected override Control CreateControl()
    {
      return new CustomFieldsView();
    }

    #endregion
  }
}
