/*
 * Update prompt with fields that callers set before showing it. Loading fills the designer's {0}
 * placeholders with the product name and the new version, and shows the product image. The
 * Download button opens UpdateUri and then closes the dialog.
 */
using System;
using Cyotek.ApplicationServices;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  public partial class UpdateAvailableDialog
  {
    #region Instance Fields
    private Version _currentVersion;
    private Uri _updateUri;
    private Version _updateVersion;

    #endregion

    #region Public Constructors

    public UpdateAvailableDialog()
    {
      InitializeComponent();
    }

    #endregion

    #region Public Properties

    public Version CurrentVersion
    {
      get { return _currentVersion; }
      set { _currentVersion = value; }
    }

    public Uri UpdateUri
    {
      get { return _updateUri; }
      set { _updateUri = value; }
    }

    public Version UpdateVersion
    {
      get { return _updateVersion; }
      set { _updateVersion = value; }
    }

    #endregion
    #region Protected Methods

    protected override void OnLoad(EventArgs e)
    {
      // Formatted in place before base.OnLoad, so Load handlers see the final strings; a null
      // UpdateVersion formats as an empty string.
      this._headerLabel.Text = string.Format(this._headerLabel.Text, AssemblyHelpers.GetProductName());
      this._versionLabel.Text = string.Format(this._versionLabel.Text, this.UpdateVersion);
      this._pictureBox.Image = AssemblyHelpers.GetMediumAboutImage();
      base.OnLoad(e);
    }

    #endregion
  }
}
