namespace Cyotek.ColorPaletteEditor.Extensions.PreviewImage
{
  partial class PreviewImageDialog
  {
    private System.ComponentModel.IContainer components = null;

    private System.Windows.Forms.GroupBox groupBoxSize;

    private Cyotek.Windows.Forms.IntegerUpDown numericUpDownRows;

    private System.Windows.Forms.Label labelRows;

    private Cyotek.Windows.Forms.IntegerUpDown numericUpDownColumns;

    private System.Windows.Forms.Label labelColumns;

    private System.Windows.Forms.Timer _timer;

    private System.Windows.Forms.Button _okButton;

    private System.Windows.Forms.Button _cancelButton;

    private Cyotek.Windows.Forms.SplitContainer _layoutSplitContainer;

    private Cyotek.Windows.Forms.BoxPaddingEditor _paddingEditor;

    private System.Windows.Forms.GroupBox _marginsGroupBox;

    private System.Windows.Forms.GroupBox _spacingGroupBox;

    private Cyotek.Windows.Forms.SizeEditor _spacingEditor;

    private System.Windows.Forms.GroupBox _dimensionsGroupBox;

    private Cyotek.Windows.Forms.SizeEditor _sizeEditor;

    private Cyotek.Windows.Forms.TabControl _optionsTabControl;

    private System.Windows.Forms.TabPage _tabPageLayout;

    private System.Windows.Forms.GroupBox _groupBoxBackgroundColor;

    private Cyotek.Windows.Forms.ColorButton _backgroundColorButton;

    private System.Windows.Forms.GroupBox _outputGroupBox;

    private System.Windows.Forms.Button _browseButton;

    private Cyotek.Windows.Forms.Editors.Imaging.ImagePreviewControl image;

    private System.Windows.Forms.TabPage _tabPageOutput;

    private System.Windows.Forms.TextBox _outputFileNameTextBox;

    private System.Windows.Forms.Label _filenameLabel;

    private System.Windows.Forms.TabPage _tabPageColors;

    private System.Windows.Forms.GroupBox _groupBoxOptions;

    private System.Windows.Forms.CheckBox _checkBoxShowBorder;

    private Cyotek.Windows.Forms.ColorButton _borderColorButton;

    private System.Windows.Forms.Label _borderColorLabel;

    private System.Windows.Forms.TabPage _tabPageTextLabel;

    private System.Windows.Forms.CheckBox _showLabelsCheckBox;

    private Cyotek.ColorPaletteEditor.Extensions.PreviewImage.TextLayoutEditor _titlePanel;

    private System.Windows.Forms.TextBox _titleTextBox;

    private System.Windows.Forms.Label _titleTextLabel;

    private Cyotek.ColorPaletteEditor.Extensions.PreviewImage.TextLayoutEditor _labelPanel;

    private System.Windows.Forms.ToolTip _toolTip;

    private Cyotek.ApplicationServices.ResourceManager.PresetCommandBar _commandBar;

    private System.Windows.Forms.Button _openFileToolStripButton;

    private System.Windows.Forms.Button _openFolderToolStripButton;

