namespace Cyotek.Web.Crawler.Ui
{
  partial class QualityValueListEditor
  {
    #region Fields

    private System.ComponentModel.IContainer components;

    private Cyotek.Windows.Forms.WrapLabel _label;

    private System.Windows.Forms.Button _addButton;

    private System.Windows.Forms.Button _downButton;

    private System.Windows.Forms.Button _upButton;

    private System.Windows.Forms.Button _removeButton;

    private Cyotek.Windows.Forms.ListBox _listBox;

    private System.Windows.Forms.ComboBox _comboBox;

    private System.Windows.Forms.Timer _refreshTimer;

    #endregion Fields

    #region Methods

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this._label = new Cyotek.Windows.Forms.WrapLabel();
      this._downButton = new System.Windows.Forms.Button();
      this._addButton = new System.Windows.Forms.Button();
      this._upButton = new System.Windows.Forms.Button();
      this._removeButton = new System.Windows.Forms.Button();
      this._listBox = new Cyotek.Windows.Forms.ListBox();
      this._comboBox = new System.Windows.Forms.ComboBox();
      this._refreshTimer = new System.Windows.Forms.Timer(this.components);
      this.SuspendLayout();

      this._label.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this._label.Location = new System.Drawing.Point(-3, 0);
      this._label.Name = EmbeddedStringTable.LookupString(11357);
      this._label.Size = new System.Drawing.Size(429, 13);
      this._label.TabIndex = 6;
      this._label.Visible = false;

      this._downButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
      this._downButton.Enabled = false;
      this._downButton.Location = new System.Drawing.Point(432, 83);
      this._downButton.Name = EmbeddedStringTable.LookupString(11509);
      this._downButton.Size = new System.Drawing.Size(75, 23);
      this._downButton.TabIndex = 11;
      this._downButton.Text = EmbeddedStringTable.LookupString(12381);
      this._downButton.UseVisualStyleBackColor = true;
      this._downButton.Click += new System.EventHandler(this._moveDownButton_Click);

      this._addButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
      this._addButton.Location = new System.Drawing.Point(432, 201);
      this._addButton.Name = EmbeddedStringTable.LookupString(11383);
      this._addButton.Size = new System.Drawing.Size(75, 23);
      this._addButton.TabIndex = 8;
      this._addButton.Text = EmbeddedStringTable.LookupString(12729);
      this._addButton.UseVisualStyleBackColor = true;
      this._addButton.Click += new System.EventHandler(this._addButton_Click);

      this._upButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
      this._upButton.Enabled = false;
      this._upButton.Location = new System.Drawing.Point(432, 54);
      this._upButton.Margin = new System.Windows.Forms.Padding(3, 12, 3, 3);
      this._upButton.Name = EmbeddedStringTable.LookupString(12759);
      this._upButton.Size = new System.Drawing.Size(75, 23);
      this._upButton.TabIndex = 10;
      this._upButton.Text = EmbeddedStringTable.LookupString(12988);
      this._upButton.UseVisualStyleBackColor = true;
      this._upButton.Click += new System.EventHandler(this._moveUpButton_Click);

      this._removeButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
      this._removeButton.Enabled = false;
      this._removeButton.Location = new System.Drawing.Point(432, 16);
      this._removeButton.Name = EmbeddedStringTable.LookupString(11674);
      this._removeButton.Size = new System.Drawing.Size(75, 23);
      this._removeButton.TabIndex = 9;
      this._removeButton.Text = EmbeddedStringTable.LookupString(11342);
      this._removeButton.UseVisualStyleBackColor = true;
      this._removeButton.Click += new System.EventHandler(this._removeButton_Click);

      this._listBox.AllowDrop = true;
      this._listBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this._listBox.HideSelection = false;
      this._listBox.ItemHeight = 17;
      this._listBox.Location = new System.Drawing.Point(0, 16);
      this._listBox.Name = EmbeddedStringTable.LookupString(12411);
      this._listBox.Size = new System.Drawing.Size(426, 181);
      this._listBox.TabIndex = 7;
      this._listBox.SelectedIndexChanged += new System.EventHandler(this._listBox_SelectedIndexChanged);

      this._comboBox.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this._comboBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
      this._comboBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
      this._comboBox.Location = new System.Drawing.Point(0, 203);
      this._comboBox.Name = EmbeddedStringTable.LookupString(11365);
      this._comboBox.Size = new System.Drawing.Size(426, 21);
      this._comboBox.Sorted = true;
      this._comboBox.TabIndex = 12;

      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this._comboBox);
      this.Controls.Add(this._label);
      this.Controls.Add(this._downButton);
      this.Controls.Add(this._addButton);
      this.Controls.Add(this._upButton);
      this.Controls.Add(this._removeButton);
      this.Controls.Add(this._listBox);
      this.Name = EmbeddedStringTable.LookupString(11695);
      this.Size = new System.Drawing.Size(507, 224);
      this.ResumeLayout(false);
    }

    #endregion Methods
  }
}
