/*
 * Collects an example file path, comments and an email address, checks them, then packs the file
 * bytes and product details into a SubmitFileFormatModel. It formats that model as JSON and sends
 * it to a fixed server address. Whether a file name was passed to the constructor decides which
 * title and introduction OnLoad shows. AddButton_Click validates the input before PerformSubmit
 * runs. Only a successful send closes the dialog with OK, and every failure leaves it open so the
 * user can retry.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Media;
using System.Reflection;
using System.Windows.Forms;
using Cyotek.Text;
using Cyotek.Web;
using Cyotek.Windows.Forms;
using TextBox = System.Windows.Forms.TextBox;

namespace Cyotek.ColorPaletteEditor.Windows.Forms
{
  public sealed class SubmitFileFormatDialog : Dialog
  {
    #region Fields

    private IContainer components;

    private Button _addButton;

    private Button _cancel;

    private Cyotek.Windows.Forms.LinkLabel _privacyPolicyLabel;

    private TextBox _serverEmailTextBox;

    private Label _serverEmailTextBoxLabel;

    private TextBox _commentsTextBox;

    private Label _commentsTextBoxLabel;

    private HeaderLabel _exampleDescriptionLabel;

    private WrapLabel _exampleExplanationLabel;

    private Label _sourcePathTextBoxLabel;

    private TextBox _sourceTextBox;

    private Button _browseButton;

    #endregion

    #region Constructors

    /// <summary>
    /// Chains with a null file name, so the path box starts empty and OnLoad shows the basic
    /// introduction.
    /// </summary>
    public SubmitFileFormatDialog()
      : this(null)
    {
    }

    public SubmitFileFormatDialog(string fileName)
    {
      this.InitializeComponent();
      _sourceTextBox.Text = fileName;
    }

    #endregion

    #region Instance Methods

    /// <inheritdoc />
    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);

      // Translations are skipped in the designer, so the designer keeps the texts set in
      // InitializeComponent.
      if (!this.DesignMode)
      {
        // A preset path switches to the extended title and introduction and plays the exclamation
        // sound.
        if (String.IsNullOrEmpty(_sourceTextBox.Text))
        {
          TranslationServices.T(this, ControlStrings.TranslateExampleDialog);
          TranslationServices.T(_exampleDescriptionLabel, ControlStrings.ExampleDialogIntroduction);
        }
        else
        {
          TranslationServices.T(this, ControlStrings.TranslateExampleDialogExtended);
          TranslationServices.T(_exampleDescriptionLabel, ControlStrings.ExampleDialogExtendedIntroduction);

          SystemSounds.Exclamation.Play();
        }

        TranslationServices.T(_exampleExplanationLabel, ControlStrings.ExampleDialogExplanation);
        TranslationServices.T(_sourcePathTextBoxLabel, ControlStrings.TranslateSourceMember, 'f');
        TranslationServices.T(_commentsTextBoxLabel, ControlStrings.TranslateCommentsMember, 'e');
        TranslationServices.T(_addButton, ControlStrings.TranslateButtonSubmit);
        TranslationServices.T(_privacyPolicyLabel, "View Privacy Policy");
        TranslationServices.T(_serverEmailTextBoxLabel, "Attach additional files? If so, please provide a valid email address so we can contact you:", 'd');
        TranslationServices.T(_cancel, "Cancel");
      }
    }

    private void ButtonBrowseSourceFileClick(Object sender, EventArgs e)
    {
      String fileName;

      // The file dialog starts from the current path and shows only .txt files. An empty result,
      // as when the user cancels, leaves the box unchanged.
      fileName = FileDialogHelpers.GetOpenFileName(_sourceTextBox.Text, TranslationProvider.Translate("Open Source File"), TranslationProvider.Translate("Example File (*.txt)") + "|*.txt", "");

      if (!String.IsNullOrEmpty(fileName))
      {
        _sourceTextBox.Text = fileName;
      }
    }

    private void Cancel_Click(Object sender, EventArgs e)
    {
      this.DialogResult = DialogResult.Cancel;
      this.Close();
    }

    private void CyotekLabel_Click(Object sender, EventArgs e)
    {
      ProcessHelpers.OpenUrl(CyotekUri.GetPrivacyPolicyUri());
    }

    private void DisplayMessageBox(String message)
    {
      MessageWindow.Show(TranslationProvider.Translate(message), this.Text, MessageBoxIcon.Asterisk);
    }

    private void AddButton_Click(Object sender, EventArgs e)
    {
      String comment, sourceFile;

      comment = _commentsTextBox.Text;
      sourceFile = _sourceTextBox.Text;
      // Resets the result to None so that a failed check leaves the dialog open; only a successful
      // PerformSubmit sets OK.
      this.DialogResult = DialogResult.None;

      // The checks run in order and stop at the first failure: no path, then a path that does not
      // exist, then comments that are empty or only whitespace.
      if (String.IsNullOrEmpty(sourceFile))
      {
        this.DisplayMessageBox("Please specify an example file. If you do not have an example file, double-check the program help for completely example file.");
      }
      else if (!File.Exists(sourceFile))
      {
        this.DisplayMessageBox("Sorry, the specified file cannot be found. Please check the spelling and try again.");
      }
      else if (String.IsNullOrWhiteSpace(comment))
      {
        this.DisplayMessageBox("To help us contact you if there is an issue with your submission, please enter an email address.");
      }
      else
      {
        this.PerformSubmit();
      }
    }

    private void PerformSubmit()
    {
      // The upload runs as a lambda handed to PerformAction, and the text boxes are read inside
      // that lambda.
      this.PerformAction(() =>
      {
        Assembly entryAssembly;
        String comments, emailAddress;
        String filesData;
        String fileName;

        entryAssembly = Assembly.GetEntryAssembly();
        comments = _commentsTextBox.Text;
        emailAddress = _serverEmailTextBox.Text;
        fileName = _sourceTextBox.Text;

        try
        {
          // The whole file is read into memory as bytes, and only its name without the directory
          // goes into FileName. The product code and version come from the entry assembly.
          filesData = Json.Format(new SubmitFileFormatModel
          {
            Comments = comments,
            EmailAddress = emailAddress,
            ProductName = AssemblyHelpers.GetProductCode(entryAssembly),
            ProductVersion = AssemblyHelpers.GetProductVersion(entryAssembly).ToString(),
            FileData = File.ReadAllBytes(fileName),
            FileName = Path.GetFileName(fileName),
          });

          // A success status sets OK and closes the dialog; otherwise a warning is shown and the
          // dialog stays open.
          if (HttpTransport.IsSuccessStatus(this.GetServerUrl(), filesData))
          {
            MessageWindow.Show(TranslationProvider.Translate("Thank you for making ColorJoe better, your file was successfully submitted!"), this.Text, MessageBoxIcon.Asterisk);
            this.DialogResult = DialogResult.OK;
            this.Close();
          }
          else
          {
            MessageWindow.Warn(TranslationProvider.Translate("Sorry, there was a problem uploading your file. Please try again later."), this.Text);
          }
        }
        catch (Exception ex)
        {
          // Any exception from reading, formatting or sending is shown to the user instead of
          // propagating, and the dialog stays open.
          MessageWindow.Show(ex);
        }
      });
    }

    /// <summary>
    /// The address is fixed in code and is not read from settings.
    /// </summary>
    private String GetServerUrl()
    {
      return @"http://submissions.example/_dev/service/v1/ColorJoe/FileFormats";
    }

    #endregion

    #region IDisposable Members

    /// <inheritdoc />
    protected override void Dispose(Boolean disposing)
    {
      if (disposing && this.components != null)
      {
        this.components.Dispose();
      }

      base.Dispose(disposing);
    }

    #endregion

    #region Component Designer generated code

    /// <summary>
    /// At run time, OnLoad's translations replace most of the English texts set here. Enter and
    /// Escape map to the add and cancel buttons through AcceptButton and CancelButton.
    /// </summary>
    private void InitializeComponent()
    {
      var buttonFrame = new System.Windows.Forms.GroupBox();
      var resources = new System.ComponentModel.ComponentResourceManager(typeof(SubmitFileFormatDialog));
      this._addButton = new System.Windows.Forms.Button();
      this._cancel = new System.Windows.Forms.Button();
      this._privacyPolicyLabel = new Cyotek.Windows.Forms.LinkLabel();
      this._serverEmailTextBox = new System.Windows.Forms.TextBox();
      this._serverEmailTextBoxLabel = new System.Windows.Forms.Label();
      this._commentsTextBox = new System.Windows.Forms.TextBox();
      this._commentsTextBoxLabel = new System.Windows.Forms.Label();
      this._exampleDescriptionLabel = new Cyotek.Windows.Forms.HeaderLabel();
      this._exampleExplanationLabel = new Cyotek.Windows.Forms.WrapLabel();
      this._sourcePathTextBoxLabel = new System.Windows.Forms.Label();
      this._sourceTextBox = new System.Windows.Forms.TextBox();
      this._browseButton = new System.Windows.Forms.Button();
      buttonFrame.SuspendLayout();
      this.SuspendLayout();
      // 
      // buttonFrame
      // 
      buttonFrame.BackColor = System.Drawing.SystemColors.Control;
      buttonFrame.Controls.Add(this._addButton);
      buttonFrame.Controls.Add(this._cancel);
      buttonFrame.Dock = System.Windows.Forms.DockStyle.Bottom;
      buttonFrame.ForeColor = System.Drawing.SystemColors.ControlText;
      buttonFrame.Location = new System.Drawing.Point(0, 427);
      buttonFrame.Name = "ButtonFrame";
      buttonFrame.Size = new System.Drawing.Size(576, 41);
      buttonFrame.TabIndex = 10;
      buttonFrame.TabStop = false;
      // 
      // _addButton
      // 
      this._addButton.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this._addButton.Location = new System.Drawing.Point(414, 12);
      this._addButton.Name = "AddButton";
      this._addButton.Size = new System.Drawing.Size(75, 23);
      this._addButton.TabIndex = 0;
      this._addButton.Text = "Translate we";
      this._addButton.UseVisualStyleBackColor = true;
      this._addButton.Click += new System.EventHandler(this.AddButton_Click);
      // 
      // _cancel
      // 
      this._cancel.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this._cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this._cancel.Location = new System.Drawing.Point(495, 12);
      this._cancel.Name = "_cancel";
      this._cancel.Size = new System.Drawing.Size(75, 23);
      this._cancel.TabIndex = 1;
      this._cancel.Text = "Cancel";
      this._cancel.UseVisualStyleBackColor = true;
      this._cancel.Click += new System.EventHandler(this.Cancel_Click);
      // 
      // _privacyPolicyLabel
      // 
      this._privacyPolicyLabel.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this._privacyPolicyLabel.Location = new System.Drawing.Point(497, 393);
      this._privacyPolicyLabel.Name = "privacyPolicyLabel";
      this._privacyPolicyLabel.Size = new System.Drawing.Size(67, 14);
      this._privacyPolicyLabel.TabIndex = 9;
      this._privacyPolicyLabel.Text = "Privacy Policy";
      this._privacyPolicyLabel.Click += new System.EventHandler(this.CyotekLabel_Click);
      // 
      // _serverEmailTextBox
      // 
      this._serverEmailTextBox.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this._serverEmailTextBox.Location = new System.Drawing.Point(12, 389);
      this._serverEmailTextBox.Name = "serverEmailTextBox";
      this._serverEmailTextBox.Size = new System.Drawing.Size(479, 20);
      this._serverEmailTextBox.TabIndex = 8;
      // 
      // _serverEmailTextBoxLabel
      // 
      this._serverEmailTextBoxLabel.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this._serverEmailTextBoxLabel.AutoSize = true;
      this._serverEmailTextBoxLabel.Location = new System.Drawing.Point(9, 373);
      this._serverEmailTextBoxLabel.Margin = new System.Windows.Forms.Padding(3, 9, 3, 0);
      this._serverEmailTextBoxLabel.Name = "serverEmailTextBoxLabel";
      this._serverEmailTextBoxLabel.Size = new System.Drawing.Size(145, 13);
      this._serverEmailTextBoxLabel.TabIndex = 7;
      this._serverEmailTextBoxLabel.Text = "Your email location:";
      // 
      // _commentsTextBox
      // 
      this._commentsTextBox.AcceptsReturn = true;
      this._commentsTextBox.Anchor = ((System.Windows.Forms.AnchorStyles) ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this._commentsTextBox.Location = new System.Drawing.Point(12, 238);
      this._commentsTextBox.Multiline = true;
      this._commentsTextBox.Name = "_commentsTextBox";
      this._commentsTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
      this._commentsTextBox.Size = new System.Drawing.Size(552, 123);
      this._commentsTextBox.TabIndex = 6;
      // 
      // commentsTextBoxLabel
      // 
      this._commentsTextBoxLabel.AutoSize = true;
      this._commentsTextBoxLabel.Location = new System.Drawing.Point(9, 222);
      this._commentsTextBoxLabel.Margin = new System.Windows.Forms.Padding(3, 9, 3, 0);
      this._commentsTextBoxLabel.Name = "_commentsTextBoxLabel";
      this._commentsTextBoxLabel.Size = new System.Drawing.Size(166, 13);
      this._commentsTextBoxLabel.TabIndex = 5;
      this._commentsTextBoxLabel.Text = "Additional file comments:";
      // 
      // exampleDescriptionLabel
      // 
      this._exampleDescriptionLabel.Location = new System.Drawing.Point(8, 18);
      this._exampleDescriptionLabel.Margin = new System.Windows.Forms.Padding(3, 9, 3, 0);
      this._exampleDescriptionLabel.Name = "_exampleDescriptionLabel";
      this._exampleDescriptionLabel.Size = new System.Drawing.Size(229, 21);
      this._exampleDescriptionLabel.TabIndex = 0;
      this._exampleDescriptionLabel.Text = "Submit File Format";
      // 
      // exampleExplanationLabel
      // 
      this._exampleExplanationLabel.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this._exampleExplanationLabel.Location = new System.Drawing.Point(12, 48);
      this._exampleExplanationLabel.Margin = new System.Windows.Forms.Padding(3, 9, 3, 0);
      this._exampleExplanationLabel.Name = "_exampleExplanationLabel";
      this._exampleExplanationLabel.Size = new System.Drawing.Size(552, 117);
      this._exampleExplanationLabel.TabIndex = 1;
      this._exampleExplanationLabel.Text = resources.GetString("_exampleExplanationLabel.Text");
      // 
      // _sourcePathTextBoxLabel
      // 
      this._sourcePathTextBoxLabel.AutoSize = true;
      this._sourcePathTextBoxLabel.Location = new System.Drawing.Point(9, 174);
      this._sourcePathTextBoxLabel.Margin = new System.Windows.Forms.Padding(3, 9, 3, 0);
      this._sourcePathTextBoxLabel.Name = "_sourcePathTextBoxLabel";
      this._sourcePathTextBoxLabel.Size = new System.Drawing.Size(157, 13);
      this._sourcePathTextBoxLabel.TabIndex = 2;
      this._sourcePathTextBoxLabel.Text = "File to submit for inclusion:";
      // 
      // sourceTextBox
      // 
      this._sourceTextBox.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this._sourceTextBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
      this._sourceTextBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystem;
      this._sourceTextBox.Location = new System.Drawing.Point(12, 190);
      this._sourceTextBox.Name = "_sourceTextBox";
      this._sourceTextBox.Size = new System.Drawing.Size(471, 20);
      this._sourceTextBox.TabIndex = 3;
      // 
      // browseButton
      // 
      this._browseButton.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this._browseButton.Location = new System.Drawing.Point(489, 188);
      this._browseButton.Name = "_browseButton";
      this._browseButton.Size = new System.Drawing.Size(75, 23);
      this._browseButton.TabIndex = 4;
      this._browseButton.Text = "Browse";
      this._browseButton.UseVisualStyleBackColor = true;
      this._browseButton.Click += new System.EventHandler(this.ButtonBrowseSourceFileClick);
      // 
      // SubmitFileFormatDialog
      // 
      this.AcceptButton = this._addButton;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.SystemColors.Window;
      this.CancelButton = this._cancel;
      this.ClientSize = new System.Drawing.Size(576, 468);
      this.Controls.Add(this._browseButton);
      this.Controls.Add(this._sourceTextBox);
      this.Controls.Add(this._sourcePathTextBoxLabel);
      this.Controls.Add(this._exampleExplanationLabel);
      this.Controls.Add(this._exampleDescriptionLabel);
      this.Controls.Add(buttonFrame);
      this.Controls.Add(this._privacyPolicyLabel);
      this.Controls.Add(this._serverEmailTextBox);
      this.Controls.Add(this._serverEmailTextBoxLabel);
      this.Controls.Add(this._commentsTextBoxLabel);
      this.Controls.Add(this._commentsTextBox);
      this.ForeColor = System.Drawing.SystemColors.WindowText;
      this.Name = "SubmitFileFormatDialog";
      this.Text = "Submit File Format";
      buttonFrame.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion
  }

  /// <summary>
  /// Payload that PerformSubmit fills and passes to Json.Format; it carries the raw file bytes
  /// alongside the comments, the email address and the product details.
  /// </summary>
  internal sealed class SubmitFileFormatModel
  {
    #region Properties

    public String Comments { get; set; }

    public String EmailAddress { get; set; }

    public Byte[] FileData { get; set; }

    public String FileName { get; set; }

    public String ProductName { get; set; }

    public String ProductVersion { get; set; }

    #endregion
  }
}
