/*
 * Shows a read-only properties dialog with the name, directory, attributes and creation, modified
 * and access times of a file or directory entry. The static ShowPropertiesDialog methods build the
 * dialog through the matching constructor, show it modally and then dispose it. Both constructors
 * chain to the parameterless one, which creates the controls before AddEntryProperties fills them.
 */
namespace Cyotek.CopyTools.Editors
{
  using System;
  using System.ComponentModel;
  using System.Drawing;
  using System.Windows.Forms;
  using Cyotek.Windows.Forms;
  using TextBox = System.Windows.Forms.TextBox;

  public class FileEntryPropertiesDialog : Dialog
  {
    #region Fields

    private IContainer components;

    private Button btnCancel;

    private Cyotek.Windows.Forms.TabControl tabControl;

    private TabPage generalTabPage;

    private TextBox txtAttributes;

    private TextBox txtAccessTime;

    private TextBox txtModifiedTime;

    private TextBox txtCreationTime;

    private TextBox txtSize;

    private TextBox txtDirectoryName;

    private TextBox txtFileName;

    private Label lblSize;

    #endregion Fields

    #region Constructors

    public FileEntryPropertiesDialog()
    {
      this.InitializeComponent();
    }

    public FileEntryPropertiesDialog(FileEntry file)
      : this()
    {
      // Runs after this() has built the controls, so the text boxes exist when they are filled.
      this.AddEntryProperties(file);

      txtSize.Text = new FileSize(file.Size).ToString();
    }

    public FileEntryPropertiesDialog(DirectoryEntry directory) : this()
    {
      this.AddEntryProperties(directory);

      // Directory entries get no size, so both the size label and its box are hidden.
      lblSize.Visible = false;
      txtSize.Visible = false;
    }

    #endregion Constructors

    #region Static Methods

    public static void ShowPropertiesDialog(FileEntry file)
    {
      using (FileEntryPropertiesDialog properties = new FileEntryPropertiesDialog(file))
      {
        properties.ShowDialog();
      }
    }

    public static void ShowPropertiesDialog(DirectoryEntry directory)
    {
      using (FileEntryPropertiesDialog properties = new FileEntryPropertiesDialog(directory))
      {
        properties.ShowDialog();
      }
    }

    #endregion Static Methods

    #region Event Handling

    /// <summary>
    /// Closing the dialog ends the modal ShowDialog call, and the using block in
    /// ShowPropertiesDialog then disposes it.
    /// </summary>
    private void btnCancel_Click(object sender, EventArgs e)
    {
      this.Close();
    }

    #endregion Event Handling

    #region Methods

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Fills the fields common to files and directories; the constructors add or hide the size row.
    /// </summary>
    private void AddEntryProperties(FileEntryBase entry)
    {
      txtFileName.Text = entry.Name;
      txtDirectoryName.Text = entry.DirectoryName;
      txtAttributes.Text = entry.Attributes.GetEnumDescription();
      txtCreationTime.Text = entry.CreationTime.ToFullString();
      txtModifiedTime.Text = entry.LastWriteTime.ToFullString();
      txtAccessTime.Text = entry.LastAccessTime.ToFullString();
    }

