/*
 * Builds the CSV export dialog's controls: a filename browse box, a collapsible options panel
 * holding the header, separator and column settings, and export and cancel buttons, with Click and
 * Toggled handlers wired to the dialog's other code.
 */
using System.Windows.Forms;
using Cyotek.Windows.Forms;

namespace Cyotek.Web.Crawler.Ui
{
  partial class CsvExportDialog
  {
    #region Methods

    protected override void Dispose(bool disposing)
    {
      // InitializeComponent never assigns _components, so it can still be null here.
      if (disposing && (_components != null))
      {
        _components.Dispose();
      }

      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this._outputFilenameLabel = new System.Windows.Forms.Label();
      this._exportButton = new System.Windows.Forms.Button();
      this._cancelButton = new System.Windows.Forms.Button();
      this._sectionPanel = new Cyotek.Windows.Forms.TogglePanel();
      this._columnsListBox = new System.Windows.Forms.CheckedListBox();
      this._separatorCharLabel = new System.Windows.Forms.Label();
      this._writeHeaderRowCheckBox = new System.Windows.Forms.CheckBox();
      this._sepCharLabel = new System.Windows.Forms.Label();
      this._separatorCharTextBox = new System.Windows.Forms.TextBox();
      this._filenameTextBox = new Cyotek.Windows.Forms.Editors.FileBrowseTextBox();
      this._sectionPanel.SuspendLayout();
      this.SuspendLayout();
      // 
      // _outputFilenameLabel
      // 
      this._outputFilenameLabel.AutoSize = true;
      this._outputFilenameLabel.Location = new System.Drawing.Point(9, 9);
      this._outputFilenameLabel.Name = "_outputFilenameLabel";
      this._outputFilenameLabel.Size = new System.Drawing.Size(81, 13);
      this._outputFilenameLabel.TabIndex = 0;
      this._outputFilenameLabel.Text = EmbeddedStringTable.LookupString(12772);
      // 
      // _filenameTextBox
      // 
      this._filenameTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this._filenameTextBox.ButtonText = EmbeddedStringTable.LookupString(14162);
      this._filenameTextBox.DialogTitle = EmbeddedStringTable.LookupString(12495);
      this._filenameTextBox.Location = new System.Drawing.Point(12, 25);
      this._filenameTextBox.Name = "_filenameTextBox";
      this._filenameTextBox.Size = new System.Drawing.Size(510, 23);
      this._filenameTextBox.DialogFilter = EmbeddedStringTable.LookupString(12680);
      this._filenameTextBox.TabIndex = 1;
      this._filenameTextBox.DefaultExtension = EmbeddedStringTable.LookupString(14181);
      // 
      // _exportButton
      // 
      this._exportButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      this._exportButton.Location = new System.Drawing.Point(366, 309);
      this._exportButton.Name = "_exportButton";
      this._exportButton.Size = new System.Drawing.Size(75, 23);
      this._exportButton.TabIndex = 3;
      this._exportButton.Text = EmbeddedStringTable.LookupString(12588);
      this._exportButton.UseVisualStyleBackColor = true;
      this._exportButton.Click += _exportButton_Click;
      // 
      // _cancelButton
      // 
      this._cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this._cancelButton.Location = new System.Drawing.Point(447, 309);
      this._cancelButton.Name = "_cancelButton";
      this._cancelButton.Size = new System.Drawing.Size(75, 23);
      this._cancelButton.TabIndex = 4;
      this._cancelButton.Text = EmbeddedStringTable.LookupString(11651);
      this._cancelButton.UseVisualStyleBackColor = true;
      this._cancelButton.Click += _cancelButton_Click;
      // 
      // _sectionPanel
      // 
      this._sectionPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this._sectionPanel.Controls.Add(this._separatorCharTextBox);
      this._sectionPanel.Controls.Add(this._sepCharLabel);
      this._sectionPanel.Controls.Add(this._writeHeaderRowCheckBox);
      this._sectionPanel.Controls.Add(this._columnsListBox);
      this._sectionPanel.Controls.Add(this._separatorCharLabel);
      this._sectionPanel.Location = new System.Drawing.Point(12, 54);
      this._sectionPanel.Name = "_sectionPanel";
      this._sectionPanel.Size = new System.Drawing.Size(510, 249);
      this._sectionPanel.TabIndex = 2;
      this._sectionPanel.Text = EmbeddedStringTable.LookupString(12668);
      this._sectionPanel.Toggled += _sectionPanel_Toggled;
      // 
      // _columnsListBox
      // 
      this._columnsListBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this._columnsListBox.FormattingEnabled = true;
      this._columnsListBox.IntegralHeight = false;
      this._columnsListBox.Location = new System.Drawing.Point(6, 94);
      this._columnsListBox.MultiColumn = true;
      this._columnsListBox.Name = "_colourList";
      this._columnsListBox.Size = new System.Drawing.Size(501, 152);
      this._columnsListBox.TabIndex = 4;
      // 
      // _separatorCharLabel
      // 
      this._separatorCharLabel.AutoSize = true;
      this._separatorCharLabel.Location = new System.Drawing.Point(3, 78);
      this._separatorCharLabel.Name = "_separatorCharLabel";
      this._separatorCharLabel.Size = new System.Drawing.Size(50, 13);
      this._separatorCharLabel.TabIndex = 3;
      this._separatorCharLabel.Text = EmbeddedStringTable.LookupString(11657);
      // 
      // _writeHeaderRowCheckBox
      // 
      this._writeHeaderRowCheckBox.AutoSize = true;
      this._writeHeaderRowCheckBox.Checked = true;
      this._writeHeaderRowCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
      this._writeHeaderRowCheckBox.Location = new System.Drawing.Point(6, 25);
      this._writeHeaderRowCheckBox.Name = "_writeHeaderRowCheckBox";
      this._writeHeaderRowCheckBox.Size = new System.Drawing.Size(117, 17);
      this._writeHeaderRowCheckBox.TabIndex = 0;
      this._writeHeaderRowCheckBox.Text = EmbeddedStringTable.LookupString(12944);
      this._writeHeaderRowCheckBox.UseVisualStyleBackColor = true;
      // 
      // _sepCharLabel
      // 
      this._sepCharLabel.AutoSize = true;
      this._sepCharLabel.Location = new System.Drawing.Point(3, 51);
      this._sepCharLabel.Name = "_sepCharLabel";
      this._sepCharLabel.Size = new System.Drawing.Size(56, 13);
      this._sepCharLabel.TabIndex = 1;
      this._sepCharLabel.Text = EmbeddedStringTable.LookupString(11345);
      // 
      // _separatorCharTextBox
      // 
      this._separatorCharTextBox.Location = new System.Drawing.Point(59, 48);
      this._separatorCharTextBox.MaxLength = 1;
      this._separatorCharTextBox.Name = "_separatorCharTextBox";
      this._separatorCharTextBox.Size = new System.Drawing.Size(31, 20);
      this._separatorCharTextBox.TabIndex = 2;
      this._separatorCharTextBox.Text = EmbeddedStringTable.LookupString(14144);
      // 
      // CsvExportDialog
      // 
      this.AcceptButton = this._exportButton;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this._cancelButton;
      this.ClientSize = new System.Drawing.Size(534, 344);
      this.Controls.Add(this._sectionPanel);
      this.Controls.Add(this._cancelButton);
      this.Controls.Add(this._exportButton);
      this.Controls.Add(this._outputFilenameLabel);
      this.Controls.Add(this._filenameTextBox);
      this.HelpButton = true;
      this.HelpTopic = "next_export_Dlg.htm";
      this.Name = "CsvExportDialog";
      this.Text = EmbeddedStringTable.LookupString(11311);
      this._sectionPanel.ResumeLayout(false);
      this._sectionPanel.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    #region Fields

    private System.ComponentModel.IContainer _components;

    private System.Windows.Forms.CheckedListBox _columnsListBox;

    private System.Windows.Forms.Button _cancelButton;

    private System.Windows.Forms.Button _exportButton;

    private System.Windows.Forms.Label _outputFilenameLabel;

    private System.Windows.Forms.TextBox _separatorCharTextBox;

    private System.Windows.Forms.Label _separatorCharLabel;

    private System.Windows.Forms.Label _sepCharLabel;

    private TogglePanel _sectionPanel;

    private System.Windows.Forms.CheckBox _writeHeaderRowCheckBox;

    #endregion
  }
}
