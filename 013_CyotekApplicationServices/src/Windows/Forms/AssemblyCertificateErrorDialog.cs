/*
 * Shows a warning that the application lacks a valid certificate, and decides whether the process
 * keeps running. When shown, it plays the error sound and closes the splash screen. On closing,
 * any result other than Retry exits the application. Only the continue link sets Retry; the Cancel
 * footer button sets Abort and closes, and the help link sets Abort and opens the product web
 * page.
 */
using System;
using System.ComponentModel;
using System.Media;
using System.Windows.Forms;
using Cyotek.Web;
using Cyotek.Windows.Forms;
using Button = System.Windows.Forms.Button;
using GroupBox = Cyotek.Windows.Forms.GroupBox;
using LinkLabel = Cyotek.Windows.Forms.LinkLabel;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  /// <summary>
  /// Displays information about the application not having an assigned valid security certificate.
  /// </summary>
  /// <seealso cref="Cyotek.Windows.Forms.Dialog" />
  /// <threadsafety static="true" instance="false"/>
  public class AssemblyCertificateErrorDialog : Dialog
  {
    #region Instance Fields

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private IContainer _components;

    private GroupBox _footer;

    private SystemIconBox _iconBox;

    private Button _okButton;

    private CommandLink _personalCertificateLink;

    private CommandLink _phoneCertificateLink;

    private LinkLabel _viewFilesLabel;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="AssemblyCertificateErrorDialog"/> class.
    /// </summary>
    public AssemblyCertificateErrorDialog()
    {
      this.InitializeComponent();
    }

    #endregion

    #region Instance Methods

    /// <inheritdoc/>
    protected override void OnFormClosing(FormClosingEventArgs e)
    {
      base.OnFormClosing(e);

      // Retry is the only result that lets the application carry on, so cancelling, Escape or the
      // help link all lead to Application.Exit once the form closes.
      if (this.DialogResult != DialogResult.Retry)
      {
        Application.Exit();
      }
    }

    /// <inheritdoc/>
    protected override void OnShown(EventArgs e)
    {
      base.OnShown(e);

      SystemSounds.Hand.Play();
      SplashScreen.Close();
    }

    private void ViewFilesLabel_Click(object sender, EventArgs e)
    {
      Dialog.Run<AssemblyCertificateFilesDialog>();
    }

    private void cmdPhoneCertificate_Click(object sender, EventArgs e)
    {
      // Wired to the Cancel footer button, which is also the CancelButton, so Escape lands here
      // too; Abort makes OnFormClosing end the application.
      this.DialogResult = DialogResult.Abort;
      this.Close();
    }

    private void cmdPersonalCertificate_Click(object sender, EventArgs e)
    {
      this.DialogResult = DialogResult.Retry;
      this.Close();
    }

    private void cmdWebsite_Click(object sender, EventArgs e)
    {
      // Wired to the help link, which is also the AcceptButton, so Enter lands here; because the
      // result is Abort, the application exits whenever the form closes afterwards.
      this.DialogResult = DialogResult.Abort;

      ProcessHelpers.OpenUrl(CyotekUri.GetProductUri());
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">
    ///   <c>true</c> if managed resources should be disposed; otherwise, <c>false</c>.</param>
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
      ComponentResourceManager resources = new ComponentResourceManager(typeof(AssemblyCertificateErrorDialog));

      this._iconBox = new SystemIconBox();
      this._footer = new GroupBox();
      this._viewFilesLabel = new LinkLabel();
      this._okButton = new Button();
      this._phoneCertificateLink = new CommandLink();
      this._personalCertificateLink = new CommandLink();
      HeaderLabel headerLabel = new HeaderLabel();
      WrapLabel wrapLabel = new WrapLabel();
      SimpleLabel warningLabel = new SimpleLabel();
      this._footer.SuspendLayout();
      this.SuspendLayout();

      this._iconBox.Icon = SystemIcon.Error;
      this._iconBox.Location = new System.Drawing.Point(12, 12);
      this._iconBox.Name = "_xm";
      this._iconBox.Size = new System.Drawing.Size(32, 32);
      this._iconBox.TabIndex = 6;

      this.AcceptButton = this._phoneCertificateLink;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.BackColor = System.Drawing.SystemColors.Window;

      this._footer.BackColor = System.Drawing.SystemColors.Control;
      this._footer.Controls.Add(this._viewFilesLabel);
      this._footer.Controls.Add(this._okButton);
      this._footer.Dock = DockStyle.Bottom;
      this._footer.Location = new System.Drawing.Point(0, 282);
      this._footer.Margin = new Padding(3, 12, 3, 3);
      this._footer.Name = "_hr";
      this._footer.Size = new System.Drawing.Size(492, 48);
      this._footer.TabIndex = 5;
      this._footer.TabStop = false;

      this._viewFilesLabel.ImageRightPad = 3;
      this._viewFilesLabel.Location = new System.Drawing.Point(12, 19);
      this._viewFilesLabel.Name = "_viewFilesLabel";
      this._viewFilesLabel.Size = new System.Drawing.Size(119, 14);
      this._viewFilesLabel.TabIndex = 0;
      this._viewFilesLabel.Text = "View Assembly Files...";
      this._viewFilesLabel.Click += this.ViewFilesLabel_Click;

      this._okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      this._okButton.DialogResult = DialogResult.Cancel;
      this._okButton.Location = new System.Drawing.Point(405, 13);
      this._okButton.Name = "_okButton";
      this._okButton.Size = new System.Drawing.Size(75, 23);
      this._okButton.TabIndex = 1;
      this._okButton.Text = "Cancel";
      this._okButton.UseVisualStyleBackColor = true;
      this._okButton.Click += this.cmdPhoneCertificate_Click;


      this._phoneCertificateLink.Location = new System.Drawing.Point(63, 144);
      this._phoneCertificateLink.Name = "cmdPhoneCertificate";
      this._phoneCertificateLink.Note = "Refer to this if you encounter problems";
      this._phoneCertificateLink.Size = new System.Drawing.Size(417, 58);
      this._phoneCertificateLink.TabIndex = 3;
      this._phoneCertificateLink.Text = "Get help on Cyotek's Support phone number";
      this._phoneCertificateLink.Click += this.cmdWebsite_Click;

      this._personalCertificateLink.Location = new System.Drawing.Point(63, 208);
      this._personalCertificateLink.Name = "cmdPersonalCertificate";
      this._personalCertificateLink.Note = "Only use if you are a registered personal developer and know what this means";
      this._personalCertificateLink.Size = new System.Drawing.Size(417, 58);
      this._personalCertificateLink.TabIndex = 4;
      this._personalCertificateLink.Text = "Continue with the current version";
      this._personalCertificateLink.Click += this.cmdPersonalCertificate_Click;

      headerLabel.Location = new System.Drawing.Point(59, 12);
      headerLabel.Name = "_hl";
      headerLabel.Size = new System.Drawing.Size(246, 21);
      headerLabel.TabIndex = 0;
      headerLabel.Text = "Application Warning";

      wrapLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      wrapLabel.Location = new System.Drawing.Point(60, 42);
      wrapLabel.Margin = new Padding(3, 9, 3, 0);
      wrapLabel.Name = "_l1";
      wrapLabel.Size = new System.Drawing.Size(420, 39);
      wrapLabel.TabIndex = 1;
      wrapLabel.Text = resources.GetString("can-never-remember-the-name-of-these-things");

      warningLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      warningLabel.BackColor = System.Drawing.SystemColors.Info;
      warningLabel.BorderStyle = BorderStyle.FixedSingle;
      warningLabel.ForeColor = System.Drawing.SystemColors.InfoText;
      warningLabel.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
      warningLabel.Location = new System.Drawing.Point(63, 93);
      warningLabel.Margin = new Padding(3, 12, 3, 0);
      warningLabel.Name = "_warning";
      warningLabel.Padding = new Padding(3);
      warningLabel.Size = new System.Drawing.Size(417, 36);
      warningLabel.TabIndex = 2;
      warningLabel.Text = "Warning: If this warning appeared because Cyotek suggested a pre-release version in troubleshooting other issues, it may be safe to continue. Note that this warning can also appear in legitimate cases.";
      warningLabel.TextAlign = System.Drawing.ContentAlignment.TopLeft;
      warningLabel.WordWrap = true;

      this.CancelButton = this._okButton;
      this.ClientSize = new System.Drawing.Size(492, 330);
      this.Controls.Add(this._iconBox);
      this.Controls.Add(this._footer);
      this.Controls.Add(this._personalCertificateLink);
      this.Controls.Add(this._phoneCertificateLink);
      this.Controls.Add(wrapLabel);
      this.Controls.Add(warningLabel);
      this.Controls.Add(headerLabel);
      this.ForeColor = System.Drawing.SystemColors.WindowText;
      this.Name = "AssemblyCertificateErrorDialog";
      this.StartPosition = FormStartPosition.CenterScreen;
      this.Text = "Application Warning";
      this._footer.ResumeLayout(false);
      this._footer.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion
  }
}
