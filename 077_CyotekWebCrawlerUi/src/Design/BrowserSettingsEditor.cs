/*
 * Shows a single checkbox that turns the embedded browser off, with an information label above it
 * and a warning label below it. ReadSettings maps EmbeddedBrowserMode.None to a checked box and
 * any other mode to an unchecked one. WriteSettings maps checked back to None and unchecked to
 * InternetExplorerEngine, so any other mode that was read is written back as
 * InternetExplorerEngine.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.Web.Crawler.Resources;
using Cyotek.Windows.Forms;

namespace Cyotek.Web.Crawler.Ui.Design {
    public class BrowserSettingsEditor : BaseSettingsEditor {

        private System.ComponentModel.IContainer components;
        private Cyotek.Windows.Forms.SimpleLabel _informationLabel;
        private System.Windows.Forms.CheckBox _noEmbeddedBrowserCheckBox;
        private Cyotek.Windows.Forms.SimpleLabel _warningLabel;

        #region Constructors

        public BrowserSettingsEditor()
        {
            this.InitializeComponent();
        }

        #endregion

        public override void ReadSettings()
        {
            WebCrawlerProject project;

            this.IsUpdating = true;

            project = this.Settings;

            this._noEmbeddedBrowserCheckBox.Checked = project.EmbeddedBrowserMode == EmbeddedBrowserMode.None;

            base.ReadSettings();
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);

            // Skips positioning while the checkbox field is still null, as it is before
            // InitializeComponent has run.
            if (this._noEmbeddedBrowserCheckBox != null)
            {
                // The order matters: the checkbox is aligned to the information label first, then
                // the warning label is aligned to the checkbox's new position.
                ControlLayoutExtensions.AlignTo(this._noEmbeddedBrowserCheckBox, this._informationLabel);
                ControlLayoutExtensions.AlignTo(this._warningLabel, this._noEmbeddedBrowserCheckBox);
            }
        }
        public override void WriteSettings()
        {
            this.Settings.EmbeddedBrowserMode = this._noEmbeddedBrowserCheckBox.Checked ? EmbeddedBrowserMode.None : EmbeddedBrowserMode.InternetExplorerEngine;

            base.WriteSettings();
        }

        #region Methods

        /// <summary>
        ///   Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.ContainerControl" /> and its child controls and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing"><see langword="true" /> to release both managed and unmanaged resources; <see langword="false" /> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// The warning text is read from the component's resource file using a key taken from the
        /// string table, while the other texts come straight from the string table.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BrowserSettingsEditor));
            this._informationLabel = new Cyotek.Windows.Forms.SimpleLabel();
            this._noEmbeddedBrowserCheckBox = new System.Windows.Forms.CheckBox();
            this._warningLabel = new Cyotek.Windows.Forms.SimpleLabel();
            this.SuspendLayout();
            // 
            // _informationLabel
            // 
            this._informationLabel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._informationLabel.BackColor = System.Drawing.SystemColors.Info;
            this._informationLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._informationLabel.FitToWidth = true;
            this._informationLabel.ForeColor = System.Drawing.SystemColors.InfoText;
            this._informationLabel.Icon = Cyotek.Windows.Forms.StockIcon.Info;
            this._informationLabel.Location = new System.Drawing.Point(0, 0);
            this._informationLabel.Name = EmbeddedStringTable.LookupString(32675);
            this._informationLabel.Padding = new System.Windows.Forms.Padding(6);
            this._informationLabel.Size = new System.Drawing.Size(647, 30);
            this._informationLabel.TabIndex = 0;
            this._informationLabel.Text = EmbeddedStringTable.LookupString(31472);
            this._informationLabel.WordWrap = true;
            // 
            // _noEmbeddedBrowserCheckBox
            // 
            this._noEmbeddedBrowserCheckBox.AutoSize = true;
            this._noEmbeddedBrowserCheckBox.Location = new System.Drawing.Point(0, 32);
            this._noEmbeddedBrowserCheckBox.Name = EmbeddedStringTable.LookupString(31615);
            this._noEmbeddedBrowserCheckBox.Size = new System.Drawing.Size(108, 17);
            this._noEmbeddedBrowserCheckBox.TabIndex = 1;
            this._noEmbeddedBrowserCheckBox.Text = EmbeddedStringTable.LookupString(31464);
            this._noEmbeddedBrowserCheckBox.UseVisualStyleBackColor = true;
            // 
            // _warningLabel
            // 
            this._warningLabel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._warningLabel.BackColor = System.Drawing.SystemColors.Info;
            this._warningLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._warningLabel.FitToWidth = true;
            this._warningLabel.ForeColor = System.Drawing.SystemColors.InfoText;
            this._warningLabel.Icon = Cyotek.Windows.Forms.StockIcon.Warning;
            this._warningLabel.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this._warningLabel.Location = new System.Drawing.Point(0, 55);
            this._warningLabel.Name = EmbeddedStringTable.LookupString(29847);
            this._warningLabel.Padding = new System.Windows.Forms.Padding(6);
            this._warningLabel.Size = new System.Drawing.Size(647, 131);
            this._warningLabel.TabIndex = 2;
            this._warningLabel.Text = resources.GetString(EmbeddedStringTable.LookupString(29829));
            this._warningLabel.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this._warningLabel.WordWrap = true;
            // 
            // BrowserSettingsEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._warningLabel);
            this.Controls.Add(this._noEmbeddedBrowserCheckBox);
            this.Controls.Add(this._informationLabel);
            this.Name = EmbeddedStringTable.LookupString(31283);
            this.Size = new System.Drawing.Size(647, 217);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
