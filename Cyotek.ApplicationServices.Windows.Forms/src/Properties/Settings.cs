// The shell's own settings (013 reads Properties.Settings.Default; the class is missing from the parts).
namespace Cyotek.ApplicationServices.Windows.Forms.Properties
{
  internal sealed class Settings
  {
    #region Properties

    public static Settings Default { get; } = new Settings();

    /// <summary>
    /// Registry key (under the product's settings) of the most recently used files list.
    /// </summary>
    public string RecentFilesKey
    {
      get { return "RecentFiles"; }
    }

    #endregion
  }
}
