/*
 * A settings panel for the XML sitemap provider lets the user edit two values, "BuildFile" and
 * "RootDirectory", for the provider entry keyed by the XmlSitemap type. ReadSettings copies those
 * values into a text box and a combo box, and WriteSettings copies them back. Any edit to either
 * control calls MarkChanged. The browse button opens a save dialog that starts from the current
 * path.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Cyotek.SitemapCreator.ApplicationServices.Design;
using Cyotek.SitemapCreator.Providers.Xml.Properties;

namespace Cyotek.SitemapCreator.Providers.Xml
{
  [ToolboxItem(false)]
  public class XmlProviderSettings : SettingsEditorBase
  {
    #region Constructors

    public XmlProviderSettings()
    {
      this.InitializeComponent();
    }

    #endregion

    #region Methods

    public override void ReadSettings()
    {
      // IsUpdating is set before the controls are filled, and the base ReadSettings runs after
      // them.
      this.IsUpdating = true;

      // Both methods use the entry under typeof(XmlSitemap), so the keys here must match the ones
      // XmlSitemap.Build reads.
      ProviderSettings providerSettings = this.Settings.Providers[typeof(XmlSitemap)];

      this.buildFileTextBox.Text = providerSettings.Values["BuildFile"];
      this.rootFolderComboBox.Text = providerSettings.Values["RootDirectory"];

      base.ReadSettings();
    }

    public override void WriteSettings()
    {
      ProviderSettings providerSettings = this.Settings.Providers[typeof(XmlSitemap)];

      providerSettings.Values["BuildFile"] = this.buildFileTextBox.Text;
      providerSettings.Values["RootDirectory"] = this.rootFolderComboBox.Text;

      base.WriteSettings();
    }

    private void buildFileBrowseButton_Click(object sender, EventArgs e)
    {
      // The dialog is seeded only when a path is present; for "C:\out\sitemap.xml" the initial
      // directory becomes "C:\out". With an empty box the dialog keeps whatever it last held.
      if (!string.IsNullOrEmpty(this.buildFileTextBox.Text))
      {
        this.saveFileDialog.FileName = this.buildFileTextBox.Text;
        this.saveFileDialog.InitialDirectory = Path.GetDirectoryName(this.buildFileTextBox.Text);
      }

      // Cancel leaves the text unchanged; OK replaces it, which raises TextChanged and so
      // MarkChanged.
      if (this.saveFileDialog.ShowDialog(this) == DialogResult.OK)
      {
        this.buildFileTextBox.Text = this.saveFileDialog.FileName;
      }
    }

    /// <summary>
    /// Picking a listed item marks the editor changed.
    /// </summary>
    private void rootFolderComboBox_SelectedIndexChanged(object sender, EventArgs e)
    {
      this.MarkChanged();
    }

    /// <summary>
    /// TextUpdate covers typed text, which SelectedIndexChanged does not report.
    /// </summary>
    private void rootFolderComboBox_TextUpdate(object sender, EventArgs e)
    {
      this.MarkChanged();
    }

    /// <summary>
    /// Wired to buildFileTextBox.TextChanged in InitializeComponent.
    /// </summary>
    private void textBox1_TextChanged(object sender, EventArgs e)
    {
      this.MarkChanged();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.buildFileBrowseButton = new Button();
      this.buildFileTextBox = new TextBox();
      this.buildFileLabel = new Label();
      this.rootFolderLabel = new Label();
      this.rootFolderComboBox = new ComboBox();
      this.groupBox1 = new Cyotek.Windows.Forms.GroupBox();
      this.saveFileDialog = new SaveFileDialog();
      this.groupBox1.SuspendLayout();
      this.SuspendLayout();
      //
      // buildFileBrowseButton
      //
      this.buildFileBrowseButton.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
      this.buildFileBrowseButton.Location = new Point(239, 30);
      this.buildFileBrowseButton.Name = "buildFileBrowseButton";
      this.buildFileBrowseButton.Size = new Size(75, 23);
      this.buildFileBrowseButton.TabIndex = 2;
      this.buildFileBrowseButton.Text = "B&rowse";
      this.buildFileBrowseButton.UseVisualStyleBackColor = true;
      this.buildFileBrowseButton.Click +=
        new EventHandler(this.buildFileBrowseButton_Click);
      //
      // buildFileTextBox
      //
      this.buildFileTextBox.Anchor =
        ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
          | AnchorStyles.Right)));
      this.buildFileTextBox.Location = new Point(41, 32);
      this.buildFileTextBox.Name = "buildFileTextBox";
      this.buildFileTextBox.Size = new Size(192, 20);
      this.buildFileTextBox.TabIndex = 1;
      this.buildFileTextBox.TextChanged += new EventHandler(this.textBox1_TextChanged);
      //
      // buildFileLabel
      //
      this.buildFileLabel.AutoSize = true;
      this.buildFileLabel.Location = new Point(38, 16);
      this.buildFileLabel.Name = "buildFileLabel";
      this.buildFileLabel.Size = new Size(84, 13);
      this.buildFileLabel.TabIndex = 0;
      this.buildFileLabel.Text = "XML &build file:";
      //
      // rootFolderLabel
      //
      this.rootFolderLabel.AutoSize = true;
      this.rootFolderLabel.Location = new Point(38, 55);
      this.rootFolderLabel.Name = "rootFolderLabel";
      this.rootFolderLabel.Size = new Size(97, 13);
      this.rootFolderLabel.TabIndex = 3;
      this.rootFolderLabel.Text = "S&itemap root folder:";
      //
      // rootFolderComboBox
      //
      this.rootFolderComboBox.AutoCompleteMode = AutoCompleteMode.Append;
      this.rootFolderComboBox.AutoCompleteSource = AutoCompleteSource.ListItems;
      this.rootFolderComboBox.FormattingEnabled = true;
      this.rootFolderComboBox.Items.AddRange(new object[] { "/", "home", "index", "main", "start", "welcome", "root" });
      this.rootFolderComboBox.Location = new Point(41, 71);
      this.rootFolderComboBox.Name = "rootFolderComboBox";
      this.rootFolderComboBox.Size = new Size(121, 21);
      this.rootFolderComboBox.TabIndex = 4;
      this.rootFolderComboBox.SelectedIndexChanged +=
        new EventHandler(this.rootFolderComboBox_SelectedIndexChanged);
      this.rootFolderComboBox.TextUpdate += new EventHandler(this.rootFolderComboBox_TextUpdate);
      //
      // groupBox1
      //
      this.groupBox1.Controls.Add(this.buildFileBrowseButton);
      this.groupBox1.Controls.Add(this.buildFileLabel);
      this.groupBox1.Controls.Add(this.buildFileTextBox);
      this.groupBox1.Controls.Add(this.rootFolderComboBox);
      this.groupBox1.Controls.Add(this.rootFolderLabel);
      this.groupBox1.Dock = DockStyle.Top;
      this.groupBox1.Image = Properties.Resources.XProvider;
      this.groupBox1.Location = new Point(0, 0);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Size = new Size(320, 100);
      this.groupBox1.TabIndex = 0;
      this.groupBox1.TabStop = false;
      this.groupBox1.Text = " X&ML Provider Settings ";
      //
      // saveFileDialog
      //
      this.saveFileDialog.DefaultExt = "xml";
      this.saveFileDialog.Filter = "XML Files (*.xml)|*.xml";
      this.saveFileDialog.Title = "Save XML As";
      //
      // XmlProviderSettings
      //
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.Controls.Add(this.groupBox1);
      this.Name = "XmlProviderSettings";
      this.Size = new Size(320, 185);
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      this.ResumeLayout(false);
    }

    #endregion

    #endregion

    #region Instance Fields

    private Button buildFileBrowseButton;

    private ComboBox rootFolderComboBox;

    private Label rootFolderLabel;

    private IContainer components;

    private Label buildFileLabel;

    private TextBox buildFileTextBox;

    private Cyotek.Windows.Forms.GroupBox groupBox1;

    private SaveFileDialog saveFileDialog;

    #endregion
  }
}
