using System.Drawing;
using System.Windows.Forms;
using Cyotek.CopyTools.Editors;
using Cyotek.Windows.Forms;
using ListBox = System.Windows.Forms.ListBox;

namespace Cyotek.CopyTools.EndPoint.Local
{
  partial class LocationEditorControl
  {
    #region Fields

    private System.ComponentModel.IContainer _components = null;

    private Label _label2;

    private ListBox _listBoxLocations;

    private Button _buttonAddLocation;

    private Button _buttonRemoveLocation;

    private CheckBox _checkBoxIncludeSubFolders;

    private ComboBoxEx _textBoxLocation;

    private Button _buttonLocationBrowse;

    private Label _label4;

    private Line line1;

    private ParametersMenuButton _buttonLocationParameters;

    #endregion Fields

    #region Protected Methods

    protected override void Dispose(bool disposing)
    {
      if (disposing && (_components != null))
      {
        _components.Dispose();
      }
      base.Dispose(disposing);
    }

    #endregion Protected Methods

    #region Private Methods

    private void InitializeComponent()
    {
      this._label2 = new System.Windows.Forms.Label();
      this._listBoxLocations = new System.Windows.Forms.ListBox();
      this._buttonAddLocation = new System.Windows.Forms.Button();
      this._buttonRemoveLocation = new System.Windows.Forms.Button();
      this._checkBoxIncludeSubFolders = new System.Windows.Forms.CheckBox();
      this._textBoxLocation = new Cyotek.CopyTools.Editors.ComboBoxEx();
      this._buttonLocationBrowse = new System.Windows.Forms.Button();
      this._label4 = new System.Windows.Forms.Label();
      this.line1 = new Cyotek.Windows.Forms.Line();
      this._buttonLocationParameters = new Cyotek.CopyTools.Editors.ParametersMenuButton();
      this.SuspendLayout();
      // 
      // _label2
      // 
      this._label2.AutoSize = true;
      this._label2.Location = new System.Drawing.Point(-3, 0);
      this._label2.Name = "_label2";
      this._label2.Size = new System.Drawing.Size(73, 13);
      this._label2.TabIndex = 1;
      this._label2.Text = "Select location";
      // 
      // _listBoxLocations
      // 
      this._listBoxLocations.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this._listBoxLocations.FormattingEnabled = true;
      this._listBoxLocations.IntegralHeight = false;
      this._listBoxLocations.Location = new System.Drawing.Point(0, 70);
      this._listBoxLocations.Name = "_listBoxLocations";
      this._listBoxLocations.Size = new System.Drawing.Size(448, 332);
      this._listBoxLocations.TabIndex = 7;
      this._listBoxLocations.SelectedIndexChanged += new System.EventHandler(this.ListBoxLocationsSelectedIndexChanged);
      this._listBoxLocations.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.ListBoxLocationsMouseDoubleClick);
      // 
      // _buttonAddLocation
      // 
      this._buttonAddLocation.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this._buttonAddLocation.Location = new System.Drawing.Point(454, 16);
      this._buttonAddLocation.Name = "_buttonAddLocation";
      this._buttonAddLocation.Size = new System.Drawing.Size(75, 23);
      this._buttonAddLocation.TabIndex = 5;
      this._buttonAddLocation.Text = "&Add";
      this._buttonAddLocation.UseVisualStyleBackColor = true;
      this._buttonAddLocation.Click += new System.EventHandler(this.AddLocation);
      // 
      // _buttonRemoveLocation
      // 
      this._buttonRemoveLocation.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this._buttonRemoveLocation.Enabled = false;
      this._buttonRemoveLocation.Location = new System.Drawing.Point(454, 379);
      this._buttonRemoveLocation.Name = "_buttonRemoveLocation";
      this._buttonRemoveLocation.Size = new System.Drawing.Size(75, 23);
      this._buttonRemoveLocation.TabIndex = 8;
      this._buttonRemoveLocation.Text = "&Remove";
      this._buttonRemoveLocation.UseVisualStyleBackColor = true;
      this._buttonRemoveLocation.Click += new System.EventHandler(this.RemoveLocation);
      // 
      // _checkBoxIncludeSubFolders
      // 
      this._checkBoxIncludeSubFolders.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this._checkBoxIncludeSubFolders.AutoSize = true;
      this._checkBoxIncludeSubFolders.Location = new System.Drawing.Point(0, 416);
      this._checkBoxIncludeSubFolders.Name = "_checkBoxIncludeSubFolders";
      this._checkBoxIncludeSubFolders.Size = new System.Drawing.Size(115, 17);
      this._checkBoxIncludeSubFolders.TabIndex = 10;
      this._checkBoxIncludeSubFolders.Text = "Include sub folders";
      this._checkBoxIncludeSubFolders.UseVisualStyleBackColor = true;
      // 
      // _textBoxLocation
      // 
      this._textBoxLocation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this._textBoxLocation.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
      this._textBoxLocation.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystemDirectories;
      this._textBoxLocation.FormattingEnabled = true;
      this._textBoxLocation.ItemHeight = 17;
      this._textBoxLocation.Location = new System.Drawing.Point(0, 16);
      this._textBoxLocation.Name = "_textBoxLocation";
      this._textBoxLocation.Size = new System.Drawing.Size(286, 23);
      this._textBoxLocation.TabIndex = 2;
      // 
      // _buttonLocationBrowse
      // 
      this._buttonLocationBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this._buttonLocationBrowse.Location = new System.Drawing.Point(292, 16);
      this._buttonLocationBrowse.Name = "_buttonLocationBrowse";
      this._buttonLocationBrowse.Size = new System.Drawing.Size(75, 23);
      this._buttonLocationBrowse.TabIndex = 3;
      this._buttonLocationBrowse.Text = "&Browse…";
      this._buttonLocationBrowse.UseVisualStyleBackColor = true;
      this._buttonLocationBrowse.Click += new System.EventHandler(this.LocationBrowseClick);
      // 
      // _label4
      // 
      this._label4.AutoSize = true;
      this._label4.Location = new System.Drawing.Point(-3, 54);
      this._label4.Margin = new System.Windows.Forms.Padding(3, 12, 3, 0);
      this._label4.Name = "_label4";
      this._label4.Size = new System.Drawing.Size(380, 13);
      this._label4.TabIndex = 6;
      this._label4.Text = "Files and folders in the following locations will be included as part of the proj" +
    "ect:";
      // 
      // line1
      // 
      this.line1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.line1.Location = new System.Drawing.Point(0, 408);
      this.line1.Name = "line1";
      this.line1.Size = new System.Drawing.Size(529, 2);
      this.line1.Text = "line1";
      // 
      // _buttonLocationParameters
      // 
      this._buttonLocationParameters.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this._buttonLocationParameters.Location = new System.Drawing.Point(373, 16);
      this._buttonLocationParameters.Name = "_buttonLocationParameters";
      this._buttonLocationParameters.Size = new System.Drawing.Size(75, 23);
      this._buttonLocationParameters.TabIndex = 4;
      this._buttonLocationParameters.Text = "P&arameters";
      this._buttonLocationParameters.UseVisualStyleBackColor = true;
      this._buttonLocationParameters.MenuClick += new System.EventHandler<Cyotek.Windows.Forms.MenuButtonEventArgs>(this.LocationParametersDropDownClick);
      // 
      // LocationEditorControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this._buttonLocationParameters);
      this.Controls.Add(this.line1);
      this.Controls.Add(this._label4);
      this.Controls.Add(this._buttonLocationBrowse);
      this.Controls.Add(this._textBoxLocation);
      this.Controls.Add(this._checkBoxIncludeSubFolders);
      this.Controls.Add(this._buttonRemoveLocation);
      this.Controls.Add(this._buttonAddLocation);
      this.Controls.Add(this._listBoxLocations);
      this.Controls.Add(this._label2);
      this.Name = "LocalLocationEditorControl";
      this.Size = new System.Drawing.Size(529, 433);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion Private Methods
  }
}
