/*
 * Edits the project's HttpSecurityProtocol flags and its ignore-SSL-errors setting through two
 * radio buttons and five protocol checkboxes. A stored value of None selects the system-default
 * radio button, and any other value selects custom, with one box ticked per flag that is set.
 * WriteSettings rebuilds the flags from the boxes only when custom is selected. Whenever either
 * radio button changes, the protocol boxes are enabled or disabled to match the custom choice.
 */
using System;
using System.Windows.Forms;

namespace Cyotek.Web.Crawler.Ui.Design
{
  public class SslOptionsPage : BaseSettingsEditor
  {
    #region Fields

    private System.ComponentModel.IContainer components;

    private System.Windows.Forms.CheckBox cbTls12;

    private System.Windows.Forms.CheckBox cbTls11;

    private System.Windows.Forms.CheckBox cbTls10;

    private System.Windows.Forms.CheckBox cbSsl3;

    private Cyotek.Windows.Forms.Line separatorLine;

    private System.Windows.Forms.CheckBox cbIgnoreSslErrors;

    private System.Windows.Forms.RadioButton rbCustom;

    private System.Windows.Forms.RadioButton rbUseSystemDefault;

    private System.Windows.Forms.CheckBox cbTls13;

    private Cyotek.Windows.Forms.SimpleLabel warningLabel;

    #endregion

    #region Constructors

    public SslOptionsPage() => this.InitializeComponent();

    #endregion

    #region Methods

    public override void ReadSettings()
    {
      this.IsUpdating = true;

      WebCrawlerProject project = this.Settings;
      HttpSecurityProtocol protocols = project.SecurityProtocol;

      // Each box tests its own flag with a mask, so Tls12 | Tls13 ticks exactly those two boxes
      // and leaves the other three clear.
      this.cbSsl3.Checked = (protocols & HttpSecurityProtocol.Ssl3) == HttpSecurityProtocol.Ssl3;
      this.cbTls10.Checked = (protocols & HttpSecurityProtocol.Tls) == HttpSecurityProtocol.Tls;
      this.cbTls11.Checked = (protocols & HttpSecurityProtocol.Tls11) == HttpSecurityProtocol.Tls11;
      this.cbTls12.Checked = (protocols & HttpSecurityProtocol.Tls12) == HttpSecurityProtocol.Tls12;
      this.cbTls13.Checked = (protocols & HttpSecurityProtocol.Tls13) == HttpSecurityProtocol.Tls13;

      // Exactly one radio button ends up checked, chosen only by whether any flag is set.
      this.rbUseSystemDefault.Checked = protocols == HttpSecurityProtocol.None;
      this.rbCustom.Checked = protocols != HttpSecurityProtocol.None;
      this.cbIgnoreSslErrors.Checked = project.IgnoreSslErrors;

      base.ReadSettings();
    }

