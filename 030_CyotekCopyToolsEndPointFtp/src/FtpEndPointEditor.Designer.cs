using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.Net.Ftp.Profiles.Ui;
using Cyotek.Windows.Forms;

namespace Cyotek.CopyTools.EndPoint.Ftp
{
  partial class FtpEndPointEditor
  {
    #region Fields

    private IContainer _components;

    private Label _cbLabel;

    private FtpConnectionComboBox _connectionComboBox;

    private FtpConnectionProfileEditor _ftpProfileEditor;

    private Cyotek.Windows.Forms.LinkLabel _manageAccounts;

    private Line _seperationLine;

    private CheckBox _subFoldersCheckBox;

    private Cyotek.Windows.Forms.TabControl _tabControl;

    private TabPage _tabPage;

    private ImageList _ftpConnectionImagelist;

    #endregion Fields

    #region Constructors

    public FtpEndPointEditor()
    {
      this.InitializeComponent();
    }

    #endregion Constructors

    #region Methods

    protected override void Dispose(bool disposing)
    {
      if (disposing && (this._components != null))
      {
        this._components.Dispose();
      }

      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this._components = new Container();
      this._cbLabel = new Label();
      this._tabControl = new Cyotek.Windows.Forms.TabControl();
      this._tabPage = new TabPage();
      this._subFoldersCheckBox = new CheckBox();
      this._seperationLine = new Line();
      this._ftpConnectionImagelist = new ImageList(this._components);
      this._manageAccounts = new Cyotek.Windows.Forms.LinkLabel();
      this._connectionComboBox = new FtpConnectionComboBox();
      this._ftpProfileEditor = new FtpConnectionProfileEditor();
      this._tabControl.SuspendLayout();
      this._tabPage.SuspendLayout();
      this.SuspendLayout();
      //
      // _cbLabel
      //
      this._cbLabel.AutoSize = true;
      this._cbLabel.Location = new System.Drawing.Point(3, 9);
      this._cbLabel.Name = "_cbLabel";
      this._cbLabel.Size = new System.Drawing.Size(62, 13);
      this._cbLabel.TabIndex = 0;
      this._cbLabel.Text = "Connection:";
      //
      // _tabControl
      //
      this._tabControl.Controls.Add(this._tabPage);
      this._tabControl.Location = new System.Drawing.Point(208, 52);
      this._tabControl.Name = "_tabControl";
      this._tabControl.SelectedIndex = 0;
      this._tabControl.Size = new System.Drawing.Size(305, 252);
      this._tabControl.TabIndex = 0;
      this._tabControl.Visible = false;
      //
      // _tabPage
      //
      this._tabPage.Controls.Add(this._subFoldersCheckBox);
      this._tabPage.Controls.Add(this._seperationLine);
      this._tabPage.Controls.Add(this._connectionComboBox);
      this._tabPage.Controls.Add(this._manageAccounts);
      this._tabPage.Controls.Add(this._cbLabel);
      this._tabPage.Location = new System.Drawing.Point(4, 22);
      this._tabPage.Name = "_tabPage";
      this._tabPage.Padding = new Padding(3);
      this._tabPage.Size = new System.Drawing.Size(297, 226);
      this._tabPage.TabIndex = 1;
      this._tabPage.Text = "Profiles";
      this._tabPage.UseVisualStyleBackColor = true;
      //
      // _subFoldersCheckBox
      //
      this._subFoldersCheckBox.AutoSize = true;
      this._subFoldersCheckBox.Location = new System.Drawing.Point(6, 58);
      this._subFoldersCheckBox.Name = "_subFoldersCheckBox";
      this._subFoldersCheckBox.Size = new System.Drawing.Size(115, 17);
      this._subFoldersCheckBox.TabIndex = 3;
      this._subFoldersCheckBox.Text = "Include sub-folders";
      this._subFoldersCheckBox.UseVisualStyleBackColor = true;
      //
      // _seperationLine
      //
      this._seperationLine.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this._seperationLine.Location = new System.Drawing.Point(6, 41);
      this._seperationLine.Margin = new Padding(3, 9, 3, 12);
      this._seperationLine.Name = "_seperationLine";
      this._seperationLine.Size = new System.Drawing.Size(285, 2);
      this._seperationLine.Text = "_seperationLine";
      //
      // _ftpConnectionImagelist
      //
      this._ftpConnectionImagelist.ColorDepth = ColorDepth.Depth32Bit;
      this._ftpConnectionImagelist.ImageSize = new System.Drawing.Size(16, 16);
      this._ftpConnectionImagelist.TransparentColor = Color.Transparent;
      //
      // _manageAccounts
      //
      this._manageAccounts.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      this._manageAccounts.Location = new System.Drawing.Point(209, 9);
      this._manageAccounts.Name = "_manageAccounts";
      this._manageAccounts.Size = new System.Drawing.Size(82, 14);
      this._manageAccounts.TabIndex = 2;
      this._manageAccounts.Text = "Manage Accounts...";
      this._manageAccounts.Click += this.AccountsLink_Click;
      //
      // _connectionComboBox
      //
      this._connectionComboBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this._connectionComboBox.FormattingEnabled = true;
      this._connectionComboBox.ImageList = this._ftpConnectionImagelist;
      this._connectionComboBox.ItemHeight = 20;
      this._connectionComboBox.Location = new System.Drawing.Point(71, 6);
      this._connectionComboBox.Name = "_connectionComboBox";
      this._connectionComboBox.ShowCustom = true;
      this._connectionComboBox.Size = new System.Drawing.Size(132, 26);
      this._connectionComboBox.TabIndex = 1;
      this._connectionComboBox.SelectedIndexChanged += this.ConnectionComboBox_SelectedIndexChanged;
      //
      // _ftpProfileEditor
      //
      this._ftpProfileEditor.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this._ftpProfileEditor.Location = new System.Drawing.Point(0, 52);
      this._ftpProfileEditor.Name = "_ftpProfileEditor";
      this._ftpProfileEditor.Size = new System.Drawing.Size(202, 229);
      this._ftpProfileEditor.TabIndex = 1;
      this._ftpProfileEditor.Visible = false;
      this._ftpProfileEditor.TestConnection += this.FtpProfileEditor_TestConnection;
      //
      // FtpEndPointEditor
      //
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.Controls.Add(this._tabControl);
      this.Controls.Add(this._ftpProfileEditor);
      this.Name = "FtpEndPointEditorControl";
      this.Size = new System.Drawing.Size(540, 321);
      this._tabControl.ResumeLayout(false);
      this._tabPage.ResumeLayout(false);
      this._tabPage.PerformLayout();
      this.ResumeLayout(false);
    }

    #endregion Methods
  }
}
