/*
 * Shows the crawl project's extra start URLs, either as a list typed into a multiline box or as a
 * path to a list file, and moves them between the form and the project. ReadSettings fills the
 * controls from the project. ValidateSettings checks whichever source the radio buttons select.
 * WriteSettings stores the raw typed text, the selected source, the file path and the parsed URIs
 * back into the project. The typed text is kept in the project's user data so it can be shown
 * again exactly as entered; the parsed URI collection is only used to rebuild the text when no
 * stored text exists.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Cyotek.Collections;
using Cyotek.Web.Crawler.Resources;
using Cyotek.Windows.Forms;

namespace Cyotek.Web.Crawler.Ui.Design {
    public class AdditionalUrlsEditor : BaseSettingsEditor {

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.RadioButton _urlListRadioButton;
        private System.Windows.Forms.TextBox _textBox;
        private System.Windows.Forms.RadioButton _fileListRadioButton;
        private System.Windows.Forms.TextBox _fileNameTextBox;
        private System.Windows.Forms.Button _browseButton;

        #region Constructors

        public AdditionalUrlsEditor()
        {
            this.InitializeComponent();
        }

        #endregion

        #region  Methods

        public override void ReadSettings()
        {
            WebCrawlerProject project;

            // IsUpdating is raised before the controls are filled so that setting the file name
            // box's text does not fire the handler that forces the file option on.
            this.IsUpdating = true;

            project = this.Settings;

            this._urlListRadioButton.Checked = project.AdditionalUriSource == UriListSource.Text;
            this._textBox.Text = this.GetManualUrls();
            this._fileListRadioButton.Checked = project.AdditionalUriSource == UriListSource.File;
            this._fileNameTextBox.Text = project.AdditionalUriSourceFile;

            base.ReadSettings();
        }

        /// <summary>
        /// Runs the base checks first and checks the chosen source only if they pass. If neither
        /// radio button is checked the source is zero, both branches are skipped and the base
        /// result is returned unchanged.
        /// </summary>
        public override bool ValidateSettings()
        {
            bool result;
            UriListSource source;

            result = base.ValidateSettings();

            if (result)
            {
                source = this.GetSource();

                if ((source & UriListSource.Text) == UriListSource.Text)
                {
                    result = WebCrawlerUiHelpers.ValidateUrlList(this._textBox.Text);
                }

                // The file check runs only if the text check passed, so at most one failure is
                // reported. An empty path and a path to a missing file each show a message and
                // fail validation.
                if (result && (source & UriListSource.File) == UriListSource.File)
                {
                    string fileName;

                    fileName = this._fileNameTextBox.Text;

                    if (string.IsNullOrEmpty(fileName))
                    {
                        MessageWindow.Show("Must select a URI list for processing.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        result = false;
                    }
                    else if (!File.Exists(fileName))
                    {
                        MessageWindow.Show("The specified URI list does not exist.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        result = false;
                    }
                }
            }

            return result;
        }

        public override void WriteSettings()
        {
            WebCrawlerProject project;

            project = this.Settings;
            ((Dictionary<string, string>)project.UserData)["UriList"] = this._textBox.Text;
            project.AdditionalUriSource = this.GetSource();
            project.AdditionalUriSourceFile = this._fileNameTextBox.Text;
            // The parsed URIs replace the project's root URI collection; this also runs whichever
            // source is selected.
            this.WriteManualUrls(project.AdditionalRootUris);

            base.WriteSettings();
        }

        private void BrowseButton_Click(object sender, EventArgs e)
        {
            string fileName;

            // Setting the text box below fires its TextChanged handler, which selects the file
            // option.
            fileName = FileDialogHelpers.GetOpenFileName(this._fileNameTextBox.Text, EmbeddedStringTable.LookupString(30807), EmbeddedStringTable.LookupString(30844), ".txt");

            // A null or empty result, such as from a cancelled dialog, leaves the current path
            // unchanged.
            if (!string.IsNullOrEmpty(fileName))
            {
                this._fileNameTextBox.Text = fileName;
            }
        }

        private void FileNameTextBox_TextChanged(object sender, EventArgs e)
        {
            // Typing or browsing to a path selects the file option, but not while ReadSettings is
            // loading values.
            if (!this.IsUpdating)
            {
                this._fileListRadioButton.Checked = true;
            }
        }

        /// <summary>
        /// Builds a flags value from the two radio buttons: Text, File, or 0 when neither is
        /// checked.
        /// </summary>
        private UriListSource GetSource()
        {
            UriListSource result;

            result = 0;

            if (this._urlListRadioButton.Checked)
            {
                result |= UriListSource.Text;
            }

            if (this._fileListRadioButton.Checked)
            {
                result |= UriListSource.File;
            }

            return result;
        }

        /// <summary>
        /// Returns the stored raw text if present and non-empty. Otherwise it rebuilds the text
        /// from the project's URIs, one OriginalString per line, so two URIs a and b give "a",
        /// newline, "b", newline. With no stored text and no URIs the result is null, or empty if
        /// an empty string was stored.
        /// </summary>
        private string GetManualUrls()
        {
            string result;
            WebCrawlerProject project;

            result = null;
            project = this.Settings;

            if (!((Dictionary<string, string>)project.UserData).TryGetValue("UriList", out result) || string.IsNullOrEmpty(result))
            {
                if (((ObservableCollection<Uri>)project.AdditionalRootUris).Count > 0)
                {
                    StringBuilder sb;

                    sb = new StringBuilder();

                    foreach (Uri uri in (ObservableCollection<Uri>)project.AdditionalRootUris)
                    {
                        sb.AppendLine(uri.OriginalString);
                    }

                    result = sb.ToString();
                }
            }

            return result;
        }

        /// <summary>
        /// The text box is parsed afresh, then the target is cleared and refilled inside the
        /// LockUpdates scope. The using block disposes the returned object even if AddRange throws.
        /// </summary>
        private void WriteManualUrls(UriCollection target)
        {
            UriListParser parser;

            parser = new UriListParser();
            parser.ParseText(this._textBox.Text);

            using (IDeferredObservable observable = ((ObservableCollection<Uri>)target).LockUpdates())
            {
                ((ObservableCollection<Uri>)target).Clear();
                ((ObservableCollection<Uri>)target).AddRange((IEnumerable<Uri>)parser.Items);
            }
        }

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
        /// The URL text box is anchored on all sides so it grows with the editor, while the file
        /// controls are anchored to the bottom. The TextChanged and Click handlers are wired here,
        /// which is why ReadSettings needs the IsUpdating guard.
        /// </summary>
        private void InitializeComponent()
        {
            this._urlListRadioButton = new System.Windows.Forms.RadioButton();
            this._textBox = new System.Windows.Forms.TextBox();
            this._fileListRadioButton = new System.Windows.Forms.RadioButton();
            this._fileNameTextBox = new System.Windows.Forms.TextBox();
            this._browseButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // _urlListRadioButton
            // 
            this._urlListRadioButton.AutoSize = true;
            this._urlListRadioButton.Location = new System.Drawing.Point(0, 0);
            this._urlListRadioButton.Name = EmbeddedStringTable.LookupString(30978);
            this._urlListRadioButton.Size = new System.Drawing.Size(165, 17);
            this._urlListRadioButton.TabIndex = 0;
            this._urlListRadioButton.TabStop = true;
            this._urlListRadioButton.Text = EmbeddedStringTable.LookupString(31202);
            this._urlListRadioButton.UseVisualStyleBackColor = true;
            // 
            // _textBox
            // 
            this._textBox.AcceptsReturn = true;
            this._textBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._textBox.Location = new System.Drawing.Point(16, 20);
            this._textBox.Margin = new System.Windows.Forms.Padding(16, 0, 3, 3);
            this._textBox.Multiline = true;
            this._textBox.Name = EmbeddedStringTable.LookupString(31187);
            this._textBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this._textBox.Size = new System.Drawing.Size(322, 125);
            this._textBox.TabIndex = 1;
            // 
            // _fileListRadioButton
            // 
            this._fileListRadioButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this._fileListRadioButton.AutoSize = true;
            this._fileListRadioButton.Location = new System.Drawing.Point(-1, 151);
            this._fileListRadioButton.Name = EmbeddedStringTable.LookupString(31016);
            this._fileListRadioButton.Size = new System.Drawing.Size(166, 17);
            this._fileListRadioButton.TabIndex = 2;
            this._fileListRadioButton.TabStop = true;
            this._fileListRadioButton.Text = EmbeddedStringTable.LookupString(31155);
            this._fileListRadioButton.UseVisualStyleBackColor = true;
            // 
            // _fileNameTextBox
            // 
            this._fileNameTextBox.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._fileNameTextBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this._fileNameTextBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystem;
            this._fileNameTextBox.Location = new System.Drawing.Point(16, 171);
            this._fileNameTextBox.Margin = new System.Windows.Forms.Padding(16, 0, 3, 3);
            this._fileNameTextBox.Name = EmbeddedStringTable.LookupString(31073);
            this._fileNameTextBox.Size = new System.Drawing.Size(241, 20);
            this._fileNameTextBox.TabIndex = 3;
            this._fileNameTextBox.TextChanged += new System.EventHandler(this.FileNameTextBox_TextChanged);
            // 
            // _browseButton
            // 
            this._browseButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this._browseButton.Location = new System.Drawing.Point(263, 169);
            this._browseButton.Name = EmbeddedStringTable.LookupString(31142);
            this._browseButton.Size = new System.Drawing.Size(75, 23);
            this._browseButton.TabIndex = 4;
            this._browseButton.Text = EmbeddedStringTable.LookupString(31043);
            this._browseButton.UseVisualStyleBackColor = true;
            this._browseButton.Click += new System.EventHandler(this.BrowseButton_Click);
            // 
            // AdditionalUrlsEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = false;
            this.Controls.Add(this._browseButton);
            this.Controls.Add(this._fileNameTextBox);
            this.Controls.Add(this._fileListRadioButton);
            this.Controls.Add(this._textBox);
            this.Controls.Add(this._urlListRadioButton);
            this.Name = EmbeddedStringTable.LookupString(31032);
            this.Size = new System.Drawing.Size(338, 190);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
