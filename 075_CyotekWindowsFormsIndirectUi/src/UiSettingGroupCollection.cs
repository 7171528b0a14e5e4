using System.Collections.ObjectModel;

namespace Cyotek.Windows.Forms.IndirectUi
{
  /// <summary>
  /// Settings groups, keyed by group name.
  /// </summary>
  public class UiSettingGroupCollection : KeyedCollection<string, UiSettingGroup>
  {
    #region Methods

    protected override string GetKeyForItem(UiSettingGroup item)
    {
      return item.Name ?? string.Empty;
    }

    #endregion Methods
  }
}
