/*
 * Lets the user choose which serializer should read a palette file. The constructor takes the file
 * name and the serializer array. When the dialog is shown, the list is filled with the
 * serializers' names in array order, so a list index is also an array index. Open stores the
 * chosen serializer in Serializer and closes with OK. Preview reveals a right-hand panel; from
 * then on, each selection reads the file with the selected serializer and shows its colors, or an
 * empty grid if reading fails.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using Cyotek.Drawing;
using Cyotek.Windows.Forms;
using ColorCollection = Cyotek.Drawing.ColorCollection;

namespace Cyotek.ColorPaletteEditor.Windows.Forms
{
  #region Types

  public class OpenPaletteWithDialog : Dialog
  {
    #region Fields

    private readonly string _fileName;

    private readonly ColorContainerSerializer[] _serializers;

    /// <summary>
    /// Assigned by Open, or by a caller through Serializer. Until then it stays null.
    /// </summary>
    private ColorContainerSerializer _selected;

    private System.ComponentModel.IContainer _components;

    private System.Windows.Forms.Label _filenameLabel;

    private System.Windows.Forms.Label _fileLabel;

    private System.Windows.Forms.Label _fileNameValue;

    private System.Windows.Forms.Button _openButton;

    private System.Windows.Forms.Button _cancelButton;

    private Cyotek.Windows.Forms.SplitContainer originalContainer;

    private Cyotek.Windows.Forms.ListBox _fileTypeList;

    private System.Windows.Forms.Button _previewButton;

    private PeColorGrid _originalColors;

    #endregion

    #region Constructors

    public OpenPaletteWithDialog()
    {
      this.InitializeComponent();
    }

    public OpenPaletteWithDialog(IPaletteEditorSettings settings, string fileName, ColorContainerSerializer[] serializers)
      : this()
    {
      // These settings are passed to the color grid setup in OnLoad.
      this.Settings = settings;
      _fileName = fileName;
      _serializers = serializers;
    }

    #endregion

    #region Properties

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ColorContainerSerializer Serializer
    {
      get { return _selected; }
      set { _selected = value; }
    }

    #endregion Properties

    #region Methods

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);

      PeColorGrid.SetupColorGrid(this._originalColors, this.Settings);

      TranslationServices.T(this, "OpenWithDialog.Title");
      TranslationServices.T(this._filenameLabel, "OpenWithDialog.Instructions");
      TranslationServices.T(this._fileLabel, "OpenWithDialog.File");
      TranslationServices.T(this._openButton, "OpenWithDialog.Open");
      TranslationServices.T(this._cancelButton, "OpenWithDialog.Cancel");
      TranslationServices.T(this._previewButton, "OpenWithDialog.Preview", 'p');

      this._fileNameValue.Text = Path.GetFileName(_fileName);
      // The preview panel starts hidden, and the splitter is pushed to the full width so the
      // format list fills the container.
      this.originalContainer.Panel2Collapsed = true;
      this.originalContainer.SplitterDistance = this.originalContainer.Width;
    }

    protected override void OnShown(EventArgs e)
    {
      base.OnShown(e);

      // Selecting index 0 here raises SelectedIndexChanged. UpdatePreview then does nothing,
      // because the panel is still collapsed.
      this.PopulateFileList();
    }

    private void PopulateFileList()
    {
      this._fileTypeList.BeginUpdate();

      for (int i = 0; i < this._serializers.Length; i++)
      {
        this._fileTypeList.Items.Add(this._serializers[i].Name);
      }

      this._fileTypeList.EndUpdate();

      this._fileTypeList.SelectedIndex = 0;
    }

    private void cancelButton_Click(object sender, EventArgs e)
    {
      this.DialogResult = DialogResult.Cancel;
      this.Close();
    }

    private void fileList_MouseDoubleClick(object sender, MouseEventArgs e)
    {
      // IndexFromPoint gives a value outside the item range when the click is not over an item, so
      // the range check below ignores double-clicks on empty space.
      int index = this._fileTypeList.IndexFromPoint(e.Location);

      if (index.Between(0, this._fileTypeList.Items.Count - 1))
      {
        this._fileTypeList.SelectedIndex = index;
        // Going through PerformClick means a double-click and the Open button share the same
        // selection and close logic.
        this._openButton.PerformClick();
      }
    }

    private void fileList_SelectedIndexChanged(object sender, EventArgs e)
    {
      this.UpdatePreview();
    }

    private void openButton_Click(object sender, EventArgs e)
    {
      int index = this._fileTypeList.SelectedIndex;

      if (index != -1)
      {
        this._selected = this._serializers[this._fileTypeList.SelectedIndex];
        this.DialogResult = DialogResult.OK;
        this.Close();
      }
      else
      {
        // With None the dialog stays open, so the user can still pick a format.
        this.DialogResult = DialogResult.None;
        System.Media.SystemSounds.Beep.Play();
      }
    }

    private void previewButton_Click(object sender, EventArgs e)
    {
      int originalWidth = base.Width;
      Size minSize = this.MinimumSize;
      int originalMinWidth = minSize.Width;

      // The form is widened only while it sits at its minimum width. For example, a width of 374
      // at a minimum of 374 becomes 774. A form the user has already widened keeps its size.
      if (originalWidth == originalMinWidth)
      {
        base.Width = originalWidth + 400;
      }

      this.originalContainer.Panel2Collapsed = false;
      // Nothing collapses the panel again, so the button stays disabled after the first use.
      this._previewButton.Enabled = false;
      this.UpdatePreview();
    }

    private void UpdatePreview()
    {
      int index = this._fileTypeList.SelectedIndex;

      // No file is read until the preview panel is visible and a valid item is selected.
      if (index.Between(0, this._fileTypeList.Items.Count - 1) && !this.originalContainer.Panel2Collapsed)
      {
        this.BeginAction();

        try
        {
          ColorContainer colors;

          colors = this._serializers[index].Deserialize(_fileName);

          this._originalColors.Colors = colors.Flatten();
        }
        catch
        {
          // expected to fail on some formats, just ignore
          this._originalColors.Colors = new ColorCollection();
        }
        finally
        {
          // EndAction sits in finally so it is paired with BeginAction even when deserializing
          // fails.
          this.EndAction();
        }

      }
    }

    protected override void Dispose(bool disposing)
    {
      // _components is disposed only on explicit disposal, not during finalization.
      if (disposing && _components != null)
      {
        _components.Dispose();
      }

      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this._filenameLabel = new System.Windows.Forms.Label();
      this._fileLabel = new System.Windows.Forms.Label();
      this._fileNameValue = new System.Windows.Forms.Label();
      this._cancelButton = new System.Windows.Forms.Button();
      this._openButton = new System.Windows.Forms.Button();
      this.originalContainer = new Cyotek.Windows.Forms.SplitContainer();
      this._fileTypeList = new Cyotek.Windows.Forms.ListBox();
      this._originalColors = new PeColorGrid();
      this._previewButton = new System.Windows.Forms.Button();
      ((System.ComponentModel.ISupportInitialize)(this.originalContainer)).BeginInit();
      this.originalContainer.Panel1.SuspendLayout();
      this.originalContainer.Panel2.SuspendLayout();
      this.originalContainer.SuspendLayout();
      this.SuspendLayout();
      // 
      // _filenameLabel
      // 
      this._filenameLabel.AutoSize = true;
      this._filenameLabel.Location = new System.Drawing.Point(12, 9);
      this._filenameLabel.Name = "_filenameLabel";
      this._filenameLabel.Size = new System.Drawing.Size(189, 13);
      this._filenameLabel.TabIndex = 0;
      this._filenameLabel.Text = "Select the format of the palette file:";
      // 
      // _fileLabel
      // 
      this._fileLabel.AutoSize = true;
      this._fileLabel.Location = new System.Drawing.Point(12, 31);
      this._fileLabel.Name = "_fileLabel";
      this._fileLabel.Size = new System.Drawing.Size(26, 13);
      this._fileLabel.TabIndex = 1;
      this._fileLabel.Text = "File:";
      // 
      // _fileNameValue
      // 
      this._fileNameValue.AutoSize = true;
      this._fileNameValue.Location = new System.Drawing.Point(44, 31);
      this._fileNameValue.Name = "_fileNameValue";
      this._fileNameValue.Size = new System.Drawing.Size(35, 13);
      this._fileNameValue.TabIndex = 2;
      this._fileNameValue.Text = "label2";
      // 
      // _cancelButton
      // 
      this._cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this._cancelButton.Location = new System.Drawing.Point(287, 418);
      this._cancelButton.Name = "_cancelButton";
      this._cancelButton.Size = new System.Drawing.Size(75, 23);
      this._cancelButton.TabIndex = 5;
      this._cancelButton.Text = "Cancel";
      this._cancelButton.UseVisualStyleBackColor = true;
      this._cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
      // 
      // _openButton
      // 
      this._openButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this._openButton.Location = new System.Drawing.Point(206, 418);
      this._openButton.Name = "_openButton";
      this._openButton.Size = new System.Drawing.Size(75, 23);
      this._openButton.TabIndex = 4;
      this._openButton.Text = "Open";
      this._openButton.UseVisualStyleBackColor = true;
      this._openButton.Click += new System.EventHandler(this.openButton_Click);
      // 
      // originalContainer
      // 
      this.originalContainer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.originalContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
      this.originalContainer.IsSplitterFixed = true;
      this.originalContainer.Location = new System.Drawing.Point(12, 58);
      this.originalContainer.Name = "originalContainer";
      // 
      // originalContainer.Panel1
      // 
      this.originalContainer.Panel1.Controls.Add(this._fileTypeList);
      // 
      // originalContainer.Panel2
      // 
      this.originalContainer.Panel2.Controls.Add(this._originalColors);
      this.originalContainer.Size = new System.Drawing.Size(350, 354);
      this.originalContainer.SplitterDistance = 300;
      this.originalContainer.TabIndex = 6;
      this.originalContainer.TogglePanel = System.Windows.Forms.FixedPanel.None;
      // 
      // _fileTypeList
      // 
      this._fileTypeList.Dock = System.Windows.Forms.DockStyle.Fill;
      this._fileTypeList.FormattingEnabled = true;
      this._fileTypeList.ItemHeight = 17;
      this._fileTypeList.Location = new System.Drawing.Point(0, 0);
      this._fileTypeList.Name = "_fileTypeList";
      this._fileTypeList.Size = new System.Drawing.Size(300, 354);
      this._fileTypeList.TabIndex = 4;
      this._fileTypeList.SelectedIndexChanged += new System.EventHandler(this.fileList_SelectedIndexChanged);
      this._fileTypeList.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.fileList_MouseDoubleClick);
      // 
      // _originalColors
      // 
      this._originalColors.Dock = System.Windows.Forms.DockStyle.Fill;
      this._originalColors.Location = new System.Drawing.Point(0, 0);
      this._originalColors.Name = "_originalColors";
      this._originalColors.Size = new System.Drawing.Size(42, 354);
      this._originalColors.TabIndex = 0;
      // 
      // _previewButton
      // 
      this._previewButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this._previewButton.Location = new System.Drawing.Point(12, 418);
      this._previewButton.Name = "_previewButton";
      this._previewButton.Size = new System.Drawing.Size(75, 23);
      this._previewButton.TabIndex = 7;
      this._previewButton.Text = "Preview";
      this._previewButton.UseVisualStyleBackColor = true;
      this._previewButton.Click += new System.EventHandler(this.previewButton_Click);
      // 
      // OpenPaletteWithDialog
      // 
      this.AcceptButton = this._openButton;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this._cancelButton;
      this.ClientSize = new System.Drawing.Size(374, 453);
      this.Controls.Add(this._previewButton);
      this.Controls.Add(this.originalContainer);
      this.Controls.Add(this._cancelButton);
      this.Controls.Add(this._openButton);
      this.Controls.Add(this._fileNameValue);
      this.Controls.Add(this._fileLabel);
      this.Controls.Add(this._filenameLabel);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
      this.HelpButton = true;
      this.HelpTopic = "open-with-dialog";
      this.Name = "OpenPaletteWithDialog";
      this.Text = "Open With";
      this.originalContainer.Panel1.ResumeLayout(false);
      this.originalContainer.Panel2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.originalContainer)).EndInit();
      this.originalContainer.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion Methods
  }

  #endregion
}
