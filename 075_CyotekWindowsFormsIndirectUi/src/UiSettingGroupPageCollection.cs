using System.Collections.ObjectModel;

namespace Cyotek.Windows.Forms.IndirectUi
{
  /// <summary>
  /// The settings pages offered to the options dialog, keyed by page name.
  /// </summary>
  public class UiSettingGroupPageCollection : KeyedCollection<string, UiSettingGroupPage>
  {
    #region Methods

    protected override string GetKeyForItem(UiSettingGroupPage item)
    {
      return item.Name ?? string.Empty;
    }

    #endregion Methods
  }
}
