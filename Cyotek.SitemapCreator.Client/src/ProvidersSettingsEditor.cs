/*
 * Shows one check box per installed sitemap provider, in the order of
 * SitemapProviderCollection.All, and ticks it when the project settings hold an entry under that
 * provider's name whose Enabled is true. WriteSettings walks the same collection in the same order
 * and copies each box back by position, so the list and the collection must stay in step between
 * the two calls.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Cyotek.SitemapCreator.ApplicationServices.Design;

namespace Cyotek.SitemapCreator.Client
{
  /// <summary>
  /// Project settings page that turns the installed sitemap providers on and off; the settings of
  /// each provider are on the pages below it.
  /// </summary>
  [ToolboxItem(false)]
  public sealed class ProvidersSettingsEditor : SettingsEditorBase
  {
    #region Fields

    private readonly CheckedListBox _providersListBox;

    #endregion

    #region Constructors

    public ProvidersSettingsEditor()
    {
      _providersListBox = new CheckedListBox { CheckOnClick = true, Dock = DockStyle.Fill, IntegralHeight = false };
      this.Controls.Add(_providersListBox);
    }

    #endregion

    #region Methods

    public override void ReadSettings()
    {
      this.IsUpdating = true;

      foreach (ISitemapProvider provider in SitemapProviderCollection.All)
      {
        _providersListBox.Items.Add(provider.Title, this.Settings.Providers.Contains(provider.Name) && this.Settings.Providers[provider.Name].Enabled);
      }

      base.ReadSettings();
    }

    public override void WriteSettings()
    {
      int index;

      index = 0;

      foreach (ISitemapProvider provider in SitemapProviderCollection.All)
      {
        // The post-increment pairs the nth provider with the nth list item; for example, the third
        // provider gets GetItemChecked(2).
        this.Settings.Providers[provider.Name].Enabled = _providersListBox.GetItemChecked(index++);
      }

      base.WriteSettings();
    }

    #endregion
  }
}