    private System.Windows.Forms.Button _resetTitleButton;

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }

      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.groupBoxSize = new System.Windows.Forms.GroupBox();
      this.numericUpDownRows = new Cyotek.Windows.Forms.IntegerUpDown();
      this.labelRows = new System.Windows.Forms.Label();
      this.numericUpDownColumns = new Cyotek.Windows.Forms.IntegerUpDown();
      this.labelColumns = new System.Windows.Forms.Label();
      this._sizeEditor = new Cyotek.Windows.Forms.SizeEditor();
      this._timer = new System.Windows.Forms.Timer( this.components );
      this._okButton = new System.Windows.Forms.Button();
      this._cancelButton = new System.Windows.Forms.Button();
      this._layoutSplitContainer = new Cyotek.Windows.Forms.SplitContainer();
      this._optionsTabControl = new Cyotek.Windows.Forms.TabControl();
      this._tabPageLayout = new System.Windows.Forms.TabPage();
      this._outputGroupBox = new System.Windows.Forms.GroupBox();
      this._openFolderToolStripButton = new System.Windows.Forms.Button();
      this._openFileToolStripButton = new System.Windows.Forms.Button();
      this._browseButton = new System.Windows.Forms.Button();
      this._outputFileNameTextBox = new System.Windows.Forms.TextBox();
      this._filenameLabel = new System.Windows.Forms.Label();
      this._groupBoxBackgroundColor = new System.Windows.Forms.GroupBox();
      this._backgroundColorButton = new Cyotek.Windows.Forms.ColorButton();
      this._spacingGroupBox = new System.Windows.Forms.GroupBox();
      this._spacingEditor = new Cyotek.Windows.Forms.SizeEditor();
      this._marginsGroupBox = new System.Windows.Forms.GroupBox();
      this._paddingEditor = new Cyotek.Windows.Forms.BoxPaddingEditor();
      this._tabPageColors = new System.Windows.Forms.TabPage();
      this._groupBoxOptions = new System.Windows.Forms.GroupBox();
      this._borderColorButton = new Cyotek.Windows.Forms.ColorButton();
      this._borderColorLabel = new System.Windows.Forms.Label();
      this._checkBoxShowBorder = new System.Windows.Forms.CheckBox();
      this._dimensionsGroupBox = new System.Windows.Forms.GroupBox();
      this._tabPageTextLabel = new System.Windows.Forms.TabPage();
      this._resetTitleButton = new System.Windows.Forms.Button();
      this._titlePanel = new Cyotek.ColorPaletteEditor.Extensions.PreviewImage.TextLayoutEditor();
      this._titleTextBox = new System.Windows.Forms.TextBox();
      this._titleTextLabel = new System.Windows.Forms.Label();
      this._tabPageOutput = new System.Windows.Forms.TabPage();
      this._showLabelsCheckBox = new System.Windows.Forms.CheckBox();
      this._labelPanel = new Cyotek.ColorPaletteEditor.Extensions.PreviewImage.TextLayoutEditor();
      this.image = new Cyotek.Windows.Forms.Editors.Imaging.ImagePreviewControl();
      this._commandBar = new Cyotek.ApplicationServices.ResourceManager.PresetCommandBar();
      this._toolTip = new System.Windows.Forms.ToolTip( this.components );
      this.groupBoxSize.SuspendLayout();
      ( (System.ComponentModel.ISupportInitialize)( this.numericUpDownRows ) ).BeginInit();
      ( (System.ComponentModel.ISupportInitialize)( this.numericUpDownColumns ) ).BeginInit();
      ( (System.ComponentModel.ISupportInitialize)( this._layoutSplitContainer ) ).BeginInit();
      this._layoutSplitContainer.Panel1.SuspendLayout();
      this._layoutSplitContainer.Panel2.SuspendLayout();
      this._layoutSplitContainer.SuspendLayout();
      this._optionsTabControl.SuspendLayout();
      this._tabPageLayout.SuspendLayout();
      this._outputGroupBox.SuspendLayout();
      this._groupBoxBackgroundColor.SuspendLayout();
      this._spacingGroupBox.SuspendLayout();
      this._marginsGroupBox.SuspendLayout();
      this._tabPageColors.SuspendLayout();
      this._groupBoxOptions.SuspendLayout();
      this._dimensionsGroupBox.SuspendLayout();
      this._tabPageTextLabel.SuspendLayout();
      this._tabPageOutput.SuspendLayout();
      this.SuspendLayout();
      //
      // groupBoxSize
      //
      this.groupBoxSize.Controls.Add( this.numericUpDownRows );
      this.groupBoxSize.Controls.Add( this.labelRows );
      this.groupBoxSize.Controls.Add( this.numericUpDownColumns );
      this.groupBoxSize.Controls.Add( this.labelColumns );
      this.groupBoxSize.Location = new System.Drawing.Point( 9, 9 );
      this.groupBoxSize.Name = "groupBoxSize";
      this.groupBoxSize.Size = new System.Drawing.Size( 274, 52 );
      this.groupBoxSize.TabIndex = 0;
      this.groupBoxSize.TabStop = false;
      this.groupBoxSize.Text = "&Size";
      //
      // numericUpDownRows
      //
      this.numericUpDownRows.Location = new System.Drawing.Point( 179, 19 );
      this.numericUpDownRows.Minimum = 1;
      this.numericUpDownRows.Name = "numericUpDownRows";
      this.numericUpDownRows.Size = new System.Drawing.Size( 45, 20 );
      this.numericUpDownRows.TabIndex = 3;
      this.numericUpDownRows.Value = 1;
      this.numericUpDownRows.ValueChanged += new System.EventHandler(this.RowsNumericUpDown_ValueChanged);
      //
      // labelRows
      //
      this.labelRows.AutoSize = true;
      this.labelRows.Location = new System.Drawing.Point( 136, 21 );
      this.labelRows.Name = "labelRows";
      this.labelRows.Size = new System.Drawing.Size( 37, 13 );
      this.labelRows.TabIndex = 2;
      this.labelRows.Text = "Rows:";
      //
      // numericUpDownColumns
      //
      this.numericUpDownColumns.Location = new System.Drawing.Point( 62, 19 );
      this.numericUpDownColumns.Minimum = 1;
      this.numericUpDownColumns.Name = "numericUpDownColumns";
      this.numericUpDownColumns.Size = new System.Drawing.Size( 45, 20 );
      this.numericUpDownColumns.TabIndex = 1;
      this.numericUpDownColumns.Value = 1;
      this.numericUpDownColumns.ValueChanged += new System.EventHandler(this.ColumnsNumericUpDown_ValueChanged);
      //
      // labelColumns
      //
      this.labelColumns.AutoSize = true;
      this.labelColumns.Location = new System.Drawing.Point( 6, 21 );
      this.labelColumns.Name = "labelColumns";
      this.labelColumns.Size = new System.Drawing.Size( 50, 13 );
      this.labelColumns.TabIndex = 0;
      this.labelColumns.Text = "Columns:";
      //
      // _sizeEditor
      //
      this._sizeEditor.HeightText = "Height:";
      this._sizeEditor.Location = new System.Drawing.Point( 11, 19 );
      this._sizeEditor.Name = "_sizeEditor";
      this._sizeEditor.ShowLabels = true;
      this._sizeEditor.Size = new System.Drawing.Size( 218, 25 );
      this._sizeEditor.TabIndex = 0;
      this._sizeEditor.WidthText = "Width:";
      this._sizeEditor.ValueChanged += new System.EventHandler(this.AutoRefresh_ValueChanged);
      //
      // _timer
      //
      this._timer.Tick += new System.EventHandler(this.PaletteEditor_PreviewUpdater_Tick);
      //
      // _okButton
      //
      this._okButton.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right ) ) );
      this._okButton.Location = new System.Drawing.Point( 560, 477 );
      this._okButton.Name = "_okButton";
      this._okButton.Size = new System.Drawing.Size( 75, 23 );
      this._okButton.TabIndex = 1;
      this._okButton.Text = "OK";
      this._okButton.UseVisualStyleBackColor = true;
      this._okButton.Click += new System.EventHandler(this.DialogResultButton_Click);
      //
      // _cancelButton
      //
      this._cancelButton.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right ) ) );
      this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this._cancelButton.Location = new System.Drawing.Point( 641, 477 );
      this._cancelButton.Name = "_cancelButton";
      this._cancelButton.Size = new System.Drawing.Size( 75, 23 );
      this._cancelButton.TabIndex = 2;
      this._cancelButton.Text = "Cancel";
      this._cancelButton.UseVisualStyleBackColor = true;
      this._cancelButton.Click += new System.EventHandler(this.ButtonCancel_Click);
      //
      // _layoutSplitContainer
      //
      this._layoutSplitContainer.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom )
                  | System.Windows.Forms.AnchorStyles.Left )
                  | System.Windows.Forms.AnchorStyles.Right ) ) );
      this._layoutSplitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
      this._layoutSplitContainer.Location = new System.Drawing.Point( 12, 12 );
      this._layoutSplitContainer.Name = "_layoutSplitContainer";
      //
      // _layoutSplitContainer.Panel1
      //
      this._layoutSplitContainer.Panel1.Controls.Add( this._optionsTabControl );
      //
      // _layoutSplitContainer.Panel2
      //
      this._layoutSplitContainer.Panel2.Controls.Add( this.image );
      this._layoutSplitContainer.Panel2.Controls.Add( this._commandBar );
      this._layoutSplitContainer.Size = new System.Drawing.Size( 704, 459 );
      this._layoutSplitContainer.SplitterDistance = 300;
      this._layoutSplitContainer.TabIndex = 0;
      this._layoutSplitContainer.TogglePanel = System.Windows.Forms.FixedPanel.Panel2;
      //
      // _optionsTabControl
      //
      this._optionsTabControl.Controls.Add( this._tabPageLayout );
      this._optionsTabControl.Controls.Add( this._tabPageColors );
      this._optionsTabControl.Controls.Add( this._tabPageTextLabel );
      this._optionsTabControl.Controls.Add( this._tabPageOutput );
      this._optionsTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
      this._optionsTabControl.Location = new System.Drawing.Point( 0, 0 );
      this._optionsTabControl.Name = "_optionsTabControl";
      this._optionsTabControl.SelectedIndex = 0;
      this._optionsTabControl.Size = new System.Drawing.Size( 300, 459 );
      this._optionsTabControl.TabIndex = 0;
      //
      // _tabPageLayout
      //
      this._tabPageLayout.AutoScroll = true;
      this._tabPageLayout.Controls.Add( this._outputGroupBox );
      this._tabPageLayout.Controls.Add( this._groupBoxBackgroundColor );
      this._tabPageLayout.Controls.Add( this.groupBoxSize );
      this._tabPageLayout.Controls.Add( this._spacingGroupBox );
      this._tabPageLayout.Controls.Add( this._marginsGroupBox );
      this._tabPageLayout.Location = new System.Drawing.Point( 4, 22 );
      this._tabPageLayout.Name = "_tabPageLayout";
      this._tabPageLayout.Padding = new System.Windows.Forms.Padding( 6 );
      this._tabPageLayout.Size = new System.Drawing.Size( 292, 433 );
      this._tabPageLayout.TabIndex = 0;
      this._tabPageLayout.Text = "Layout";
      this._tabPageLayout.UseVisualStyleBackColor = true;
      //
      // _outputGroupBox
      //
      this._outputGroupBox.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left )
                  | System.Windows.Forms.AnchorStyles.Right ) ) );
      this._outputGroupBox.Controls.Add( this._openFolderToolStripButton );
      this._outputGroupBox.Controls.Add( this._openFileToolStripButton );
      this._outputGroupBox.Controls.Add( this._browseButton );
      this._outputGroupBox.Controls.Add( this._outputFileNameTextBox );
      this._outputGroupBox.Controls.Add( this._filenameLabel );
      this._outputGroupBox.Location = new System.Drawing.Point( 9, 286 );
      this._outputGroupBox.Name = "_outputGroupBox";
      this._outputGroupBox.Size = new System.Drawing.Size( 274, 77 );
      this._outputGroupBox.TabIndex = 4;
      this._outputGroupBox.TabStop = false;
      this._outputGroupBox.Text = "Save Image as";
      //
      // _openFolderToolStripButton
      //
      this._openFolderToolStripButton.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
      this._openFolderToolStripButton.Image = global::Cyotek.ColorPaletteEditor.Extensions.PreviewImage.Properties.Resources.folder_16x16;
      this._openFolderToolStripButton.Location = new System.Drawing.Point( 243, 45 );
      this._openFolderToolStripButton.Name = "_openFolderToolStripButton";
      this._openFolderToolStripButton.Size = new System.Drawing.Size( 25, 25 );
      this._openFolderToolStripButton.TabIndex = 4;
      this._toolTip.SetToolTip( this._openFolderToolStripButton, "Open Folder" );
      this._openFolderToolStripButton.UseVisualStyleBackColor = true;
      this._openFolderToolStripButton.Click += new System.EventHandler(this.OutputFilenameButton_Click);
      //
      // _openFileToolStripButton
      //
      this._openFileToolStripButton.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
      this._openFileToolStripButton.Image = global::Cyotek.ColorPaletteEditor.Extensions.PreviewImage.Properties.Resources.file_16x16;
      this._openFileToolStripButton.Location = new System.Drawing.Point( 212, 45 );
      this._openFileToolStripButton.Name = "_openFileToolStripButton";
      this._openFileToolStripButton.Size = new System.Drawing.Size( 25, 25 );
      this._openFileToolStripButton.TabIndex = 3;
      this._openFileToolStripButton.UseVisualStyleBackColor = true;
      this._openFileToolStripButton.Click += new System.EventHandler(this.ButtonOpenFile_Click);
      //
      // _browseButton
      //
      this._browseButton.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
      this._browseButton.Location = new System.Drawing.Point( 131, 45 );
      this._browseButton.Name = "_browseButton";
      this._browseButton.Size = new System.Drawing.Size( 75, 23 );
      this._browseButton.TabIndex = 2;
      this._browseButton.Text = "Browse...";
      this._browseButton.UseVisualStyleBackColor = true;
      this._browseButton.Click += new System.EventHandler(this.ButtonBrowse_Click);
      //
      // _outputFileNameTextBox
      //
      this._outputFileNameTextBox.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left )
                  | System.Windows.Forms.AnchorStyles.Right ) ) );
      this._outputFileNameTextBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
      this._outputFileNameTextBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystem;
      this._outputFileNameTextBox.Location = new System.Drawing.Point( 64, 19 );
      this._outputFileNameTextBox.Name = "_outputFileNameTextBox";
      this._outputFileNameTextBox.Size = new System.Drawing.Size( 204, 20 );
      this._outputFileNameTextBox.TabIndex = 1;
      //
      // _filenameLabel
      //
      this._filenameLabel.AutoSize = true;
      this._filenameLabel.Location = new System.Drawing.Point( 6, 22 );
      this._filenameLabel.Name = "_filenameLabel";
      this._filenameLabel.Size = new System.Drawing.Size( 52, 13 );
      this._filenameLabel.TabIndex = 0;
      this._filenameLabel.Text = "File Name:";
      //
      // _groupBoxBackgroundColor
      //
      this._groupBoxBackgroundColor.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left )
                  | System.Windows.Forms.AnchorStyles.Right ) ) );
      this._groupBoxBackgroundColor.Controls.Add( this._backgroundColorButton );
      this._groupBoxBackgroundColor.Location = new System.Drawing.Point( 9, 229 );
      this._groupBoxBackgroundColor.Name = "_groupBoxBackgroundColor";
      this._groupBoxBackgroundColor.Size = new System.Drawing.Size( 274, 51 );
      this._groupBoxBackgroundColor.TabIndex = 3;
      this._groupBoxBackgroundColor.TabStop = false;
      this._groupBoxBackgroundColor.Text = "Background";
      //
      // _backgroundColorButton
      //
      this._backgroundColorButton.Color = System.Drawing.Color.Transparent;
      this._backgroundColorButton.Location = new System.Drawing.Point( 6, 19 );
      this._backgroundColorButton.Name = "_backgroundColorButton";
      this._backgroundColorButton.Size = new System.Drawing.Size( 98, 23 );
      this._backgroundColorButton.TabIndex = 0;
      this._backgroundColorButton.UseVisualStyleBackColor = true;
      this._backgroundColorButton.ColorChanged += new System.EventHandler(this.AutoRefresh_ValueChanged);
      //
      // _spacingGroupBox
      //
      this._spacingGroupBox.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left )
                  | System.Windows.Forms.AnchorStyles.Right ) ) );
      this._spacingGroupBox.Controls.Add( this._spacingEditor );
      this._spacingGroupBox.Location = new System.Drawing.Point( 9, 173 );
      this._spacingGroupBox.Name = "_spacingGroupBox";
      this._spacingGroupBox.Size = new System.Drawing.Size( 274, 50 );
      this._spacingGroupBox.TabIndex = 2;
      this._spacingGroupBox.TabStop = false;
      this._spacingGroupBox.Text = "Spacing";
      //
      // _spacingEditor
      //
      this._spacingEditor.Location = new System.Drawing.Point( 6, 19 );
      this._spacingEditor.Name = "_spacingEditor";
      this._spacingEditor.ShowLabels = true;
      this._spacingEditor.Size = new System.Drawing.Size( 218, 25 );
      this._spacingEditor.TabIndex = 0;
      this._spacingEditor.ValueChanged += new System.EventHandler(this.AutoRefresh_ValueChanged);
      //
      // _marginsGroupBox
      //
      this._marginsGroupBox.Controls.Add( this._paddingEditor );
      this._marginsGroupBox.Location = new System.Drawing.Point( 9, 67 );
      this._marginsGroupBox.Name = "_marginsGroupBox";
      this._marginsGroupBox.Size = new System.Drawing.Size( 274, 100 );
      this._marginsGroupBox.TabIndex = 1;
      this._marginsGroupBox.TabStop = false;
      this._marginsGroupBox.Text = "Margins";
      //
      // _paddingEditor
      //
      this._paddingEditor.Location = new System.Drawing.Point( 6, 19 );
      this._paddingEditor.Name = "_paddingEditor";
      this._paddingEditor.Size = new System.Drawing.Size( 182, 75 );
      this._paddingEditor.TabIndex = 0;
      this._paddingEditor.ValueChanged += new System.EventHandler(this.AutoRefresh_ValueChanged);
      //
      // _tabPageColors
      //
      this._tabPageColors.AutoScroll = true;
      this._tabPageColors.Controls.Add( this._groupBoxOptions );
      this._tabPageColors.Controls.Add( this._dimensionsGroupBox );
      this._tabPageColors.Location = new System.Drawing.Point( 4, 22 );
      this._tabPageColors.Name = "_tabPageColors";
      this._tabPageColors.Padding = new System.Windows.Forms.Padding( 6 );
      this._tabPageColors.Size = new System.Drawing.Size( 292, 433 );
      this._tabPageColors.TabIndex = 3;
      this._tabPageColors.Text = "Colors";
      this._tabPageColors.UseVisualStyleBackColor = true;
      //
      // _groupBoxOptions
      //
      this._groupBoxOptions.Controls.Add( this._borderColorButton );
      this._groupBoxOptions.Controls.Add( this._borderColorLabel );
      this._groupBoxOptions.Controls.Add( this._checkBoxShowBorder );
      this._groupBoxOptions.Location = new System.Drawing.Point( 9, 68 );
      this._groupBoxOptions.Name = "_groupBoxOptions";
      this._groupBoxOptions.Size = new System.Drawing.Size( 274, 74 );
      this._groupBoxOptions.TabIndex = 1;
      this._groupBoxOptions.TabStop = false;
      this._groupBoxOptions.Text = "Border";
      //
      // _borderColorButton
      //
      this._borderColorButton.Location = new System.Drawing.Point( 82, 42 );
      this._borderColorButton.Name = "_borderColorButton";
      this._borderColorButton.Size = new System.Drawing.Size( 103, 23 );
      this._borderColorButton.TabIndex = 2;
      this._borderColorButton.UseVisualStyleBackColor = true;
      this._borderColorButton.ColorChanged += new System.EventHandler(this.AutoRefresh_ValueChanged);
      //
      // _borderColorLabel
      //
      this._borderColorLabel.AutoSize = true;
      this._borderColorLabel.Location = new System.Drawing.Point( 8, 47 );
      this._borderColorLabel.Name = "_borderColorLabel";
      this._borderColorLabel.Size = new System.Drawing.Size( 34, 13 );
      this._borderColorLabel.TabIndex = 1;
      this._borderColorLabel.Text = "Color:";
      //
      // _checkBoxShowBorder
      //
      this._checkBoxShowBorder.AutoSize = true;
      this._checkBoxShowBorder.Location = new System.Drawing.Point( 11, 19 );
      this._checkBoxShowBorder.Name = "_checkBoxShowBorder";
      this._checkBoxShowBorder.Size = new System.Drawing.Size( 126, 17 );
      this._checkBoxShowBorder.TabIndex = 0;
      this._checkBoxShowBorder.Text = "Show &&order";
      this._checkBoxShowBorder.UseVisualStyleBackColor = true;
      this._checkBoxShowBorder.CheckedChanged += new System.EventHandler(this.AutoRefresh_ValueChanged);
      //
      // _dimensionsGroupBox
      //
      this._dimensionsGroupBox.Controls.Add( this._sizeEditor );
      this._dimensionsGroupBox.Location = new System.Drawing.Point( 9, 9 );
      this._dimensionsGroupBox.Name = "_dimensionsGroupBox";
      this._dimensionsGroupBox.Size = new System.Drawing.Size( 274, 53 );
      this._dimensionsGroupBox.TabIndex = 0;
      this._dimensionsGroupBox.TabStop = false;
      this._dimensionsGroupBox.Text = "&Size";
      //
      // _tabPageTextLabel
      //
      this._tabPageTextLabel.AutoScroll = true;
      this._tabPageTextLabel.Controls.Add( this._resetTitleButton );
      this._tabPageTextLabel.Controls.Add( this._titlePanel );
      this._tabPageTextLabel.Controls.Add( this._titleTextBox );
      this._tabPageTextLabel.Controls.Add( this._titleTextLabel );
      this._tabPageTextLabel.Location = new System.Drawing.Point( 4, 22 );
      this._tabPageTextLabel.Name = "_tabPageTextLabel";
      this._tabPageTextLabel.Padding = new System.Windows.Forms.Padding( 6 );
      this._tabPageTextLabel.Size = new System.Drawing.Size( 292, 433 );
      this._tabPageTextLabel.TabIndex = 1;
      this._tabPageTextLabel.Text = "Title";
      this._tabPageTextLabel.UseVisualStyleBackColor = true;
      //
      // _resetTitleButton
      //
      this._resetTitleButton.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
      this._resetTitleButton.Image = global::Cyotek.ColorPaletteEditor.Extensions.PreviewImage.Properties.Resources.folder_16x16;
      this._resetTitleButton.Location = new System.Drawing.Point( 258, 6 );
      this._resetTitleButton.Name = "_resetTitleButton";
      this._resetTitleButton.Size = new System.Drawing.Size( 25, 25 );
      this._resetTitleButton.TabIndex = 2;
      this._toolTip.SetToolTip( this._resetTitleButton, "Open Folder" );
      this._resetTitleButton.UseVisualStyleBackColor = true;
      this._resetTitleButton.Click += new System.EventHandler(this.ResetTitleButton_Click);
      //
      // _titlePanel
      //
      this._titlePanel.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom )
                  | System.Windows.Forms.AnchorStyles.Left )
                  | System.Windows.Forms.AnchorStyles.Right ) ) );
      this._titlePanel.Location = new System.Drawing.Point( 9, 35 );
      this._titlePanel.Name = "_titlePanel";
      this._titlePanel.Size = new System.Drawing.Size( 274, 323 );
      this._titlePanel.TabIndex = 3;
      this._titlePanel.Layout = null;
      this._titlePanel.SettingsEdited += new System.EventHandler(this.AutoRefresh_ValueChanged);
      //
      // _titleTextBox
      //
      this._titleTextBox.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left )
                  | System.Windows.Forms.AnchorStyles.Right ) ) );
      this._titleTextBox.Location = new System.Drawing.Point( 68, 9 );
      this._titleTextBox.Name = "_titleTextBox";
      this._titleTextBox.Size = new System.Drawing.Size( 184, 20 );
      this._titleTextBox.TabIndex = 1;
      this._titleTextBox.TextChanged += new System.EventHandler(this.AutoRefresh_ValueChanged);
      //
      // _titleTextLabel
      //
      this._titleTextLabel.AutoSize = true;
      this._titleTextLabel.Location = new System.Drawing.Point( 6, 12 );
      this._titleTextLabel.Name = "_titleTextLabel";
      this._titleTextLabel.Size = new System.Drawing.Size( 31, 13 );
      this._titleTextLabel.TabIndex = 0;
      this._titleTextLabel.Text = "Text:";
      //
      // _tabPageOutput
      //
      this._tabPageOutput.AutoScroll = true;
      this._tabPageOutput.Controls.Add( this._showLabelsCheckBox );
      this._tabPageOutput.Controls.Add( this._labelPanel );
      this._tabPageOutput.Location = new System.Drawing.Point( 4, 22 );
      this._tabPageOutput.Name = "_tabPageOutput";
      this._tabPageOutput.Padding = new System.Windows.Forms.Padding( 6 );
      this._tabPageOutput.Size = new System.Drawing.Size( 292, 433 );
      this._tabPageOutput.TabIndex = 2;
      this._tabPageOutput.Text = "Labels";
      this._tabPageOutput.UseVisualStyleBackColor = true;
      //
      // _showLabelsCheckBox
      //
      this._showLabelsCheckBox.AutoSize = true;
      this._showLabelsCheckBox.Location = new System.Drawing.Point( 9, 9 );
      this._showLabelsCheckBox.Name = "_showLabelsCheckBox";
      this._showLabelsCheckBox.Size = new System.Drawing.Size( 87, 17 );
      this._showLabelsCheckBox.TabIndex = 0;
      this._showLabelsCheckBox.Text = "Show lab&els";
      this._showLabelsCheckBox.UseVisualStyleBackColor = true;
      this._showLabelsCheckBox.CheckedChanged += new System.EventHandler(this.AutoRefresh_ValueChanged);
      //
      // _labelPanel
      //
      this._labelPanel.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom )
                  | System.Windows.Forms.AnchorStyles.Left )
                  | System.Windows.Forms.AnchorStyles.Right ) ) );
      this._labelPanel.Location = new System.Drawing.Point( 9, 32 );
      this._labelPanel.Name = "_labelPanel";
      this._labelPanel.Size = new System.Drawing.Size( 274, 325 );
      this._labelPanel.TabIndex = 1;
      this._labelPanel.Layout = null;
      this._labelPanel.SettingsEdited += new System.EventHandler(this.AutoRefresh_ValueChanged);
      //
      // image
      //
      this.image.Dock = System.Windows.Forms.DockStyle.Fill;
      this.image.Location = new System.Drawing.Point( 0, 25 );
      this.image.Mode = Cyotek.Windows.Forms.Editors.Imaging.ImagePreviewMode.Fit;
      this.image.Name = "image";
      this.image.OriginalLabel = "";
      this.image.ShowCopyButton = true;
      this.image.Size = new System.Drawing.Size( 396, 434 );
      this.image.TabIndex = 3;
      //
      // _commandBar
      //
      this._commandBar.Dock = System.Windows.Forms.DockStyle.Top;
      this._commandBar.Location = new System.Drawing.Point( 0, 0 );
      this._commandBar.Name = "_commandBar";
      this._commandBar.Size = new System.Drawing.Size( 396, 25 );
      this._commandBar.Spring = false;
      this._commandBar.TabIndex = 4;
      this._commandBar.LoadPreset += new System.EventHandler<Cyotek.ApplicationServices.ResourceManager.LoadPresetEventArgs>(this.CommandBar_LoadPreset);
      this._commandBar.RequestPresetManager += new System.EventHandler(this.CommandBar_RequestPresetManager);
      this._commandBar.ResetToDefault += new System.EventHandler(this.CommandBar_ResetToDefault);
      //
      // PreviewImageDialog
      //
      this.AcceptButton = this._okButton;
      this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
      this.CancelButton = this._cancelButton;
      this.ClientSize = new System.Drawing.Size( 728, 512 );
      this.Controls.Add( this._layoutSplitContainer );
      this.Controls.Add( this._cancelButton );
      this.Controls.Add( this._okButton );
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
      this.HelpButton = true;
      this.HelpTopic = "webdialog";
      this.Name = "PreviewImageDialog";
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
      this.Text = "title";
      this.groupBoxSize.ResumeLayout( false );
      this.groupBoxSize.PerformLayout();
      ( (System.ComponentModel.ISupportInitialize)( this.numericUpDownRows ) ).EndInit();
      ( (System.ComponentModel.ISupportInitialize)( this.numericUpDownColumns ) ).EndInit();
      this._layoutSplitContainer.Panel1.ResumeLayout( false );
      this._layoutSplitContainer.Panel2.ResumeLayout( false );
      ( (System.ComponentModel.ISupportInitialize)( this._layoutSplitContainer ) ).EndInit();
      this._layoutSplitContainer.ResumeLayout( false );
      this._optionsTabControl.ResumeLayout( false );
      this._tabPageLayout.ResumeLayout( false );
      this._outputGroupBox.ResumeLayout( false );
      this._outputGroupBox.PerformLayout();
      this._groupBoxBackgroundColor.ResumeLayout( false );
      this._spacingGroupBox.ResumeLayout( false );
      this._marginsGroupBox.ResumeLayout( false );
      this._tabPageColors.ResumeLayout( false );
      this._groupBoxOptions.ResumeLayout( false );
      this._groupBoxOptions.PerformLayout();
      this._dimensionsGroupBox.ResumeLayout( false );
      this._tabPageTextLabel.ResumeLayout( false );
      this._tabPageTextLabel.PerformLayout();
      this._tabPageOutput.ResumeLayout( false );
      this._tabPageOutput.PerformLayout();
      this.ResumeLayout( false );
    }
  }
}
