/*
 * Maps the project's ContentEncoding flags onto a group of check boxes. ReadSettings ticks each
 * box whose flag bit is set in Settings.ContentEncoding. WriteSettings rebuilds the value by
 * OR-ing in the bit of each ticked box, stores it, and then calls the base method, as ReadSettings
 * also does last. OnLayout chains the group's controls together in a fixed order with AlignTo and
 * then sizes the group box to end at the warning label.
 */
namespace Cyotek.Web.Crawler.Ui.Design
{
  public class CompressionCrawlSettingsEditor : BaseSettingsEditor
  {
    #region Fields

    private System.ComponentModel.IContainer components;

    private Cyotek.Windows.Forms.GroupBox _groupBoxCompression;

    private System.Windows.Forms.CheckBox _checkBoxDeflate;

    private System.Windows.Forms.CheckBox _checkBoxGzip;

    private System.Windows.Forms.CheckBox _checkBoxIdentity;

    private Cyotek.Windows.Forms.WrapLabel _labelInfo;

    private Cyotek.Windows.Forms.SimpleLabel _labelWarningInfo;

    private System.Windows.Forms.CheckBox _checkBoxSdch;

    private System.Windows.Forms.CheckBox _checkBoxZstd;

    #endregion Fields

    #region Constructors

    public CompressionCrawlSettingsEditor()
    {
      this.InitializeComponent();
    }

    #endregion Constructors

    #region Methods

    public override void ReadSettings()
    {
      Cyotek.Net.Http.ContentEncoding encoding;

      encoding = this.Settings.ContentEncoding;

      // Each box reads a single bit, so a stored value with several flags ticks several boxes and
      // None clears all five.
      this._checkBoxIdentity.Checked = (encoding & Cyotek.Net.Http.ContentEncoding.Identity) != 0;
      this._checkBoxZstd.Checked = (encoding & Cyotek.Net.Http.ContentEncoding.Zstd) != 0;
      this._checkBoxDeflate.Checked = (encoding & Cyotek.Net.Http.ContentEncoding.Deflate) != 0;
      this._checkBoxGzip.Checked = (encoding & Cyotek.Net.Http.ContentEncoding.Gzip) != 0;
      this._checkBoxSdch.Checked = (encoding & Cyotek.Net.Http.ContentEncoding.Sdch) != 0;

      base.ReadSettings();
    }

    public override void WriteSettings()
    {
      WebCrawlerProject settings;
      Cyotek.Net.Http.ContentEncoding encoding;

      settings = this.Settings;
      // Starting from None rather than the stored value means any bit without a box here is not
      // carried over on save.
      encoding = Cyotek.Net.Http.ContentEncoding.None;

      if (this._checkBoxSdch.Checked)
      {
        encoding |= Cyotek.Net.Http.ContentEncoding.Sdch;
      }

      if (this._checkBoxIdentity.Checked)
      {
        encoding |= Cyotek.Net.Http.ContentEncoding.Identity;
      }

      if (this._checkBoxZstd.Checked)
      {
        encoding |= Cyotek.Net.Http.ContentEncoding.Zstd;
      }

      if (this._checkBoxGzip.Checked)
      {
        encoding |= Cyotek.Net.Http.ContentEncoding.Gzip;
      }

      if (this._checkBoxDeflate.Checked)
      {
        encoding |= Cyotek.Net.Http.ContentEncoding.Deflate;
      }

      // With every box unchecked the project is saved with Cyotek.Net.Http.ContentEncoding.None.
      settings.ContentEncoding = encoding;

      base.WriteSettings();
    }

    protected override void Dispose(bool disposing)
    {
      // Owned components are released only on an explicit dispose, not from a finalizer pass.
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }

      base.Dispose(disposing);
    }

