/*
 * Options page that moves the sitemap settings between the project's "Sitemap" custom setting and
 * a check box and text box.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Cyotek.Web.Crawler.Ui;

namespace Cyotek.WebCopy.Extensions.Sitemap
{
  public class SitemapSettingsEditor : BaseSettingsEditor
  {
    #region Constructors

    public SitemapSettingsEditor()
    {
      this.InitializeComponent();
    }

    #endregion
    #region Methods

    public override void ReadSettings()
    {
      SitemapSettings settings;

      base.IsUpdating = true;

      // The factory supplies a default SitemapSettings, so a project without one shows sitemap.txt
      // and an unticked box.
      settings = this.Settings.GetCustomSetting("Sitemap", () => new SitemapSettings());
      base.ReadSettings();

      this._checkBoxCreate.Checked = settings.Create;
      this._textBoxFileName.Text = settings.FileName;
    }

    public override void WriteSettings()
    {
      SitemapSettings settings;

      settings = this.Settings.GetCustomSetting("Sitemap", () => new SitemapSettings());

      settings.Create = this._checkBoxCreate.Checked;
      // The text is stored exactly as typed, including an empty string, which the extension treats
      // as no sitemap.
      settings.FileName = this._textBoxFileName.Text;

      base.WriteSettings();
    }

    protected override void Dispose(bool disposing)
    {
      // components is checked for null because InitializeComponent does not assign it.
      if (disposing && this.components != null)
      {
        this.components.Dispose();
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// The group box is only a local, so it is kept alive through the editor's Controls collection.
    /// </summary>
    private void InitializeComponent()
    {
      GroupBox group = new Cyotek.Windows.Forms.GroupBox();
      this._checkBoxCreate = new System.Windows.Forms.CheckBox();
      this._labelFileName = new System.Windows.Forms.Label();
      this._textBoxFileName = new System.Windows.Forms.TextBox();
      group.SuspendLayout();
      this.SuspendLayout();
      // 
      // group
      // 
      group.Controls.Add(this._textBoxFileName);
      group.Controls.Add(this._labelFileName);
      group.Controls.Add(this._checkBoxCreate);
      group.Dock = System.Windows.Forms.DockStyle.Top;
      group.Location = new System.Drawing.Point(0, 0);
      group.Name = "_groupGeneral";
      group.Size = new System.Drawing.Size(292, 103);
      group.TabIndex = 0;
      group.TabStop = false;
      group.Text = "General";
      // 
      // _checkBoxDownloadSitemap
      // 
      this._checkBoxCreate.AutoSize = true;
      this._checkBoxCreate.Location = new System.Drawing.Point(11, 19);
      this._checkBoxCreate.Name = "_checkBoxDownloadSitemap";
      this._checkBoxCreate.Size = new System.Drawing.Size(99, 17);
      this._checkBoxCreate.TabIndex = 5;
      this._checkBoxCreate.Text = "Create sitemap";
      this._checkBoxCreate.UseVisualStyleBackColor = true;
      // 
      // _labelFileName
      // 
      this._labelFileName.AutoSize = true;
      this._labelFileName.Location = new System.Drawing.Point(8, 49);
      this._labelFileName.Name = "_labelFileName";
      this._labelFileName.Size = new System.Drawing.Size(55, 13);
      this._labelFileName.TabIndex = 6;
      this._labelFileName.Text = "File name:";
      // 
      // _textBoxFileName
      // 
      this._textBoxFileName.Location = new System.Drawing.Point(11, 65);
      this._textBoxFileName.Name = "_textBoxFileName";
      this._textBoxFileName.Size = new System.Drawing.Size(248, 20);
      this._textBoxFileName.TabIndex = 7;
      // 
      // SitemapSettingsEditor
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(group);
      this.Name = "_crawlerSitemapSettingsEditor";
      this.Size = new System.Drawing.Size(292, 297);
      group.ResumeLayout(false);
      group.PerformLayout();
      this.ResumeLayout(false);
    }

    #endregion
    #region Fields

    private System.ComponentModel.IContainer components;

    private CheckBox _checkBoxCreate;

    private TextBox _textBoxFileName;
    private Label _labelFileName;

    #endregion
  }
}
