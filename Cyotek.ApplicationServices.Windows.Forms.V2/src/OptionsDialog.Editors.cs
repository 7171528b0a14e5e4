using System.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  /// <summary>
  /// Where <see cref="OptionsDialog"/> puts the editors of its categories; the plain dialog shows
  /// them on itself, <see cref="TreeOptionsDialog"/> beside a tree of the categories.
  /// </summary>
  partial class OptionsDialog
  {
    #region Methods

    protected virtual void AddCategoryUiElement(IPropertyCategory category)
    {
    }

    protected virtual Control GetCategoryEditorHost(IPropertyCategory category)
    {
      return this;
    }

    #endregion
  }
}
