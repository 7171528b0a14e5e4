/*
 * Binds three checkboxes to the project's link-map settings: ReadSettings copies the project
 * values into the boxes and WriteSettings copies them back. Whenever the save-link-map box changes
 * state, the save-headers box is enabled or disabled to match.
 */
using System;
namespace Cyotek.Web.Crawler.Ui.Design
{
  public class LinkMapOptionsPage : BaseSettingsEditor
  {
    #region Fields

    private System.ComponentModel.IContainer components;

    private System.Windows.Forms.CheckBox cbSaveHeaders;

    private System.Windows.Forms.CheckBox cbSaveLinkMap;

    private System.Windows.Forms.CheckBox cbClearMapBeforeAnalyze;

    #endregion Fields

    #region Constructors

    public LinkMapOptionsPage()
    {
      this.InitializeComponent();
    }

    #endregion Constructors

    #region Methods

    public override void ReadSettings()
    {
      // IsUpdating is raised before any Checked assignment, because each assignment can fire
      // CheckedChanged; base.ReadSettings is left until the boxes are filled.
      this.IsUpdating = true;

      WebCrawlerProject project = this.Settings;

      this.cbClearMapBeforeAnalyze.Checked = project.ClearLinkMapBeforeAnalyze;
      this.cbSaveLinkMap.Checked = project.SaveLinkMap;
      this.cbSaveHeaders.Checked = project.SaveHeaders;

      base.ReadSettings();
    }

    public override void WriteSettings()
    {
      WebCrawlerProject project = this.Settings;

      // SaveHeaders is copied even while its box is disabled, so turning the link map off keeps
      // the earlier headers choice.
      project.SaveLinkMap = this.cbSaveLinkMap.Checked;
      project.ClearLinkMapBeforeAnalyze = this.cbClearMapBeforeAnalyze.Checked;
      project.SaveHeaders = this.cbSaveHeaders.Checked;

      base.WriteSettings();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
      {
        this.components.Dispose();
      }

      base.Dispose(disposing);
    }

    private void CbSaveLinkMap_CheckedChanged(object sender, EventArgs e)
    {
      // Only Enabled changes here; the headers box keeps its checked state while greyed out.
      this.cbSaveHeaders.Enabled = this.cbSaveLinkMap.Checked;
    }

    private void InitializeComponent()
    {
      this.cbSaveHeaders = new System.Windows.Forms.CheckBox();
      this.cbSaveLinkMap = new System.Windows.Forms.CheckBox();
      this.cbClearMapBeforeAnalyze = new System.Windows.Forms.CheckBox();
      Cyotek.Windows.Forms.GroupBox groupBox = new Cyotek.Windows.Forms.GroupBox();
      groupBox.SuspendLayout();
      this.SuspendLayout();
      //
      // groupBox
      //
      groupBox.Controls.Add(this.cbSaveHeaders);
      groupBox.Controls.Add(this.cbSaveLinkMap);
      groupBox.Controls.Add(this.cbClearMapBeforeAnalyze);
      groupBox.Dock = System.Windows.Forms.DockStyle.Top;
      groupBox.Location = new System.Drawing.Point(0, 0);
      groupBox.Name = EmbeddedStringTable.LookupString(30598);
      groupBox.Size = new System.Drawing.Size(258, 92);
      groupBox.TabIndex = 0;
      groupBox.TabStop = false;
      groupBox.Text = EmbeddedStringTable.LookupString(30495);
      //
      // cbSaveHeaders
      //
      this.cbSaveHeaders.AutoSize = true;
      this.cbSaveHeaders.Location = new System.Drawing.Point(24, 42);
      this.cbSaveHeaders.Margin = new System.Windows.Forms.Padding(24, 3, 3, 3);
      this.cbSaveHeaders.Name = EmbeddedStringTable.LookupString(30671);
      this.cbSaveHeaders.Size = new System.Drawing.Size(102, 17);
      this.cbSaveHeaders.TabIndex = 1;
      this.cbSaveHeaders.Text = EmbeddedStringTable.LookupString(30210);
      this.cbSaveHeaders.UseVisualStyleBackColor = true;
      //
      // cbSaveLinkMap
      //
      this.cbSaveLinkMap.AutoSize = true;
      this.cbSaveLinkMap.Location = new System.Drawing.Point(11, 19);
      this.cbSaveLinkMap.Name = EmbeddedStringTable.LookupString(30683);
      this.cbSaveLinkMap.Size = new System.Drawing.Size(170, 17);
      this.cbSaveLinkMap.TabIndex = 0;
      this.cbSaveLinkMap.Text = EmbeddedStringTable.LookupString(30287);
      this.cbSaveLinkMap.UseVisualStyleBackColor = true;
      this.cbSaveLinkMap.CheckedChanged += new System.EventHandler(this.CbSaveLinkMap_CheckedChanged);
      //
      // cbClearMapBeforeAnalyze
      //
      this.cbClearMapBeforeAnalyze.AutoSize = true;
      this.cbClearMapBeforeAnalyze.Location = new System.Drawing.Point(11, 68);
      this.cbClearMapBeforeAnalyze.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
      this.cbClearMapBeforeAnalyze.Name = EmbeddedStringTable.LookupString(30313);
      this.cbClearMapBeforeAnalyze.Size = new System.Drawing.Size(182, 17);
      this.cbClearMapBeforeAnalyze.TabIndex = 2;
      this.cbClearMapBeforeAnalyze.Text = EmbeddedStringTable.LookupString(30227);
      this.cbClearMapBeforeAnalyze.UseVisualStyleBackColor = true;
      //
      // LinkMapOptionsPage
      //
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(groupBox);
      this.Name = EmbeddedStringTable.LookupString(30714);
      this.Size = new System.Drawing.Size(258, 136);
      groupBox.ResumeLayout(false);
      groupBox.PerformLayout();
      this.ResumeLayout(false);
    }

    #endregion Methods
  }
}
