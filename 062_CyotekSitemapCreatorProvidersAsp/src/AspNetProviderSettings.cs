using System.ComponentModel;
using System.Windows.Forms;
using Cyotek.SitemapCreator.ApplicationServices;
using Cyotek.SitemapCreator.ApplicationServices.Design;

namespace Cyotek.SitemapCreator.Providers.AspNet
{
  [ToolboxItem(false)]
  public partial class AspNetProviderSettings : SettingsEditorBase
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="AspNetProviderSettings" /> class.
    /// </summary>
    public AspNetProviderSettings()
    {
      // Builds the controls and wires the path box's TextChanged to MarkChanged, so later path
      // edits flag the settings as unsaved.
      this.InitializeComponent();
    }

    #endregion Constructors

  }
}
