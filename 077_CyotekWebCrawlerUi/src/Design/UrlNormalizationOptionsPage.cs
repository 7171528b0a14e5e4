/*
 * Binds a crawler project's URL normalization settings to this page. ReadSettings copies
 * ForceHttps, its domain filters, PrefixMode, IgnoreCase and HonorCanonicalUris into the controls,
 * and WriteSettings copies them back. Initialize reads the project's feature flags and decides
 * whether the canonical-URI option can be edited and saved.
 */
using FeatureSupport = Cyotek.Web.Crawler.WebCrawlerFeatureSupport;
namespace Cyotek.Web.Crawler.Ui.Design
{
  public partial class UrlNormalizationOptionsPage : BaseSettingsEditor
  {
    #region Private Fields

    /// <summary>
    /// Set by Initialize and used by WriteSettings to decide whether HonorCanonicalUris is saved.
    /// </summary>
    private bool _featureEnabled;

    private System.Windows.Forms.CheckBox chkIgnoreCase;

    private System.Windows.Forms.CheckBox optMatch;

    #endregion

    #region Constructors

    public UrlNormalizationOptionsPage()
    {
      this.InitializeComponent();
    }

    #endregion

    #region Public Methods

    public override void ReadSettings()
    {
      WebCrawlerProject settings;

      settings = this.Settings;

      base.IsUpdating = true;

      this.domainFilterCollectionEditor.Filters = settings.ForceHttpsDomains;
      // Each radio button is checked only when ForceHttps equals its own value.
      this.optNoForceHttps.Checked = settings.ForceHttps == ForceHttpsOption.None;
      this.optHttp.Checked = settings.ForceHttps == ForceHttpsOption.ForceHttp;
      this.optHttps.Checked = settings.ForceHttps == ForceHttpsOption.ForceHttps;
      this.optMatch.Checked = settings.PrefixMode == PrefixMode.Match;
      this.chkIgnoreCase.Checked = settings.IgnoreCase;
      this.chkHonorCanonicalUris.Checked = settings.HonorCanonicalUris;

      base.ReadSettings();
    }

    public override void WriteSettings()
    {
      WebCrawlerProject settings;

      settings = this.Settings;

      // When the feature is off, the project keeps its existing HonorCanonicalUris value, because
      // the disabled checkbox is not read.
      if (_featureEnabled)
      {
        settings.HonorCanonicalUris = this.chkHonorCanonicalUris.Checked;
      }
      // Any PrefixMode other than Match shows as unchecked, so saving turns it into Ignore.
      settings.PrefixMode = this.optMatch.Checked ? PrefixMode.Match : PrefixMode.Ignore;
      settings.IgnoreCase = this.chkIgnoreCase.Checked;
      settings.ForceHttps = this.GetForceHttpsOption();
      this.domainFilterCollectionEditor.UpdateFiltersFromText();

      base.WriteSettings();
    }

    #endregion

    #region Overridden Methods

    protected override void Initialize()
    {
      base.Initialize();
      // A nonzero AND means the RepositioningFiles bit is set in FeatureSupport.
      this._featureEnabled = (this.Settings.FeatureSupport & FeatureSupport.RepositioningFiles) != 0;
      this.chkHonorCanonicalUris.Enabled = this._featureEnabled;
    }

    #endregion

    private ForceHttpsOption GetForceHttpsOption()
    {
      // None is checked first, then HTTPS. If neither button is checked, for example when none is
      // selected, the result is ForceHttp.
      return this.optNoForceHttps.Checked
        ? ForceHttpsOption.None
        : this.optHttps.Checked
          ? ForceHttpsOption.ForceHttps
          : ForceHttpsOption.ForceHttp;
    }
  }
}