    /// <summary>
    /// Cancel is both AcceptButton and CancelButton, so Enter or Escape closes the dialog.
    /// </summary>
    private void InitializeComponent()
    {
      this.btnCancel = new Button();
      this.tabControl = new Cyotek.Windows.Forms.TabControl();
      this.generalTabPage = new TabPage();
      this.txtFileName = new TextBox();
      this.txtDirectoryName = new TextBox();
      this.txtSize = new TextBox();
      this.lblSize = new Label();
      this.txtCreationTime = new TextBox();
      this.txtModifiedTime = new TextBox();
      this.txtAccessTime = new TextBox();
      this.txtAttributes = new TextBox();
      Label nameLabel = new Label();
      Line nameLine = new Line();
      Label directoryLabel = new Label();
      Line sizeLine = new Line();
      Label createdLabel = new Label();
      Label modifiedLabel = new Label();
      Label accessedLabel = new Label();
      Line datesLine = new Line();
      Label attributesLabel = new Label();
      this.tabControl.SuspendLayout();
      this.generalTabPage.SuspendLayout();
      this.SuspendLayout();
      // 
      // btnCancel
      // 
      this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      this.btnCancel.DialogResult = DialogResult.Cancel;
      this.btnCancel.Location = new Point(286, 441);
      this.btnCancel.Name = ResourceStrings.xh(18287);
      this.btnCancel.Size = new Size(75, 23);
      this.btnCancel.TabIndex = 1;
      this.btnCancel.Text = ResourceStrings.xh(16638);
      this.btnCancel.UseVisualStyleBackColor = true;
      this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
      // 
      // tabControl
      // 
      this.tabControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this.tabControl.Controls.Add(this.generalTabPage);
      this.tabControl.Location = new Point(12, 12);
      this.tabControl.Name = ResourceStrings.xh(16404);
      this.tabControl.SelectedIndex = 0;
      this.tabControl.Size = new Size(349, 423);
      this.tabControl.TabIndex = 0;
      // 
      // generalTabPage
      // 
      this.generalTabPage.Controls.Add(attributesLabel);
      this.generalTabPage.Controls.Add(this.txtAttributes);
      this.generalTabPage.Controls.Add(datesLine);
      this.generalTabPage.Controls.Add(accessedLabel);
      this.generalTabPage.Controls.Add(modifiedLabel);
      this.generalTabPage.Controls.Add(createdLabel);
      this.generalTabPage.Controls.Add(this.txtAccessTime);
      this.generalTabPage.Controls.Add(this.txtModifiedTime);
      this.generalTabPage.Controls.Add(this.txtCreationTime);
      this.generalTabPage.Controls.Add(sizeLine);
      this.generalTabPage.Controls.Add(this.lblSize);
      this.generalTabPage.Controls.Add(this.txtSize);
      this.generalTabPage.Controls.Add(this.txtDirectoryName);
      this.generalTabPage.Controls.Add(directoryLabel);
      this.generalTabPage.Controls.Add(nameLine);
      this.generalTabPage.Controls.Add(this.txtFileName);
      this.generalTabPage.Controls.Add(nameLabel);
      this.generalTabPage.Location = new Point(4, 22);
      this.generalTabPage.Name = ResourceStrings.xh(16857);
      this.generalTabPage.Padding = new Padding(9);
      this.generalTabPage.Size = new Size(341, 397);
      this.generalTabPage.TabIndex = 0;
      this.generalTabPage.Text = ResourceStrings.xh(16888);
      this.generalTabPage.UseVisualStyleBackColor = true;
      // 
      // nameLabel
      // 
      nameLabel.AutoSize = true;
      nameLabel.Location = new Point(12, 15);
      nameLabel.Name = ResourceStrings.xh(16644);
      nameLabel.Size = new Size(38, 13);
      nameLabel.TabIndex = 0;
      nameLabel.Text = ResourceStrings.xh(16655);
      // 
      // nameLine
      // 
      nameLine.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      nameLine.Location = new Point(12, 41);
      nameLine.Margin = new Padding(3, 6, 3, 6);
      nameLine.Name = ResourceStrings.xh(16662);
      nameLine.Size = new Size(317, 2);
      nameLine.Text = ResourceStrings.xh(16662);
      // 
      // directoryLabel
      // 
      directoryLabel.AutoSize = true;
      directoryLabel.Location = new Point(12, 55);
      directoryLabel.Name = ResourceStrings.xh(16668);
      directoryLabel.Size = new Size(51, 13);
      directoryLabel.TabIndex = 2;
      directoryLabel.Text = ResourceStrings.xh(16675);
      // 
      // txtFileName
      // 
      this.txtFileName.BackColor = SystemColors.Window;
      this.txtFileName.Location = new Point(90, 12);
      this.txtFileName.Name = ResourceStrings.xh(16686);
      this.txtFileName.ReadOnly = true;
      this.txtFileName.Size = new Size(239, 20);
      this.txtFileName.TabIndex = 1;
      // 
      // txtDirectoryName
      // 
      this.txtDirectoryName.BackColor = SystemColors.Window;
      this.txtDirectoryName.Location = new Point(90, 52);
      this.txtDirectoryName.Name = ResourceStrings.xh(16720);
      this.txtDirectoryName.ReadOnly = true;
      this.txtDirectoryName.Size = new Size(239, 20);
      this.txtDirectoryName.TabIndex = 3;
      // 
      // txtSize
      // 
      this.txtSize.BackColor = SystemColors.Window;
      this.txtSize.Location = new Point(90, 78);
      this.txtSize.Name = ResourceStrings.xh(16738);
      this.txtSize.ReadOnly = true;
      this.txtSize.Size = new Size(239, 20);
      this.txtSize.TabIndex = 5;
      // 
      // lblSize
      // 
      this.lblSize.AutoSize = true;
      this.lblSize.Location = new Point(12, 81);
      this.lblSize.Name = ResourceStrings.xh(16757);
      this.lblSize.Size = new Size(30, 13);
      this.lblSize.TabIndex = 4;
      this.lblSize.Text = ResourceStrings.xh(17013);
      // 
      // sizeLine
      // 
      sizeLine.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      sizeLine.Location = new Point(12, 107);
      sizeLine.Margin = new Padding(3, 6, 3, 6);
      sizeLine.Name = ResourceStrings.xh(17020);
      sizeLine.Size = new Size(317, 2);
      sizeLine.Text = ResourceStrings.xh(17020);
      // 
      // txtCreationTime
      // 
      this.txtCreationTime.BackColor = SystemColors.Window;
      this.txtCreationTime.Location = new Point(90, 118);
      this.txtCreationTime.Name = ResourceStrings.xh(17301);
      this.txtCreationTime.ReadOnly = true;
      this.txtCreationTime.Size = new Size(239, 20);
      this.txtCreationTime.TabIndex = 7;
      // 
      // txtModifiedTime
      // 
      this.txtModifiedTime.BackColor = SystemColors.Window;
      this.txtModifiedTime.Location = new Point(90, 144);
      this.txtModifiedTime.Name = ResourceStrings.xh(17333);
      this.txtModifiedTime.ReadOnly = true;
      this.txtModifiedTime.Size = new Size(239, 20);
      this.txtModifiedTime.TabIndex = 9;
      // 
      // txtAccessTime
      // 
      this.txtAccessTime.BackColor = SystemColors.Window;
      this.txtAccessTime.Location = new Point(90, 170);
      this.txtAccessTime.Name = ResourceStrings.xh(19585);
      this.txtAccessTime.ReadOnly = true;
      this.txtAccessTime.Size = new Size(239, 20);
      this.txtAccessTime.TabIndex = 11;
      // 
      // createdLabel
      // 
      createdLabel.AutoSize = true;
      createdLabel.Location = new Point(12, 121);
      createdLabel.Name = ResourceStrings.xh(19600);
      createdLabel.Size = new Size(47, 13);
      createdLabel.TabIndex = 6;
      createdLabel.Text = ResourceStrings.xh(19607);
      // 
      // modifiedLabel
      // 
      modifiedLabel.AutoSize = true;
      modifiedLabel.Location = new Point(12, 147);
      modifiedLabel.Name = ResourceStrings.xh(19617);
      modifiedLabel.Size = new Size(50, 13);
      modifiedLabel.TabIndex = 8;
      modifiedLabel.Text = ResourceStrings.xh(19624);
      // 
      // accessedLabel
      // 
      accessedLabel.AutoSize = true;
      accessedLabel.Location = new Point(12, 173);
      accessedLabel.Name = ResourceStrings.xh(19635);
      accessedLabel.Size = new Size(57, 13);
      accessedLabel.TabIndex = 10;
      accessedLabel.Text = ResourceStrings.xh(19665);
      // 
      // datesLine
      // 
      datesLine.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      datesLine.Location = new Point(12, 199);
      datesLine.Margin = new Padding(3, 6, 3, 6);
      datesLine.Name = ResourceStrings.xh(19931);
      datesLine.Size = new Size(317, 2);
      datesLine.Text = ResourceStrings.xh(19931);
      // 
      // txtAttributes
      // 
      this.txtAttributes.BackColor = SystemColors.Window;
      this.txtAttributes.Location = new Point(90, 210);
      this.txtAttributes.Name = ResourceStrings.xh(19951);
      this.txtAttributes.ReadOnly = true;
      this.txtAttributes.Size = new Size(239, 20);
      this.txtAttributes.TabIndex = 13;
      // 
      // attributesLabel
      // 
      attributesLabel.AutoSize = true;
      attributesLabel.Location = new Point(12, 213);
      attributesLabel.Name = ResourceStrings.xh(19713);
      attributesLabel.Size = new Size(54, 13);
      attributesLabel.TabIndex = 12;
      attributesLabel.Text = ResourceStrings.xh(19772);
      // 
      // FileEntryPropertiesDialog
      // 
      this.AcceptButton = this.btnCancel;
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.CancelButton = this.btnCancel;
      this.ClientSize = new Size(373, 476);
      this.Controls.Add(this.tabControl);
      this.Controls.Add(this.btnCancel);
      this.Name = ResourceStrings.xh(19804);
      this.Text = ResourceStrings.xh(20198);
      this.tabControl.ResumeLayout(false);
      this.generalTabPage.ResumeLayout(false);
      this.generalTabPage.PerformLayout();
      this.ResumeLayout(false);
    }

    #endregion Methods
  }
}
