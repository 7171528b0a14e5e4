namespace Cyotek.ColorPaletteEditor.Windows.Forms
{
  partial class TemplateListEditor
  {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }

      base.Dispose(disposing);
    }

    #region Component Designer generated code

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this._runButton = new System.Windows.Forms.Button();
      this._addButton = new System.Windows.Forms.Button();
      this._listBox = new Cyotek.Windows.Forms.ListBox();
      this._imageList = new System.Windows.Forms.ImageList(this.components);
      this._sourceLabel = new System.Windows.Forms.Label();
      this._editButton = new System.Windows.Forms.Button();
      this._generateButton = new System.Windows.Forms.Button();
      this._openFolderButton = new System.Windows.Forms.Button();
      this._removeButton = new System.Windows.Forms.Button();
      this._exportButton = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // _runButton
      // 
      this._runButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
      this._runButton.Enabled = false;
      this._runButton.Location = new System.Drawing.Point(329, 138);
      this._runButton.Margin = new System.Windows.Forms.Padding(3, 9, 3, 3);
      this._runButton.Name = "runButton";
      this._runButton.Size = new System.Drawing.Size(75, 23);
      this._runButton.TabIndex = 6;
      this._runButton.Text = "&Preview";
      this._runButton.UseVisualStyleBackColor = true;
      this._runButton.Click += new System.EventHandler(this.RunButton_Click);
      // 
      // _addButton
      // 
      this._addButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
      this._addButton.Location = new System.Drawing.Point(329, 16);
      this._addButton.Name = "addButton";
      this._addButton.Size = new System.Drawing.Size(75, 23);
      this._addButton.TabIndex = 2;
      this._addButton.Text = "&Add...";
      this._addButton.UseVisualStyleBackColor = true;
      this._addButton.Click += new System.EventHandler(this.AddButton_Click);
      // 
      // _listBox
      // 
      this._listBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this._listBox.FormattingEnabled = true;
      this._listBox.HideSelection = false;
      this._listBox.ImageList = this._imageList;
      this._listBox.ItemHeight = 20;
      this._listBox.Location = new System.Drawing.Point(0, 16);
      this._listBox.Name = "listBox";
      this._listBox.Size = new System.Drawing.Size(323, 308);
      this._listBox.TabIndex = 1;
      this._listBox.SelectedIndexChanged += new System.EventHandler(this.ListBox_SelectedIndexChanged);
      this._listBox.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.ListBox_MouseDoubleClick);
      // 
      // _imageList
      // 
      this._imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
      this._imageList.ImageSize = new System.Drawing.Size(16, 16);
      this._imageList.TransparentColor = System.Drawing.Color.Transparent;
      // 
      // _sourceLabel
      // 
      this._sourceLabel.AutoSize = true;
      this._sourceLabel.Location = new System.Drawing.Point(-3, 0);
      this._sourceLabel.Name = "sourceLabel";
      this._sourceLabel.Size = new System.Drawing.Size(59, 13);
      this._sourceLabel.TabIndex = 0;
      this._sourceLabel.Text = "&Templates:";
      // 
      // _editButton
      // 
      this._editButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
      this._editButton.Enabled = false;
      this._editButton.Location = new System.Drawing.Point(329, 45);
      this._editButton.Name = "editButton";
      this._editButton.Size = new System.Drawing.Size(75, 23);
      this._editButton.TabIndex = 3;
      this._editButton.Text = "&Edit...";
      this._editButton.UseVisualStyleBackColor = true;
      this._editButton.Click += new System.EventHandler(this.EditButton_Click);
      // 
      // _generateButton
      // 
      this._generateButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
      this._generateButton.Enabled = false;
      this._generateButton.Location = new System.Drawing.Point(329, 173);
      this._generateButton.Margin = new System.Windows.Forms.Padding(3, 9, 3, 3);
      this._generateButton.Name = "generateButton";
      this._generateButton.Size = new System.Drawing.Size(75, 23);
      this._generateButton.TabIndex = 7;
      this._generateButton.Text = "Gene&rate...";
      this._generateButton.UseVisualStyleBackColor = true;
      this._generateButton.Click += new System.EventHandler(this.GenerateButton_Click);
      // 
      // _openFolderButton
      // 
      this._openFolderButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
      this._openFolderButton.Location = new System.Drawing.Point(329, 208);
      this._openFolderButton.Margin = new System.Windows.Forms.Padding(3, 9, 3, 3);
      this._openFolderButton.Name = "openFolderButton";
      this._openFolderButton.Size = new System.Drawing.Size(75, 23);
      this._openFolderButton.TabIndex = 8;
      this._openFolderButton.Text = "Open &Folder";
      this._openFolderButton.UseVisualStyleBackColor = true;
      this._openFolderButton.Click += new System.EventHandler(this.OpenFolderButton_Click);
      // 
      // _removeButton
      // 
      this._removeButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
      this._removeButton.Enabled = false;
      this._removeButton.Location = new System.Drawing.Point(329, 74);
      this._removeButton.Name = "removeButton";
      this._removeButton.Size = new System.Drawing.Size(75, 23);
      this._removeButton.TabIndex = 4;
      this._removeButton.Text = "&Delete";
      this._removeButton.UseVisualStyleBackColor = true;
      this._removeButton.Click += new System.EventHandler(this.RemoveButton_Click);
      // 
      // _exportButton
      // 
      this._exportButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
      this._exportButton.Enabled = false;
      this._exportButton.Location = new System.Drawing.Point(329, 103);
      this._exportButton.Name = "exportButton";
      this._exportButton.Size = new System.Drawing.Size(75, 23);
      this._exportButton.TabIndex = 5;
      this._exportButton.Text = "Save &Copy...";
      this._exportButton.UseVisualStyleBackColor = true;
      this._exportButton.Click += new System.EventHandler(this.ExportButton_Click);
      // 
      // TemplateListEditor
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this._exportButton);
      this.Controls.Add(this._openFolderButton);
      this.Controls.Add(this._generateButton);
      this.Controls.Add(this._editButton);
      this.Controls.Add(this._sourceLabel);
      this.Controls.Add(this._runButton);
      this.Controls.Add(this._removeButton);
      this.Controls.Add(this._addButton);
      this.Controls.Add(this._listBox);
      this.Name = "TemplateListEditor";
      this.Size = new System.Drawing.Size(404, 324);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    private System.Windows.Forms.Button _runButton;
    private System.Windows.Forms.Button _addButton;
    private Cyotek.Windows.Forms.ListBox _listBox;
    private System.Windows.Forms.Label _sourceLabel;
    private System.Windows.Forms.ImageList _imageList;
    private System.Windows.Forms.Button _editButton;
    private System.Windows.Forms.Button _generateButton;
    private System.Windows.Forms.Button _openFolderButton;
    private System.Windows.Forms.Button _removeButton;
    private System.Windows.Forms.Button _exportButton;
  }
}