    public override void WriteSettings()
    {
      WebCrawlerProject project = this.Settings;
      HttpSecurityProtocol protocols = HttpSecurityProtocol.None;

      // With system default chosen, ticked boxes are ignored and None is stored. With custom
      // chosen but no box ticked, None is also stored, so the page reopens on system default.
      if (this.rbCustom.Checked)
      {
        if (this.cbTls10.Checked)
        {
          protocols |= HttpSecurityProtocol.Tls;
        }

        if (this.cbSsl3.Checked)
        {
          protocols |= HttpSecurityProtocol.Ssl3;
        }

        if (this.cbTls11.Checked)
        {
          protocols |= HttpSecurityProtocol.Tls11;
        }

        if (this.cbTls12.Checked)
        {
          protocols |= HttpSecurityProtocol.Tls12;
        }

        if (this.cbTls13.Checked)
        {
          protocols |= HttpSecurityProtocol.Tls13;
        }
      }

      project.SecurityProtocol = protocols;
      project.IgnoreSslErrors = this.cbIgnoreSslErrors.Checked;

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

    /// <summary>
    /// Both radio buttons share this handler, and selecting one clears the other, so it runs for
    /// each change. The result depends only on rbCustom. Checked states are untouched, so switching
    /// back to custom shows the earlier ticks.
    /// </summary>
    private void RadioButton_CheckedChanged(object sender, EventArgs e)
    {
      bool enabled = this.rbCustom.Checked;

      this.cbSsl3.Enabled = enabled;
      this.cbTls10.Enabled = enabled;
      this.cbTls11.Enabled = enabled;
      this.cbTls12.Enabled = enabled;
      this.cbTls13.Enabled = enabled;
    }

    private void InitializeComponent()
    {
      this.warningLabel = new Cyotek.Windows.Forms.SimpleLabel();
      this.cbTls13 = new System.Windows.Forms.CheckBox();
      this.rbCustom = new System.Windows.Forms.RadioButton();
      this.rbUseSystemDefault = new System.Windows.Forms.RadioButton();
      this.cbIgnoreSslErrors = new System.Windows.Forms.CheckBox();
      this.separatorLine = new Cyotek.Windows.Forms.Line();
      this.cbTls12 = new System.Windows.Forms.CheckBox();
      this.cbTls11 = new System.Windows.Forms.CheckBox();
      this.cbTls10 = new System.Windows.Forms.CheckBox();
      this.cbSsl3 = new System.Windows.Forms.CheckBox();
      Cyotek.Windows.Forms.GroupBox groupBox = new Cyotek.Windows.Forms.GroupBox();
      groupBox.SuspendLayout();
      this.SuspendLayout();
      //
      // groupBox
      //
      groupBox.Controls.Add(this.warningLabel);
      groupBox.Controls.Add(this.cbTls13);
      groupBox.Controls.Add(this.rbCustom);
      groupBox.Controls.Add(this.rbUseSystemDefault);
      groupBox.Controls.Add(this.cbIgnoreSslErrors);
      groupBox.Controls.Add(this.separatorLine);
      groupBox.Controls.Add(this.cbTls12);
      groupBox.Controls.Add(this.cbTls11);
      groupBox.Controls.Add(this.cbTls10);
      groupBox.Controls.Add(this.cbSsl3);
      groupBox.Dock = System.Windows.Forms.DockStyle.Top;
      groupBox.Location = new System.Drawing.Point(0, 0);
      groupBox.Name = EmbeddedStringTable.LookupString(27948);
      groupBox.Size = new System.Drawing.Size(408, 267);
      groupBox.TabIndex = 0;
      groupBox.TabStop = false;
      groupBox.Text = EmbeddedStringTable.LookupString(28013);
      //
      // warningLabel
      //
      this.warningLabel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this.warningLabel.BackColor = System.Drawing.SystemColors.Info;
      this.warningLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.warningLabel.FitToWidth = true;
      this.warningLabel.ForeColor = System.Drawing.SystemColors.InfoText;
      this.warningLabel.Icon = Cyotek.Windows.Forms.StockIcon.Warning;
      this.warningLabel.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
      this.warningLabel.Location = new System.Drawing.Point(11, 180);
      this.warningLabel.Name = EmbeddedStringTable.LookupString(28006);
      this.warningLabel.Padding = new System.Windows.Forms.Padding(6);
      this.warningLabel.Size = new System.Drawing.Size(391, 40);
      this.warningLabel.TabIndex = 8;
      this.warningLabel.Text = EmbeddedStringTable.LookupString(28027);
      this.warningLabel.TextAlign = System.Drawing.ContentAlignment.TopLeft;
      this.warningLabel.WordWrap = true;
      //
      // cbTls13
      //
      this.cbTls13.AutoSize = true;
      this.cbTls13.Location = new System.Drawing.Point(28, 157);
      this.cbTls13.Name = EmbeddedStringTable.LookupString(28363);
      this.cbTls13.Size = new System.Drawing.Size(86, 17);
      this.cbTls13.TabIndex = 6;
      this.cbTls13.Text = EmbeddedStringTable.LookupString(28372);
      this.cbTls13.UseVisualStyleBackColor = true;
      //
      // rbCustom
      //
      this.rbCustom.AutoSize = true;
      this.rbCustom.Location = new System.Drawing.Point(11, 42);
      this.rbCustom.Name = EmbeddedStringTable.LookupString(28393);
      this.rbCustom.Size = new System.Drawing.Size(60, 17);
      this.rbCustom.TabIndex = 1;
      this.rbCustom.TabStop = true;
      this.rbCustom.Text = EmbeddedStringTable.LookupString(28403);
      this.rbCustom.UseVisualStyleBackColor = true;
      this.rbCustom.CheckedChanged += new System.EventHandler(this.RadioButton_CheckedChanged);
      //
      // rbUseSystemDefault
      //
      this.rbUseSystemDefault.AutoSize = true;
      this.rbUseSystemDefault.Location = new System.Drawing.Point(11, 19);
      this.rbUseSystemDefault.Name = EmbeddedStringTable.LookupString(28171);
      this.rbUseSystemDefault.Size = new System.Drawing.Size(177, 17);
      this.rbUseSystemDefault.TabIndex = 0;
      this.rbUseSystemDefault.TabStop = true;
      this.rbUseSystemDefault.Text = EmbeddedStringTable.LookupString(28206);
      this.rbUseSystemDefault.UseVisualStyleBackColor = true;
      this.rbUseSystemDefault.CheckedChanged += new System.EventHandler(this.RadioButton_CheckedChanged);
      //
      // cbIgnoreSslErrors
      //
      this.cbIgnoreSslErrors.AutoSize = true;
      this.cbIgnoreSslErrors.Location = new System.Drawing.Point(11, 239);
      this.cbIgnoreSslErrors.Name = EmbeddedStringTable.LookupString(28233);
      this.cbIgnoreSslErrors.Size = new System.Drawing.Size(228, 17);
      this.cbIgnoreSslErrors.TabIndex = 7;
      this.cbIgnoreSslErrors.Text = EmbeddedStringTable.LookupString(28241);
      this.cbIgnoreSslErrors.UseVisualStyleBackColor = true;
      //
      // separatorLine
      //
      this.separatorLine.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this.separatorLine.Location = new System.Drawing.Point(11, 231);
      this.separatorLine.Name = EmbeddedStringTable.LookupString(28550);
      this.separatorLine.Size = new System.Drawing.Size(391, 2);
      this.separatorLine.Text = EmbeddedStringTable.LookupString(28550);
      //
      // cbTls12
      //
      this.cbTls12.AutoSize = true;
      this.cbTls12.Location = new System.Drawing.Point(28, 134);
      this.cbTls12.Name = EmbeddedStringTable.LookupString(28662);
      this.cbTls12.Size = new System.Drawing.Size(86, 17);
      this.cbTls12.TabIndex = 5;
      this.cbTls12.Text = EmbeddedStringTable.LookupString(28436);
      this.cbTls12.UseVisualStyleBackColor = true;
      //
      // cbTls11
      //
      this.cbTls11.AutoSize = true;
      this.cbTls11.Location = new System.Drawing.Point(28, 111);
      this.cbTls11.Name = EmbeddedStringTable.LookupString(28457);
      this.cbTls11.Size = new System.Drawing.Size(86, 17);
      this.cbTls11.TabIndex = 4;
      this.cbTls11.Text = EmbeddedStringTable.LookupString(28496);
      this.cbTls11.UseVisualStyleBackColor = true;
      //
      // cbTls10
      //
      this.cbTls10.AutoSize = true;
      this.cbTls10.Location = new System.Drawing.Point(28, 88);
      this.cbTls10.Name = EmbeddedStringTable.LookupString(28540);
      this.cbTls10.Size = new System.Drawing.Size(180, 17);
      this.cbTls10.TabIndex = 3;
      this.cbTls10.Text = EmbeddedStringTable.LookupString(26776);
      this.cbTls10.UseVisualStyleBackColor = true;
      //
      // cbSsl3
      //
      this.cbSsl3.AutoSize = true;
      this.cbSsl3.Location = new System.Drawing.Point(28, 65);
      this.cbSsl3.Name = EmbeddedStringTable.LookupString(26863);
      this.cbSsl3.Size = new System.Drawing.Size(180, 17);
      this.cbSsl3.TabIndex = 2;
      this.cbSsl3.Text = EmbeddedStringTable.LookupString(26879);
      this.cbSsl3.UseVisualStyleBackColor = true;
      //
      // SslOptionsPage
      //
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(groupBox);
      this.Name = EmbeddedStringTable.LookupString(26654);
      this.Size = new System.Drawing.Size(408, 283);
      groupBox.ResumeLayout(false);
      groupBox.PerformLayout();
      this.ResumeLayout(false);
    }

    #endregion
  }
}
