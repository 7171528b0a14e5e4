/*
 * Option page that shows three project flags about local files as check boxes. It loads them in
 * ReadSettings and stores them back in WriteSettings, each time before the base class runs its own
 * step.
 */
using System.Windows.Forms;

namespace Cyotek.Web.Crawler.Ui.Design
{
  /// <summary>
  /// Option page of how downloaded resources are named and dated on disk.
  /// </summary>
  public partial class LocalFileOptionsEditor : BaseSettingsEditor
  {
    #region Fields

    private readonly CheckBox _keepOriginalExtensionCheckBox;

    private readonly CheckBox _updateLocalTimestampsCheckBox;

    private readonly CheckBox _useQueryStringCheckBox;

    #endregion

    #region Constructors

    public LocalFileOptionsEditor()
    {
      _updateLocalTimestampsCheckBox = new CheckBox { AutoSize = true, Dock = DockStyle.Top, Text = "Set the date of local files to the date of the resource" };
      _useQueryStringCheckBox = new CheckBox { AutoSize = true, Dock = DockStyle.Top, Text = "Use the query string in local file names" };
      _keepOriginalExtensionCheckBox = new CheckBox { AutoSize = true, Dock = DockStyle.Top, Text = "Keep the original extension" };
      // Top-docked controls stack with the last added at the top, so on screen the order is
      // timestamps, query string, then extension.
      this.Controls.Add(_keepOriginalExtensionCheckBox);
      this.Controls.Add(_useQueryStringCheckBox);
      this.Controls.Add(_updateLocalTimestampsCheckBox);
    }

    #endregion

    #region Methods

    public override void ReadSettings()
    {
      WebCrawlerProject settings;

      settings = this.Settings;

      // Each box mirrors one property of the project returned by Settings.
      _updateLocalTimestampsCheckBox.Checked = settings.UpdateLocalTimestamps;
      _useQueryStringCheckBox.Checked = settings.UseQueryStringInLocalFileName;
      _keepOriginalExtensionCheckBox.Checked = settings.KeepOriginalExtension;

      base.ReadSettings();
    }

    public override void WriteSettings()
    {
      WebCrawlerProject settings;

      settings = this.Settings;

      // Writes the same three properties back, so an unchecked box stores false rather than
      // leaving the old value.
      settings.UpdateLocalTimestamps = _updateLocalTimestampsCheckBox.Checked;
      settings.UseQueryStringInLocalFileName = _useQueryStringCheckBox.Checked;
      settings.KeepOriginalExtension = _keepOriginalExtensionCheckBox.Checked;

      base.WriteSettings();
    }

    #endregion
  }
}
