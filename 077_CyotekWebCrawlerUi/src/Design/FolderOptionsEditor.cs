/*
 * Edits a project's output folder options: the save path, several check boxes and the character
 * used in place of '/'. ReadSettings copies each project value into its control while IsUpdating
 * is set, then calls the base. WriteSettings copies the same values back before its base call. The
 * Browse button opens a folder picker that starts at the current path.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GroupBox = Cyotek.Windows.Forms.GroupBox;
using OpenFolderDialog = Cyotek.Windows.Forms.OpenFolderDialog;

namespace Cyotek.Web.Crawler.Ui.Design
{
  public class FolderOptionsEditor : BaseSettingsEditor
  {
    #region Fields

    private Button _browseButton;

    private IContainer _components;

    private CheckBox _createFolderForDomainCheckBox;

    private CheckBox _emptySaveFolderBeforeCrawlCheckBox;

    private CheckBox _flattenWebsiteDirectoriesCheckBox;

    private GroupBox _folderOptionsGroupBox;

    private Label _folderPathLabel;

    private TextBox _folderPathTextBox;

    /// <summary>
    /// InitializeComponent fills this list with "Underscore" at index 0 and "Hyphen" at index 1,
    /// and the selected index stands for the project's UseAlternateDirectoryCharacter flag.
    /// </summary>
    private ComboBox _replaceCharacterComboBox;

    private Label _replaceCharacterLabel;

    private CheckBox _useRecycleBinCheckBox;

    #endregion Fields

    #region Constructors

    public FolderOptionsEditor()
    {
      this.InitializeComponent();
    }

    #endregion Constructors

    #region Methods

    public override void ReadSettings()
    {
      WebCrawlerProject project;

      project = this.Settings;

      this.IsUpdating = true;
      this._folderPathTextBox.Text = project.SaveFolder;
      this._emptySaveFolderBeforeCrawlCheckBox.Checked = project.EmptySaveFolderBeforeCrawl;
      this._createFolderForDomainCheckBox.Checked = project.CreateFolderForDomain;
      this._flattenWebsiteDirectoriesCheckBox.Checked = project.FlattenWebsiteDirectories;
      // True selects index 1 (Hyphen) and false selects index 0 (Underscore).
      this._replaceCharacterComboBox.SelectedIndex = project.UseAlternateDirectoryCharacter ? 1 : 0;
      this._useRecycleBinCheckBox.Checked = project.UseRecycleBin;

      base.ReadSettings();
    }

    public override void WriteSettings()
    {
      WebCrawlerProject project;

      project = this.Settings;

      project.EmptySaveFolderBeforeCrawl = this._emptySaveFolderBeforeCrawlCheckBox.Checked;
      project.SaveFolder = this._folderPathTextBox.Text;
      project.CreateFolderForDomain = this._createFolderForDomainCheckBox.Checked;
      project.FlattenWebsiteDirectories = this._flattenWebsiteDirectoriesCheckBox.Checked;
      // Any index other than 0 becomes true: index 1 gives true, and so does -1 when nothing is
      // selected.
      project.UseAlternateDirectoryCharacter = this._replaceCharacterComboBox.SelectedIndex != 0;
      project.UseRecycleBin = this._useRecycleBinCheckBox.Checked;

      base.WriteSettings();
    }

    private void BrowseButton_Click(object sender, EventArgs e)
    {
      using (OpenFolderDialog folderDialog = new OpenFolderDialog())
      {
        folderDialog.InitialFolder = this._folderPathTextBox.Text;

        // The path text changes only on OK; any other result leaves it as typed.
        if (folderDialog.ShowDialog(this) == DialogResult.OK)
        {
          this._folderPathTextBox.Text = folderDialog.SelectedPath;
        }
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (this._components != null))
      {
        this._components.Dispose();
      }

      base.Dispose(disposing);
    }

    #endregion Methods

    #region

    /// <summary>
    /// Layout is suspended on the form and the group box while the controls are placed, so
    /// positions and anchors are applied together when layout resumes.
    /// </summary>
    private void InitializeComponent()
    {
      this._folderOptionsGroupBox = new GroupBox();
      this._useRecycleBinCheckBox = new CheckBox();
      this._replaceCharacterComboBox = new ComboBox();
      this._replaceCharacterLabel = new Label();
      this._flattenWebsiteDirectoriesCheckBox = new CheckBox();
      this._emptySaveFolderBeforeCrawlCheckBox = new CheckBox();
      this._createFolderForDomainCheckBox = new CheckBox();
      this._browseButton = new Button();
      this._folderPathTextBox = new TextBox();
      this._folderPathLabel = new Label();
      this._folderOptionsGroupBox.SuspendLayout();
      this.SuspendLayout();

      this._folderOptionsGroupBox.Controls.Add(this._useRecycleBinCheckBox);
      this._folderOptionsGroupBox.Controls.Add(this._replaceCharacterComboBox);
      this._folderOptionsGroupBox.Controls.Add(this._replaceCharacterLabel);
      this._folderOptionsGroupBox.Controls.Add(this._flattenWebsiteDirectoriesCheckBox);
      this._folderOptionsGroupBox.Controls.Add(this._browseButton);
      this._folderOptionsGroupBox.Controls.Add(this._createFolderForDomainCheckBox);
      this._folderOptionsGroupBox.Controls.Add(this._folderPathTextBox);
      this._folderOptionsGroupBox.Controls.Add(this._folderPathLabel);
      this._folderOptionsGroupBox.Controls.Add(this._emptySaveFolderBeforeCrawlCheckBox);
      this._folderOptionsGroupBox.Dock = DockStyle.Top;
      this._folderOptionsGroupBox.Location = new Point(0, 0);
      this._folderOptionsGroupBox.Name = "_folderOptionsGroupBox";
      this._folderOptionsGroupBox.Size = new Size(353, 203);
      this._folderOptionsGroupBox.TabIndex = 0;
      this._folderOptionsGroupBox.TabStop = false;
      this._folderOptionsGroupBox.Text = "Folder Options";

      this._useRecycleBinCheckBox.AutoSize = true;
      this._useRecycleBinCheckBox.Location = new Point(29, 127);
      this._useRecycleBinCheckBox.Name = "_useRecycleBinCheckBox";
      this._useRecycleBinCheckBox.Size = new Size(105, 17);
      this._useRecycleBinCheckBox.TabIndex = 6;
      this._useRecycleBinCheckBox.Text = "Use recycle bin";
      this._useRecycleBinCheckBox.UseVisualStyleBackColor = true;

      this._folderPathTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this._folderPathTextBox.Location = new Point(11, 32);
      this._folderPathTextBox.Name = "_folderPathTextBox";
      this._folderPathTextBox.Size = new Size(255, 20);
      this._folderPathTextBox.TabIndex = 1;
     
      this._replaceCharacterComboBox.FormattingEnabled = true;
      this._replaceCharacterComboBox.Items.AddRange(new object[] { "Underscore", "Hyphen" });
      this._replaceCharacterComboBox.Location = new Point(11, 171);
      this._replaceCharacterComboBox.Name = "_replaceCharacterComboBox";
      this._replaceCharacterComboBox.Size = new Size(226, 21);
      this._replaceCharacterComboBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this._replaceCharacterComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
      this._replaceCharacterComboBox.TabIndex = 8;

      this._replaceCharacterLabel.AutoSize = true;
      this._replaceCharacterLabel.Location = new Point(8, 155);
      this._replaceCharacterLabel.Margin = new Padding(3, 3, 3, 0);
      this._replaceCharacterLabel.Name = "_replaceCharacterLabel";
      this._replaceCharacterLabel.Size = new Size(100, 13);
      this._replaceCharacterLabel.TabIndex = 7;
      this._replaceCharacterLabel.Text = "Replace '/' with...";

      this._flattenWebsiteDirectoriesCheckBox.AutoSize = true;
      this._flattenWebsiteDirectoriesCheckBox.Location = new Point(11, 81);
      this._flattenWebsiteDirectoriesCheckBox.Name = "_flattenWebsiteDirectoriesCheckBox";
      this._flattenWebsiteDirectoriesCheckBox.Size = new Size(126, 17);
      this._flattenWebsiteDirectoriesCheckBox.TabIndex = 4;
      this._flattenWebsiteDirectoriesCheckBox.Text = "Flatten Directories";
      this._flattenWebsiteDirectoriesCheckBox.UseVisualStyleBackColor = true;

      this._emptySaveFolderBeforeCrawlCheckBox.AutoSize = true;
      this._emptySaveFolderBeforeCrawlCheckBox.Location = new Point(11, 104);
      this._emptySaveFolderBeforeCrawlCheckBox.Name = "_emptySaveFolderBeforeCrawlCheckBox";
      this._emptySaveFolderBeforeCrawlCheckBox.Size = new Size(182, 17);
      this._emptySaveFolderBeforeCrawlCheckBox.TabIndex = 5;
      this._emptySaveFolderBeforeCrawlCheckBox.Text = "Empty folder before each crawl";
      this._emptySaveFolderBeforeCrawlCheckBox.UseVisualStyleBackColor = true;
     
      this._createFolderForDomainCheckBox.AutoSize = true;
      this._createFolderForDomainCheckBox.Location = new Point(11, 58);
      this._createFolderForDomainCheckBox.Name = "_createFolderForDomainCheckBox";
      this._createFolderForDomainCheckBox.Size = new Size(138, 17);
      this._createFolderForDomainCheckBox.TabIndex = 3;
      this._createFolderForDomainCheckBox.Text = "Create domain folders";
      this._createFolderForDomainCheckBox.UseVisualStyleBackColor = true;

      this._browseButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      this._browseButton.Location = new Point(272, 30);
      this._browseButton.Name = "_browseButton";
      this._browseButton.Size = new Size(75, 23);
      this._browseButton.TabIndex = 2;
      this._browseButton.Text = "Browse...";
      this._browseButton.UseVisualStyleBackColor = true;
      this._browseButton.Click += BrowseButton_Click;

      this._folderPathLabel.AutoSize = true;
      this._folderPathLabel.Location = new Point(8, 16);
      this._folderPathLabel.Name = "_folderPathLabel";
      this._folderPathLabel.Size = new Size(64, 13);
      this._folderPathLabel.TabIndex = 0;
      this._folderPathLabel.Text = "Output folder";

      AutoScaleDimensions = new SizeF(6F, 13F);
      AutoScaleMode = AutoScaleMode.Font;
      Controls.Add(this._folderOptionsGroupBox);
      Name = "FolderOptionsEditor";
      Size = new Size(353, 252);

      this._folderOptionsGroupBox.ResumeLayout(false);
      this._folderOptionsGroupBox.PerformLayout();
      this.ResumeLayout(false);
    }

    #endregion
  }
}
