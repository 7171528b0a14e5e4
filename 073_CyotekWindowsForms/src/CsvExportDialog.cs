/*
 * Collects CSV export settings from the user: a target file, a separator character, whether to
 * write headers and which columns to include. The caller fills the column list with SetColumnNames
 * and may set the properties before showing the form; OnShown copies those values into the
 * controls and checks every column. The export handler validates the inputs, writes accepted
 * values back to the fields and closes with OK, after which the caller reads the properties and
 * GetColumns. The options panel starts collapsed, and the form height follows it whenever it is
 * toggled.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Cyotek.Windows.Forms
{
  public class CsvExportDialog : Dialog
  {
    #region Fields
    private string _fileName;

    /// <summary>
    /// Gap between the bottom of the options panel and the bottom of the client area, measured
    /// while the panel is still expanded; with the designer sizes this is 344 - (54 + 249) = 41.
    /// </summary>
    private int _footerHeight;

    private char _separatorChar;

    private bool _writeHeaders;

    private IContainer components;

    private System.Windows.Forms.TextBox _fileNameTextBox;

    private Label _fileNameLabel;

    private Button _exportButton;

    private Button _cancelButton;

    private TogglePanel _optionsPanel;

    private CheckedListBox _columnsListBox;

    private Label _columnsLabel;

    private System.Windows.Forms.TextBox _separatorTextBox;

    private Label _separatorLabel;

    private CheckBox _writeHeadersCheckBox;

    private Button _browseButton;
    #endregion

    #region Instance Construction and Destruction

    public CsvExportDialog()
    {
      this.InitializeComponent();
      // These defaults match the designer state, and OnShown pushes them into the controls, so
      // values set through the properties before showing take their place.
      _writeHeaders = true;
      _separatorChar = ',';
    }
    #endregion

    #region Properties
    /// <summary>
    /// Gets or sets the name of the file.
    /// </summary>
    /// <value>The name of the file.</value>
    public string FileName
    {
      get { return _fileName; }
      set { _fileName = value; }
    }

    /// <summary>
    /// Gets or sets the separator character.
    /// </summary>
    /// <value>The character to use as a separator.</value>
    public char SeparatorChar
    {
      get { return _separatorChar; }
      set { _separatorChar = value; }
    }

    /// <summary>
    /// Gets or sets the write headers.
    /// </summary>
    /// <value>A flag determining if headers are included.</value>
    public bool WriteHeaders
    {
      get { return _writeHeaders; }
      set { _writeHeaders = value; }
    }

    #endregion

    #region Methods
    /// <summary>
    /// Gets the index of the checked columns.
    /// </summary>
    /// <returns>The indexes of the checked columns.</returns>
    public int[] GetColumns()
    {
      // Each index is a position in the names array last passed to SetColumnNames.
      return _columnsListBox.CheckedIndices.ToArray();
    }

    /// <summary>
    /// Sets the names of the columns.
    /// </summary>
    /// <param name="names">The column names.</param>
    public void SetColumnNames(string[] names)
    {
      // Replacing the items also drops any check marks; OnShown checks every item again.
      _columnsListBox.BeginUpdate();

      _columnsListBox.Items.Clear();

      for (int i = 0; i < names.Length; i++)
      {
        _columnsListBox.Items.Add(names[i]);
      }

      _columnsListBox.EndUpdate();
    }

    #endregion

    #region Overridden Methods

    /// <summary>
    /// Raises the <see cref="E:Load"/> event.
    /// </summary>
    /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);

      // Bottom is removed from the designer anchor, so resizing the form through SetClientHeight
      // does not stretch the panel.
      _optionsPanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      _footerHeight = this.ClientSize.Height - _optionsPanel.Bottom;

      // Collapsing comes after measuring, because _footerHeight must come from the expanded
      // layout.
      _optionsPanel.Collapse();

      // Without language folders, the designer text stays in place.
      if (TranslationProvider.LanguageFoldersPresent)
      {
        TranslationServices.T(this, global::StringTable.bgv(24240));
        TranslationServices.T(_fileNameLabel, global::StringTable.bgv(24127), 'f');
        TranslationServices.T(_browseButton, global::StringTable.bgv(23005));
        TranslationServices.T(_optionsPanel, global::StringTable.bgv(22955), 'a');
        TranslationServices.T(_writeHeadersCheckBox, global::StringTable.bgv(24091), 'h');
        TranslationServices.T(_separatorLabel, global::StringTable.bgv(23017), 's');
        TranslationServices.T(_columnsLabel, global::StringTable.bgv(24185), 'c');
        TranslationServices.T(_exportButton, global::StringTable.bgv(22920), 'e');
        TranslationServices.T(_cancelButton, global::StringTable.bgv(22873));
      }
    }

    /// <summary>
    /// Raises the <see cref="E:Shown"/> event.
    /// </summary>
    /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
    protected override void OnShown(EventArgs e)
    {
      base.OnShown(e);

      // This runs after the caller has set the properties, so their values win over the designer
      // defaults; CheckAll selects every column each time the form is shown.
      _writeHeadersCheckBox.Checked = _writeHeaders;
      _fileNameTextBox.Text = _fileName;
      _columnsListBox.CheckAll();
      _separatorTextBox.Text = _separatorChar.ToString();
    }
    #endregion

    #region Event Handlers
    private void CancelButtonClick(object sender, EventArgs e)
    {
      this.DialogResult = DialogResult.Cancel;
      this.Close();
    }

    private void BrowseButtonClick(object sender, EventArgs e)
    {
      string fileName;

      // An empty result leaves the current text unchanged.
      fileName = FileDialogHelpers.GetSaveFileName(_fileNameTextBox.Text, global::StringTable.bgv(22846), global::StringTable.bgv(22752), ".csv");

      if (!string.IsNullOrEmpty(fileName))
      {
        _fileNameTextBox.Text = fileName;
      }
    }

    private void ExportButtonClick(object sender, EventArgs e)
    {
      string fileName;
      char separatorChar;
      int[] columns;

      fileName = _fileNameTextBox.Text;

      // Empty text makes TryParse fail and leaves separatorChar as '\0', which the check below
      // rejects; MaxLength of 1 limits typed input to one character.
      char.TryParse(_separatorTextBox.Text, out separatorChar);

      // Export is the AcceptButton, so resetting to None keeps the dialog open when a check below
      // fails.
      this.DialogResult = DialogResult.None;

      columns = _columnsListBox.CheckedIndices.ToArray();

      // The checks run in order and only the first failure is reported; an empty file name with no
      // checked columns shows only the file name warning.
      if (string.IsNullOrEmpty(fileName))
      {
        MessageWindow.Warn(TranslationProvider.Translate(global::StringTable.bgv(22699)), this.Text);
      }
      else if (separatorChar == 0)
      {
        MessageWindow.Warn(TranslationProvider.Translate(global::StringTable.bgv(22600)), this.Text);
      }
      else if (columns.Length == 0)
      {
        MessageWindow.Warn(TranslationProvider.Translate(global::StringTable.bgv(22633)), this.Text);
      }
      else
      {
        // The fields change only on success, so cancelling leaves the properties as the caller set
        // them.
        _fileName = fileName;
        this.DialogResult = DialogResult.OK;
        _separatorChar = separatorChar;
        _writeHeaders = _writeHeadersCheckBox.Checked;
        this.Close();
      }
    }

    private void OptionToggled(object sender, EventArgs e)
    {
      // With the panel expanded, 303 + 41 restores the 344 pixel client height.
      this.SetClientHeight(_optionsPanel.Bottom + _footerHeight);
    }

    #endregion

    #region Methods

    /// <summary>
    /// Releases unmanaged and - optionally - managed resources.
    /// </summary>
    /// <param name="disposing"><c>True</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// The options panel is anchored to all four sides here; OnLoad later narrows that anchor
    /// before it collapses the panel.
    /// </summary>
    private void InitializeComponent()
    {
      this._fileNameLabel = new System.Windows.Forms.Label();
      this._exportButton = new System.Windows.Forms.Button();
      this._cancelButton = new System.Windows.Forms.Button();
      this._optionsPanel = new Cyotek.Windows.Forms.TogglePanel();
      this._separatorTextBox = new System.Windows.Forms.TextBox();
      this._separatorLabel = new System.Windows.Forms.Label();
      this._writeHeadersCheckBox = new System.Windows.Forms.CheckBox();
      this._columnsListBox = new System.Windows.Forms.CheckedListBox();
      this._columnsLabel = new System.Windows.Forms.Label();
      this._fileNameTextBox = new System.Windows.Forms.TextBox();
      this._browseButton = new System.Windows.Forms.Button();
      this._optionsPanel.SuspendLayout();
      this.SuspendLayout();
      // 
      // _fileNameLabel
      // 
      this._fileNameLabel.AutoSize = true;
      this._fileNameLabel.Location = new System.Drawing.Point(9, 9);
      this._fileNameLabel.Name = "_fileNameLabel";
      this._fileNameLabel.Size = new System.Drawing.Size(81, 13);
      this._fileNameLabel.TabIndex = 0;
      this._fileNameLabel.Text = "File Name";
      // 
      // _exportButton
      // 
      this._exportButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this._exportButton.Location = new System.Drawing.Point(366, 309);
      this._exportButton.Name = "_exportButton";
      this._exportButton.Size = new System.Drawing.Size(75, 23);
      this._exportButton.TabIndex = 3;
      this._exportButton.Text = "&Export";
      this._exportButton.UseVisualStyleBackColor = true;
      this._exportButton.Click += new System.EventHandler(this.ExportButtonClick);
      // 
      // _cancelButton
      // 
      this._cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this._cancelButton.Location = new System.Drawing.Point(447, 309);
      this._cancelButton.Name = "_cancelButton";
      this._cancelButton.Size = new System.Drawing.Size(75, 23);
      this._cancelButton.TabIndex = 4;
      this._cancelButton.Text = "Cancel";
      this._cancelButton.UseVisualStyleBackColor = true;
      this._cancelButton.Click += new System.EventHandler(this.CancelButtonClick);
      // 
      // _optionsPanel
      // 
      this._optionsPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this._optionsPanel.Controls.Add(this._separatorTextBox);
      this._optionsPanel.Controls.Add(this._separatorLabel);
      this._optionsPanel.Controls.Add(this._writeHeadersCheckBox);
      this._optionsPanel.Controls.Add(this._columnsListBox);
      this._optionsPanel.Controls.Add(this._columnsLabel);
      this._optionsPanel.Location = new System.Drawing.Point(12, 54);
      this._optionsPanel.Name = "_optionsPanel";
      this._optionsPanel.Size = new System.Drawing.Size(510, 249);
      this._optionsPanel.TabIndex = 2;
      this._optionsPanel.Text = "Options";
      this._optionsPanel.Toggled += new System.EventHandler(this.OptionToggled);
      // 
      // _separatorTextBox
      // 
      this._separatorTextBox.Location = new System.Drawing.Point(59, 48);
      this._separatorTextBox.MaxLength = 1;
      this._separatorTextBox.Name = "_separatorTextBox";
      this._separatorTextBox.Size = new System.Drawing.Size(31, 20);
      this._separatorTextBox.TabIndex = 2;
      this._separatorTextBox.Text = ",";
      // 
      // _separatorLabel
      // 
      this._separatorLabel.AutoSize = true;
      this._separatorLabel.Location = new System.Drawing.Point(3, 51);
      this._separatorLabel.Name = "_separatorLabel";
      this._separatorLabel.Size = new System.Drawing.Size(56, 13);
      this._separatorLabel.TabIndex = 1;
      this._separatorLabel.Text = "Separator";
      // 
      // _writeHeadersCheckBox
      // 
      this._writeHeadersCheckBox.AutoSize = true;
      this._writeHeadersCheckBox.Checked = true;
      this._writeHeadersCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
      this._writeHeadersCheckBox.Location = new System.Drawing.Point(6, 25);
      this._writeHeadersCheckBox.Name = "_writeHeadersCheckBox";
      this._writeHeadersCheckBox.Size = new System.Drawing.Size(117, 17);
      this._writeHeadersCheckBox.TabIndex = 0;
      this._writeHeadersCheckBox.Text = "Write &Headers";
      this._writeHeadersCheckBox.UseVisualStyleBackColor = true;
      // 
      // _columnsListBox
      // 
      this._columnsListBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this._columnsListBox.FormattingEnabled = true;
      this._columnsListBox.IntegralHeight = false;
      this._columnsListBox.Location = new System.Drawing.Point(6, 94);
      this._columnsListBox.MultiColumn = true;
      this._columnsListBox.Name = "_columnsListBox";
      this._columnsListBox.Size = new System.Drawing.Size(501, 152);
      this._columnsListBox.TabIndex = 4;
      // 
      // _columnsLabel
      // 
      this._columnsLabel.AutoSize = true;
      this._columnsLabel.Location = new System.Drawing.Point(3, 78);
      this._columnsLabel.Name = "_columnsLabel";
      this._columnsLabel.Size = new System.Drawing.Size(50, 13);
      this._columnsLabel.TabIndex = 3;
      this._columnsLabel.Text = "Co&lumns";
      // 
      // _fileNameTextBox
      // 
      this._fileNameTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this._fileNameTextBox.Location = new System.Drawing.Point(12, 25);
      this._fileNameTextBox.Name = "_fileNameTextBox";
      this._fileNameTextBox.Size = new System.Drawing.Size(429, 20);
      this._fileNameTextBox.TabIndex = 1;
      // 
      // _browseButton
      // 
      this._browseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this._browseButton.Location = new System.Drawing.Point(447, 23);
      this._browseButton.Name = "_browseButton";
      this._browseButton.Size = new System.Drawing.Size(75, 23);
      this._browseButton.TabIndex = 5;
      this._browseButton.Text = "&Browse...";
      this._browseButton.UseVisualStyleBackColor = true;
      this._browseButton.Click += new System.EventHandler(this.BrowseButtonClick);
      // 
      // CsvExportDialog
      // 
      this.AcceptButton = this._exportButton;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.CancelButton = this._cancelButton;
      this.ClientSize = new System.Drawing.Size(534, 344);
      this.Controls.Add(this._browseButton);
      this.Controls.Add(this._optionsPanel);
      this.Controls.Add(this._cancelButton);
      this.Controls.Add(this._exportButton);
      this.Controls.Add(this._fileNameLabel);
      this.Controls.Add(this._fileNameTextBox);
      this.HelpButton = true;
      this.HelpTopic = "ExportDialogStrings.HelpTopic";
      this.Name = "CsvExportDialog";
      this.Text = "Export to CSV";
      this._optionsPanel.ResumeLayout(false);
      this._optionsPanel.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    #endregion
    }
}
