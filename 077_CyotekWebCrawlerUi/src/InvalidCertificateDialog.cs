/*
 * Shows a prompt explaining why a server's TLS certificate was rejected, and lets the user cancel,
 * ignore the problem or inspect the certificate. The constructor builds the message from the host,
 * certificate and policy errors through GetInfoText. OnLoad then moves the details label under the
 * wrapped message and shrinks the window to fit. The user's choice comes back through
 * DialogResult: Cancel from the OK button, or Ignore from the ignore button.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Net.Security;
using System.Text;
using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms.Design;
using Cyotek.Drawing;
using Cyotek.Windows.Forms;

namespace Cyotek.Web.Crawler.Ui
{
  public class InvalidCertificateDialog : Dialog
  {
    #region Fields

    /// <summary>
    /// Kept so the View Certificate button shows the certificate given to the constructor; it stays
    /// null when the parameterless constructor is used.
    /// </summary>
    private readonly X509Certificate _certificate;

    #endregion

    #region Constructors

    public InvalidCertificateDialog()
    {
      this.InitializeComponent();
    }

    /// <summary>
    /// Chaining to this() runs InitializeComponent first, so _messageLabel exists before its text
    /// is set.
    /// </summary>
    public InvalidCertificateDialog(Uri uri, X509Certificate certificate, SslPolicyErrors sslPolicyErrors)
      : this()
    {
      _certificate = certificate;
      _messageLabel.Text = this.GetInfoText(uri, certificate, sslPolicyErrors);
    }

    #endregion

    #region Methods

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);

      int newHeight;

      // Runs after base.OnLoad, so the bottom of the message label reflects the wrapped text; the
      // details label sits one top margin below it.
      _detailsLabel.Location = new Point(_detailsLabel.Location.X, _messageLabel.Bottom + _detailsLabel.Margin.Top);

      //remove extra height off statuslabel due to lots of text
      newHeight = _detailsLabel.Bottom + _ignoreCertificateButton.Height + imageBox1.Left * 3;

      // The icon's left inset is 12 in the designer, so the padding is 36 pixels beyond the
      // details label and one button height.
      this.SetClientHeight(newHeight);
    }

    private void CancelButton_Click(object sender, EventArgs e)
    {
      // The designer also gives the OK button DialogResult.Cancel, so closing by button or Escape
      // reports Cancel.
      this.DialogResult = DialogResult.Cancel;
      this.Close();
    }

    private string GetInfoText(Uri uri, X509Certificate certificate, SslPolicyErrors sslPolicyErrors)
    {
      StringBuilder builder;

      builder = new StringBuilder(512);

      builder.Append(uri.Host);
      builder.AppendLine("The following problems were detected with the digital certificate this server is using:");
      builder.AppendLine();

      switch (sslPolicyErrors)
      {
        case SslPolicyErrors.RemoteCertificateNotAvailable:
          builder.AppendLine("The server did not present a digital certificate.");
          break;
        case SslPolicyErrors.RemoteCertificateNameMismatch:
          builder.AppendLine("This server presented a digital certificate that was issued to a different site.");

          {
            X509Certificate2 cert;

            // The certificate is wrapped in X509Certificate2 to read its DNS name, and the wrapper
            // is disposed straight away.
            cert = new X509Certificate2(certificate);
            using (cert)
            {
              // Passing false reads the subject's name, not the issuer's.
              builder.AppendLine(cert.GetNameInfo(X509NameType.DnsName, false));
            }
          }
          break;
        case SslPolicyErrors.RemoteCertificateNotAvailable | SslPolicyErrors.RemoteCertificateNameMismatch:
          break;
        case SslPolicyErrors.RemoteCertificateChainErrors:
          {
            X509Certificate2 cert;

            cert = new X509Certificate2(certificate);
            using (cert)
            {
              DateTime expiryDate;

              expiryDate = cert.NotAfter;
              // Chain errors are reported as expiry when NotAfter has passed, and otherwise as a
              // general failure to verify.
              if (expiryDate <= DateTime.UtcNow)
              {
                builder.Append("The digital certificate associated with this server expired at ");
                builder.Append(DateTime.SpecifyKind(expiryDate, DateTimeKind.Local)
                                      .ToString("dddd, MMMM dd, yyyy HH:mm"));
                builder.Append("(The current date and time is ");
                builder.Append(DateTime.Now.ToString("dddd, MMMM dd, yyyy HH:mm"));
                builder.AppendLine(")");
              }
              else
              {
                builder.AppendLine("The digital certificate associated with this server could not be verified.");
              }
            }
          }
          break;
      }

      return builder.ToString();
    }

    private void IgnoreCertificateButton_Click(object sender, EventArgs e)
    {
      // Ignore tells the caller the user chose to go on despite the certificate problem.
      this.DialogResult = DialogResult.Ignore;
      this.Close();
    }

    private void ViewCertificateButton_Click(object sender, EventArgs e)
    {
      X509Certificate2 cert;

      // X509Certificate2UI needs an X509Certificate2. The wrapper is disposed once the modal
      // viewer, owned by this window, closes.
      cert = new X509Certificate2(_certificate);

      using (cert)
      {
        X509Certificate2UI.DisplayCertificate(cert, this.Handle);
      }
    }

    protected override void Dispose(bool disposing)
    {
      // Only on explicit disposal is the designer container released, before the base form cleans
      // up.
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }

      base.Dispose(disposing);
    }
    #region Windows Form Designer generated code

    private void InitializeComponent()
    {
      imageBox1 = new PictureBox();
      _messageLabel = new WrapLabel();
      _headerLabel = new HeaderLabel();
      _ignoreCertificateButton = new Button();
      _viewCertificateButton = new Button();
      _okButton = new Button();
      _detailsLabel = new SimpleLabel();
      ((ISupportInitialize)imageBox1).BeginInit();
      this.SuspendLayout();
      //
      // imageBox1
      //
      imageBox1.Image = Properties.Resources.ResourceBitmap04;
      imageBox1.Location = new Point(12, 12);
      imageBox1.Name = "imageBox1";
      imageBox1.Size = new Size(32, 32);
      imageBox1.SizeMode = PictureBoxSizeMode.AutoSize;
      imageBox1.TabIndex = 0;
      imageBox1.TabStop = false;
      //
      // messageLabel
      //
      _messageLabel.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
      _messageLabel.Location = new Point(51, 42);
      _messageLabel.Margin = new Padding(3, 12, 3, 0);
      _messageLabel.Name = "_messageLabel";
      _messageLabel.Size = new Size(531, 13);
      _messageLabel.TabIndex = 2;
      //
      // headerLabel
      //
      _headerLabel.Location = new Point(50, 9);
      _headerLabel.Name = "_headerLabel";
      _headerLabel.Size = new Size(213, 21);
      _headerLabel.TabIndex = 1;
      _headerLabel.Text = Resources.Strings.SecurityDialog_DialogHeader;
      //
      // detailsLabel
      //
      _detailsLabel.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
      _detailsLabel.BackColor = SystemColors.Info;
      _detailsLabel.BorderColor = SystemColors.InfoText;
      _detailsLabel.BorderStyle = BorderStyle.FixedSingle;
      _detailsLabel.ForeColor = SystemColors.InfoText;
      _detailsLabel.Icon = StockIcon.Warning;
      _detailsLabel.Location = new Point(54, 123);
      _detailsLabel.Margin = new Padding(3, 12, 3, 3);
      _detailsLabel.Name = "_detailsLabel";
      _detailsLabel.Padding = new Padding(3);
      _detailsLabel.Size = new Size(528, 25);
      _detailsLabel.TabIndex = 3;
      _detailsLabel.Text = "Putting some text here to give it a high.";
      //
      // ignoreCertificateButton
      //
      _ignoreCertificateButton.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
      _ignoreCertificateButton.Location = new Point(426, 375);
      _ignoreCertificateButton.Name = "_ignoreCertificateButton";
      _ignoreCertificateButton.Size = new Size(75, 23);
      _ignoreCertificateButton.TabIndex = 5;
      _ignoreCertificateButton.Text = "&Ignore Certificate";
      _ignoreCertificateButton.UseVisualStyleBackColor = true;
      _ignoreCertificateButton.Click += this.IgnoreCertificateButton_Click;
      //
      // viewCertificateButton
      //
      _viewCertificateButton.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
      _viewCertificateButton.Location = new Point(321, 375);
      _viewCertificateButton.Name = "_viewCertificateButton";
      _viewCertificateButton.Size = new Size(99, 23);
      _viewCertificateButton.TabIndex = 4;
      _viewCertificateButton.Text = "&View Certificate";
      _viewCertificateButton.UseVisualStyleBackColor = true;
      _viewCertificateButton.Click += this.ViewCertificateButton_Click;
      //
      // okButton
      //
      _okButton.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
      _okButton.DialogResult = DialogResult.Cancel;
      _okButton.Location = new Point(507, 375);
      _okButton.Name = "_okButton";
      _okButton.Size = new Size(75, 23);
      _okButton.TabIndex = 0;
      _okButton.Text = "OK";
      _okButton.UseVisualStyleBackColor = true;
      _okButton.Click += this.CancelButton_Click;
      //
      // InvalidCertificateDialog
      //
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.CancelButton = _okButton;
      this.ClientSize = new Size(594, 410);
      this.Controls.Add(_detailsLabel);
      this.Controls.Add(_okButton);
      this.Controls.Add(_ignoreCertificateButton);
      this.Controls.Add(_viewCertificateButton);
      this.Controls.Add(_headerLabel);
      this.Controls.Add(_messageLabel);
      this.Controls.Add(imageBox1);
      this.Name = "InvalidCertificateDialog";
      this.Text = "Cyotek WebCopy Dialog";
      ((ISupportInitialize)imageBox1).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    private IContainer components;

    private Button _okButton;
    private Button _ignoreCertificateButton;

    private Button _viewCertificateButton;

    private HeaderLabel _headerLabel;

    private WrapLabel _messageLabel;

    private PictureBox imageBox1;
    private SimpleLabel _detailsLabel;
    #endregion

    #endregion
  }
}