    protected override void OnLayout(System.Windows.Forms.LayoutEventArgs e)
    {
      base.OnLayout(e);

      // The order of this array fixes the chain: each control from index 1 onward is aligned to
      // the one before it, with the warning label last.
      System.Windows.Forms.Control[] controls = new System.Windows.Forms.Control[]
                                                {
                                                  this._labelInfo, this._checkBoxIdentity,
                                                  this._checkBoxZstd, this._checkBoxGzip, this._checkBoxSdch,
                                                  this._checkBoxDeflate, this._labelWarningInfo
                                                };

      // The pattern is false when the group box is null or disposed, so no alignment is attempted
      // then.
      if (this._groupBoxCompression is { IsDisposed: false })
      {
        // Stopping at Length - 1 keeps i + 1 in range; with seven controls this makes six AlignTo
        // calls.
        for (int i = 0; i < controls.Length - 1; i++)
        {
          ControlLayoutExtensions.AlignTo(controls[i + 1], controls[i]);
        }

        // Bottom is measured inside the group box, so after the chain runs the box ends exactly at
        // the warning label's lower edge.
        this._groupBoxCompression.Height = this._labelWarningInfo.Bottom;
      }
    }

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CompressionCrawlSettingsEditor));

      this._labelInfo = new Cyotek.Windows.Forms.WrapLabel();
      this._groupBoxCompression = new Cyotek.Windows.Forms.GroupBox();
      this._checkBoxSdch = new System.Windows.Forms.CheckBox();
      this._checkBoxGzip = new System.Windows.Forms.CheckBox();
      this._checkBoxDeflate = new System.Windows.Forms.CheckBox();
      this._checkBoxZstd = new System.Windows.Forms.CheckBox();
      this._checkBoxIdentity = new System.Windows.Forms.CheckBox();
      this._labelWarningInfo = new Cyotek.Windows.Forms.SimpleLabel();
      this._groupBoxCompression.SuspendLayout();
      this.SuspendLayout();
      //
      // _labelInfo
      //
      this._labelInfo.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
      this._labelInfo.Location = new System.Drawing.Point(8, 16);
      this._labelInfo.Name = "_labelInfo";
      this._labelInfo.Size = new System.Drawing.Size(529, 78);
      this._labelInfo.TabIndex = 0;
      this._labelInfo.Text = resources.GetString("_labelInfo.Text");
      //
      // _groupBoxCompression
      //
      this._groupBoxCompression.Controls.Add(this._checkBoxDeflate);
      this._groupBoxCompression.Controls.Add(this._checkBoxIdentity);
      this._groupBoxCompression.Controls.Add(this._labelWarningInfo);
      this._groupBoxCompression.Controls.Add(this._labelInfo);
      this._groupBoxCompression.Controls.Add(this._checkBoxSdch);
      this._groupBoxCompression.Controls.Add(this._checkBoxGzip);
      this._groupBoxCompression.Controls.Add(this._checkBoxZstd);
      this._groupBoxCompression.Dock = System.Windows.Forms.DockStyle.Top;
      this._groupBoxCompression.Location = new System.Drawing.Point(0, 0);
      this._groupBoxCompression.Name = "_groupBoxCompression";
      this._groupBoxCompression.Size = new System.Drawing.Size(543, 274);
      this._groupBoxCompression.TabIndex = 0;
      this._groupBoxCompression.TabStop = false;
      this._groupBoxCompression.Text = "Compression Options";
      //
      // _checkBoxSdch
      //
      this._checkBoxSdch.AutoSize = true;
      this._checkBoxSdch.Location = new System.Drawing.Point(11, 175);
      this._checkBoxSdch.Name = "_checkBoxSdch";
      this._checkBoxSdch.Size = new System.Drawing.Size(49, 17);
      this._checkBoxSdch.TabIndex = 4;
      this._checkBoxSdch.Text = "SDCH";
      this._checkBoxSdch.UseVisualStyleBackColor = true;
      //
      // _checkBoxGzip
      //
      this._checkBoxGzip.AutoSize = true;
      this._checkBoxGzip.Location = new System.Drawing.Point(11, 152);
      this._checkBoxGzip.Name = "_checkBoxGzip";
      this._checkBoxGzip.Size = new System.Drawing.Size(47, 17);
      this._checkBoxGzip.TabIndex = 3;
      this._checkBoxGzip.Text = "gzip";
      this._checkBoxGzip.UseVisualStyleBackColor = true;
      //
      // _checkBoxDeflate
      //
      this._checkBoxDeflate.AutoSize = true;
      this._checkBoxDeflate.Location = new System.Drawing.Point(11, 198);
      this._checkBoxDeflate.Name = "_checkBoxDeflate";
      this._checkBoxDeflate.Size = new System.Drawing.Size(54, 17);
      this._checkBoxDeflate.TabIndex = 5;
      this._checkBoxDeflate.Text = "deflate";
      this._checkBoxDeflate.UseVisualStyleBackColor = true;
      //
      // _checkBoxZstd
      //
      this._checkBoxZstd.AutoSize = true;
      this._checkBoxZstd.Location = new System.Drawing.Point(11, 129);
      this._checkBoxZstd.Name = "_checkBoxZstd";
      this._checkBoxZstd.Size = new System.Drawing.Size(60, 17);
      this._checkBoxZstd.TabIndex = 2;
      this._checkBoxZstd.Text = "zstd/br";
      this._checkBoxZstd.UseVisualStyleBackColor = true;
      //
      // _checkBoxIdentity
      //
      this._checkBoxIdentity.AutoSize = true;
      this._checkBoxIdentity.Location = new System.Drawing.Point(11, 106);
      this._checkBoxIdentity.Margin = new System.Windows.Forms.Padding(3, 12, 3, 3);
      this._checkBoxIdentity.Name = "_checkBoxIdentity";
      this._checkBoxIdentity.Size = new System.Drawing.Size(116, 17);
      this._checkBoxIdentity.TabIndex = 1;
      this._checkBoxIdentity.Text = "Uncompressed data";
      this._checkBoxIdentity.UseVisualStyleBackColor = true;
      //
      // _labelWarningInfo
      //
      this._labelWarningInfo.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
      this._labelWarningInfo.BackColor = System.Drawing.SystemColors.Info;
      this._labelWarningInfo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this._labelWarningInfo.FitToWidth = true;
      this._labelWarningInfo.ForeColor = System.Drawing.SystemColors.InfoText;
      this._labelWarningInfo.Icon = Cyotek.Windows.Forms.StockIcon.Information16x16;
      this._labelWarningInfo.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
      this._labelWarningInfo.Location = new System.Drawing.Point(11, 221);
      this._labelWarningInfo.Name = "_labelWarningInfo";
      this._labelWarningInfo.Padding = new System.Windows.Forms.Padding(6);
      this._labelWarningInfo.Size = new System.Drawing.Size(526, 40);
      this._labelWarningInfo.TabIndex = 6;
      this._labelWarningInfo.Text = "Disabling this option may increase bandwidth used, increase the time needed to cr" +
                                    "awl the site, and slow down the rendering of the log.";
      this._labelWarningInfo.TextAlign = System.Drawing.ContentAlignment.TopLeft;
      this._labelWarningInfo.WordWrap = true;
      //
      // CompressionCrawlSettingsEditor
      //
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this._groupBoxCompression);
      this.Name = "CompressionCrawlSettingsEditor";
      this.Size = new System.Drawing.Size(543, 316);
      this._groupBoxCompression.ResumeLayout(false);
      this._groupBoxCompression.PerformLayout();
      this.ResumeLayout(false);
    }

    #endregion Methods
  }
}
