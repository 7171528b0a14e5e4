namespace Cyotek.Web.Crawler.Ui.Design
{
  partial class UrlNormalizationOptionsPage
  {
    #region Private Members

    private System.ComponentModel.IContainer components;

    private Cyotek.Windows.Forms.GroupBox grpCanonicalise;

    private Cyotek.Windows.Forms.GroupBox grpHttps;

    private System.Windows.Forms.CheckBox chkHonorCanonicalUris;

    private System.Windows.Forms.RadioButton optHttps;

    private System.Windows.Forms.RadioButton optNoForceHttps;

    private Cyotek.Web.Crawler.Ui.FilterCollectionTextBox domainFilterCollectionEditor;

    private System.Windows.Forms.RadioButton optHttp;

    #endregion

    #region Protected Methods

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }

      base.Dispose(disposing);
    }

    #endregion

    #region Private Methods

    private void InitializeComponent()
    {
      this.chkIgnoreCase = new System.Windows.Forms.CheckBox();
      this.optMatch = new System.Windows.Forms.CheckBox();
      this.grpCanonicalise = new Cyotek.Windows.Forms.GroupBox();
      this.chkHonorCanonicalUris = new System.Windows.Forms.CheckBox();
      this.grpHttps = new Cyotek.Windows.Forms.GroupBox();
      this.domainFilterCollectionEditor = new Cyotek.Web.Crawler.Ui.FilterCollectionTextBox();
      this.optNoForceHttps = new System.Windows.Forms.RadioButton();
      this.optHttps = new System.Windows.Forms.RadioButton();
      this.optHttp = new System.Windows.Forms.RadioButton();
      this.grpCanonicalise.SuspendLayout();
      this.grpHttps.SuspendLayout();
      this.SuspendLayout();
      // 
      // grpCanonicalise
      // 
      this.grpCanonicalise.Controls.Add(this.chkIgnoreCase);
      this.grpCanonicalise.Controls.Add(this.optMatch);
      this.grpCanonicalise.Controls.Add(this.chkHonorCanonicalUris);
      this.grpCanonicalise.Dock = System.Windows.Forms.DockStyle.Top;
      this.grpCanonicalise.Location = new System.Drawing.Point(0, 0);
      this.grpCanonicalise.Name = "grpCanonicalise";
      this.grpCanonicalise.Size = new System.Drawing.Size(390, 90);
      this.grpCanonicalise.TabIndex = 0;
      this.grpCanonicalise.TabStop = false;
      this.grpCanonicalise.Text = "Structure/Paths";
      // 
      // chkIgnoreCase
      // 
      this.chkIgnoreCase.AutoSize = true;
      this.chkIgnoreCase.Location = new System.Drawing.Point(11, 65);
      this.chkIgnoreCase.Name = global::EmbeddedStringTable.LookupString(29198);
      this.chkIgnoreCase.Size = new System.Drawing.Size(176, 17);
      this.chkIgnoreCase.TabIndex = 2;
      this.chkIgnoreCase.Text = global::EmbeddedStringTable.LookupString(28855);
      this.chkIgnoreCase.UseVisualStyleBackColor = true;
      // 
      // optMatch
      // 
      this.optMatch.AutoSize = true;
      this.optMatch.Location = new System.Drawing.Point(11, 42);
      this.optMatch.Name = global::EmbeddedStringTable.LookupString(29141);
      this.optMatch.Size = new System.Drawing.Size(217, 17);
      this.optMatch.TabIndex = 1;
      this.optMatch.Text = global::EmbeddedStringTable.LookupString(28709);
      this.optMatch.UseVisualStyleBackColor = true;
      // 
      // chkHonorCanonicalUris
      // 
      this.chkHonorCanonicalUris.AutoSize = true;
      this.chkHonorCanonicalUris.Location = new System.Drawing.Point(11, 19);
      this.chkHonorCanonicalUris.Name = "chkHonorCanonicalUris";
      this.chkHonorCanonicalUris.Size = new System.Drawing.Size(133, 17);
      this.chkHonorCanonicalUris.TabIndex = 0;
      this.chkHonorCanonicalUris.Text = "Honor canonical URIs";
      this.chkHonorCanonicalUris.UseVisualStyleBackColor = true;
      // 
      // grpHttps
      // 
      this.grpHttps.Controls.Add(this.domainFilterCollectionEditor);
      this.grpHttps.Controls.Add(this.optHttp);
      this.grpHttps.Controls.Add(this.optHttps);
      this.grpHttps.Controls.Add(this.optNoForceHttps);
      this.grpHttps.Dock = System.Windows.Forms.DockStyle.Fill;
      this.grpHttps.Location = new System.Drawing.Point(0, 90);
      this.grpHttps.Name = "grpHttps";
      this.grpHttps.Size = new System.Drawing.Size(390, 290);
      this.grpHttps.TabIndex = 1;
      this.grpHttps.TabStop = false;
      this.grpHttps.Text = "HTTP/HTTPS";
      // 
      // domainFilterCollectionEditor
      // 
      this.domainFilterCollectionEditor.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.domainFilterCollectionEditor.CueText = null;
      this.domainFilterCollectionEditor.Location = new System.Drawing.Point(30, 88);
      this.domainFilterCollectionEditor.Name = "domainFilterCollectionEditor";
      this.domainFilterCollectionEditor.Size = new System.Drawing.Size(354, 196);
      this.domainFilterCollectionEditor.TabIndex = 3;
      // 
      // optNoForceHttps
      // 
      this.optNoForceHttps.AutoSize = true;
      this.optNoForceHttps.Location = new System.Drawing.Point(11, 19);
      this.optNoForceHttps.Name = "optNoForceHttps";
      this.optNoForceHttps.Size = new System.Drawing.Size(54, 17);
      this.optNoForceHttps.TabIndex = 0;
      this.optNoForceHttps.TabStop = true;
      this.optNoForceHttps.Text = "None";
      this.optNoForceHttps.UseVisualStyleBackColor = true;
      // 
      // optHttps
      // 
      this.optHttps.AutoSize = true;
      this.optHttps.Location = new System.Drawing.Point(11, 42);
      this.optHttps.Name = "optHttps";
      this.optHttps.Size = new System.Drawing.Size(58, 17);
      this.optHttps.TabIndex = 1;
      this.optHttps.TabStop = true;
      this.optHttps.Text = "Force all detected domains to use HTTPS";
      this.optHttps.UseVisualStyleBackColor = true;
      // 
      // optHttp
      // 
      this.optHttp.AutoSize = true;
      this.optHttp.Location = new System.Drawing.Point(11, 65);
      this.optHttp.Name = "optHttp";
      this.optHttp.Size = new System.Drawing.Size(151, 17);
      this.optHttp.TabIndex = 2;
      this.optHttp.TabStop = true;
      this.optHttp.Text = "Force all domains to use HTTP";
      this.optHttp.UseVisualStyleBackColor = true;
      // 
      // UrlNormalizationOptionsPage
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.AutoScroll = false;
      this.Controls.Add(this.grpHttps);
      this.Controls.Add(this.grpCanonicalise);
      this.Name = "UrlNormalizationOptionsPage";
      this.Size = new System.Drawing.Size(390, 380);
      this.grpCanonicalise.ResumeLayout(false);
      this.grpCanonicalise.PerformLayout();
      this.grpHttps.ResumeLayout(false);
      this.grpHttps.PerformLayout();
      this.ResumeLayout(false);
    }

    #endregion
  }
}
