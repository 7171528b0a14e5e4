/*
 * Shows the e-mail settings held in EmailConfiguration as an option panel and can send a test
 * message. ReadSettings copies each stored value into its control. WriteSettings copies the
 * controls back, with a bad port falling back to 25. Editing a wired control calls MarkChanged
 * through OnNotifyChanged. The test handler builds an SmtpClient from the values typed on screen,
 * not the saved ones.
 */
using System;
using System.Globalization;
using System.Net;
using System.Net.Mail;
using Cyotek.Windows.Forms;

namespace Cyotek.CopyTools.Addins.Email
{
  public class EmailConfigurationOptionPanel : OptionPanel
  {
    #region  Constructors

    public EmailConfigurationOptionPanel()
    {
      this.InitializeComponent();
    }

    #endregion

    #region  Methods

    public override void ReadSettings()
    {
      this._sendEmailsCheckBox.Checked = EmailConfiguration.SendEmails;
      this._smtpServerTextBox.Text = EmailConfiguration.SmtpServer;
      // The invariant culture keeps the port text as plain digits whatever the user's locale is.
      this._portTextBox.Text = EmailConfiguration.Port.ToString(CultureInfo.InvariantCulture);
      this._userNameTextBox.Text = EmailConfiguration.UserName;
      this._passwordTextBox.Text = EmailConfiguration.Password;
      this._emailAddressTextBox.Text = EmailConfiguration.EmailAddress;
      this._senderEmailAddressTextBox.Text = EmailConfiguration.SenderEmailAddress;
      this._onlySendOnErrorCheckBox.Checked = EmailConfiguration.OnlySendOnError;
      this._notificationSubjectTextBox.Text = EmailConfiguration.NotificationEmailSubject;
      this._notificationBodyTextBox.Text = EmailConfiguration.NotificationEmailBody;

      base.ReadSettings();
    }

    public override void WriteSettings()
    {
      int port;

      // Empty text, non-numeric text or a value outside the int range becomes 25. For example,
      // "abc" gives 25 and "587" gives 587. Values such as "0" or "-1" still parse and are stored
      // as they are.
      if (!int.TryParse(this._portTextBox.Text, out port))
      {
        port = 25;
      }

      EmailConfiguration.SendEmails = this._sendEmailsCheckBox.Checked;
      EmailConfiguration.SmtpServer = this._smtpServerTextBox.Text;
      EmailConfiguration.Port = port;
      EmailConfiguration.UserName = this._userNameTextBox.Text;
      EmailConfiguration.Password = this._passwordTextBox.Text;
      EmailConfiguration.EmailAddress = this._emailAddressTextBox.Text;
      EmailConfiguration.SenderEmailAddress = this._senderEmailAddressTextBox.Text;
      EmailConfiguration.OnlySendOnError = this._onlySendOnErrorCheckBox.Checked;
      EmailConfiguration.NotificationEmailSubject = this._notificationSubjectTextBox.Text;
      EmailConfiguration.NotificationEmailBody = this._notificationBodyTextBox.Text;

      base.WriteSettings();
    }

    /// <summary>
    /// One handler serves the CheckedChanged and TextChanged events of several controls, so any
    /// edit to them flags the panel as changed.
    /// </summary>
    private void OnNotifyChanged(object sender, EventArgs e)
    {
      this.MarkChanged();
    }

    /// <summary>
    /// The test reads the text boxes directly, so the settings can be tried before WriteSettings
    /// stores them. Any exception from building the client or sending is shown to the user through
    /// MessageWindow.Show(ex) rather than rethrown.
    /// </summary>
    private void OnTestEmailConfiguration(object sender, EventArgs e)
    {
      try
      {
        int port;

        if (!int.TryParse(this._portTextBox.Text, out port))
        {
          port = 25;
        }

        SmtpClient client;

        client = new SmtpClient
                 {
                   Port = port,
                   Host = this._smtpServerTextBox.Text,
                 };

        // Credentials are set only when both user name and password are non-empty. If either is
        // blank, the client keeps its default credential setting.
        if (!string.IsNullOrEmpty(this._userNameTextBox.Text) && !string.IsNullOrEmpty(this._passwordTextBox.Text))
        {
          client.Credentials = new NetworkCredential(this._userNameTextBox.Text, this._passwordTextBox.Text);
        }

        // The recipient address is used as both sender and recipient, so the sender address field
        // plays no part in the test. The subject is fixed.
        client.Send(this._emailAddressTextBox.Text, this._emailAddressTextBox.Text, "Test Message", "This is a test message sent by " + System.Windows.Forms.Application.ProductName + ".");

        MessageWindow.Show("Test message sent successfully.", "Send Test Email", System.Windows.Forms.Application.ProductName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
      }
      catch (Exception ex)
      {
        MessageWindow.Show(ex);
      }
    }

    /// <summary>
    /// The designer container is released only on an explicit dispose. The base class then disposes
    /// the control itself.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }

      base.Dispose(disposing);
    }

    #endregion

    #region  Private Members

    private System.ComponentModel.IContainer components;

    private System.Windows.Forms.TableLayoutPanel _credentialsEmailTableLayoutPanel;

    private System.Windows.Forms.TextBox _passwordTextBox;

    private System.Windows.Forms.TextBox _userNameTextBox;

    private System.Windows.Forms.TextBox _portTextBox;

    private System.Windows.Forms.TextBox _smtpServerTextBox;

    private System.Windows.Forms.Label _smtpServerLabel;

    private System.Windows.Forms.Label _portLabel;

    private System.Windows.Forms.Label _userNameLabel;

    private System.Windows.Forms.Label _passwordLabel;

    private System.Windows.Forms.CheckBox _onlySendOnErrorCheckBox;

    private System.Windows.Forms.Label _emailAddressLabel;

    private System.Windows.Forms.TextBox _emailAddressTextBox;

    private LinkLabel _sendTestEmailLinkLabel;

    private System.Windows.Forms.CheckBox _sendEmailsCheckBox;

    private GroupBox _configurationGroupBox;

    private GroupBox _notificationGroupBox;

    private System.Windows.Forms.Label _notificationSubjectLabel;

    private System.Windows.Forms.TextBox _notificationBodyTextBox;

    private System.Windows.Forms.Label _notificationBodyLabel;

    private System.Windows.Forms.TextBox _notificationSubjectTextBox;

    private System.Windows.Forms.Label _senderEmailAddressLabel;

    private System.Windows.Forms.TextBox _senderEmailAddressTextBox;

    /// <summary>
    /// The credentials table has four columns sized 30/20/25/25 percent, with labels in row 0 and
    /// text boxes in row 1. The test link's Click event runs OnTestEmailConfiguration.
    /// </summary>
    private void InitializeComponent()
    {
      this._sendEmailsCheckBox = new System.Windows.Forms.CheckBox();
      this._sendTestEmailLinkLabel = new Cyotek.Windows.Forms.LinkLabel();
      this._credentialsEmailTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
      this._passwordTextBox = new System.Windows.Forms.TextBox();
      this._userNameTextBox = new System.Windows.Forms.TextBox();
      this._portTextBox = new System.Windows.Forms.TextBox();
      this._smtpServerTextBox = new System.Windows.Forms.TextBox();
      this._smtpServerLabel = new System.Windows.Forms.Label();
      this._portLabel = new System.Windows.Forms.Label();
      this._userNameLabel = new System.Windows.Forms.Label();
      this._passwordLabel = new System.Windows.Forms.Label();
      this._onlySendOnErrorCheckBox = new System.Windows.Forms.CheckBox();
      this._emailAddressLabel = new System.Windows.Forms.Label();
      this._emailAddressTextBox = new System.Windows.Forms.TextBox();
      this._configurationGroupBox = new Cyotek.Windows.Forms.GroupBox();
      this._notificationGroupBox = new Cyotek.Windows.Forms.GroupBox();
      this._senderEmailAddressLabel = new System.Windows.Forms.Label();
      this._senderEmailAddressTextBox = new System.Windows.Forms.TextBox();
      this._notificationBodyLabel = new System.Windows.Forms.Label();
      this._notificationBodyTextBox = new System.Windows.Forms.TextBox();
      this._notificationSubjectLabel = new System.Windows.Forms.Label();
      this._notificationSubjectTextBox = new System.Windows.Forms.TextBox();
      this._credentialsEmailTableLayoutPanel.SuspendLayout();
      this._configurationGroupBox.SuspendLayout();
      this._notificationGroupBox.SuspendLayout();
      this.SuspendLayout();
      // 
      // _sendEmailsCheckBox
      // 
      this._sendEmailsCheckBox.AutoSize = true;
      this._sendEmailsCheckBox.Location = new System.Drawing.Point(0, 0);
      this._sendEmailsCheckBox.Name = "_sendEmailsCheckBox";
      this._sendEmailsCheckBox.Size = new System.Drawing.Size(230, 17);
      this._sendEmailsCheckBox.TabIndex = 0;
      this._sendEmailsCheckBox.Text = "Send email notification for account backup";
      this._sendEmailsCheckBox.UseVisualStyleBackColor = true;
      this._sendEmailsCheckBox.CheckedChanged += this.OnNotifyChanged;
      // 
      // _sendTestEmailLinkLabel
      // 
      this._sendTestEmailLinkLabel.HoverColor = System.Drawing.Color.Empty;
      this._sendTestEmailLinkLabel.Location = new System.Drawing.Point(11, 105);
      this._sendTestEmailLinkLabel.Name = "_sendTestEmailLinkLabel";
      this._sendTestEmailLinkLabel.RegularColor = System.Drawing.Color.Empty;
      this._sendTestEmailLinkLabel.Size = new System.Drawing.Size(80, 14);
      this._sendTestEmailLinkLabel.TabIndex = 3;
      this._sendTestEmailLinkLabel.Text = "Send test email";
      this._sendTestEmailLinkLabel.Click += this.OnTestEmailConfiguration;
      // 
      // _credentialsEmailTableLayoutPanel
      // 
      this._credentialsEmailTableLayoutPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
      this._credentialsEmailTableLayoutPanel.ColumnCount = 4;
      this._credentialsEmailTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30F));
      this._credentialsEmailTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
      this._credentialsEmailTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
      this._credentialsEmailTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
      this._credentialsEmailTableLayoutPanel.Controls.Add(this._passwordTextBox, 3, 1);
      this._credentialsEmailTableLayoutPanel.Controls.Add(this._userNameTextBox, 2, 1);
      this._credentialsEmailTableLayoutPanel.Controls.Add(this._portTextBox, 1, 1);
      this._credentialsEmailTableLayoutPanel.Controls.Add(this._smtpServerTextBox, 0, 1);
      this._credentialsEmailTableLayoutPanel.Controls.Add(this._smtpServerLabel, 0, 0);
      this._credentialsEmailTableLayoutPanel.Controls.Add(this._portLabel, 1, 0);
      this._credentialsEmailTableLayoutPanel.Controls.Add(this._userNameLabel, 2, 0);
      this._credentialsEmailTableLayoutPanel.Controls.Add(this._passwordLabel, 3, 0);
      this._credentialsEmailTableLayoutPanel.Location = new System.Drawing.Point(14, 58);
      this._credentialsEmailTableLayoutPanel.Name = "_credentialsEmailTableLayoutPanel";
      this._credentialsEmailTableLayoutPanel.RowCount = 2;
      this._credentialsEmailTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this._credentialsEmailTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this._credentialsEmailTableLayoutPanel.Size = new System.Drawing.Size(472, 41);
      this._credentialsEmailTableLayoutPanel.TabIndex = 2;
      // 
      // _passwordTextBox
      // 
      this._passwordTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
      this._passwordTextBox.Location = new System.Drawing.Point(356, 16);
      this._passwordTextBox.Name = "_passwordTextBox";
      this._passwordTextBox.PasswordChar = '*';
      this._passwordTextBox.Size = new System.Drawing.Size(113, 20);
      this._passwordTextBox.TabIndex = 7;
      this._passwordTextBox.UseSystemPasswordChar = true;
      this._passwordTextBox.TextChanged += this.OnNotifyChanged;
      // 
      // _userNameTextBox
      // 
      this._userNameTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
      this._userNameTextBox.Location = new System.Drawing.Point(238, 16);
      this._userNameTextBox.Name = "_userNameTextBox";
      this._userNameTextBox.Size = new System.Drawing.Size(112, 20);
      this._userNameTextBox.TabIndex = 5;
      this._userNameTextBox.TextChanged += this.OnNotifyChanged;
      // 
      // _portTextBox
      // 
      this._portTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
      this._portTextBox.Location = new System.Drawing.Point(144, 16);
      this._portTextBox.Name = "_portTextBox";
      this._portTextBox.Size = new System.Drawing.Size(88, 20);
      this._portTextBox.TabIndex = 3;
      this._portTextBox.TextChanged += this.OnNotifyChanged;
      // 
      // _smtpServerTextBox
      // 
      this._smtpServerTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
      this._smtpServerTextBox.Location = new System.Drawing.Point(3, 16);
      this._smtpServerTextBox.Name = "_smtpServerTextBox";
      this._smtpServerTextBox.Size = new System.Drawing.Size(135, 20);
      this._smtpServerTextBox.TabIndex = 1;
      this._smtpServerTextBox.TextChanged += this.OnNotifyChanged;
      // 
      // _smtpServerLabel
      // 
      this._smtpServerLabel.AutoSize = true;
      this._smtpServerLabel.Location = new System.Drawing.Point(3, 0);
      this._smtpServerLabel.Name = "_smtpServerLabel";
      this._smtpServerLabel.Size = new System.Drawing.Size(74, 13);
      this._smtpServerLabel.TabIndex = 0;
      this._smtpServerLabel.Text = "SMTP Server:";
      // 
      // _portLabel
      // 
      this._portLabel.AutoSize = true;
      this._portLabel.Location = new System.Drawing.Point(144, 0);
      this._portLabel.Name = "_portLabel";
      this._portLabel.Size = new System.Drawing.Size(29, 13);
      this._portLabel.TabIndex = 2;
      this._portLabel.Text = "Port:";
      // 
      // _userNameLabel
      // 
      this._userNameLabel.AutoSize = true;
      this._userNameLabel.Location = new System.Drawing.Point(238, 0);
      this._userNameLabel.Name = "_userNameLabel";
      this._userNameLabel.Size = new System.Drawing.Size(58, 13);
      this._userNameLabel.TabIndex = 4;
      this._userNameLabel.Text = "User name:";
      // 
      // _passwordLabel
      // 
      this._passwordLabel.AutoSize = true;
      this._passwordLabel.Location = new System.Drawing.Point(356, 0);
      this._passwordLabel.Name = "_passwordLabel";
      this._passwordLabel.Size = new System.Drawing.Size(56, 13);
      this._passwordLabel.TabIndex = 6;
      this._passwordLabel.Text = "Password:";
      // 
      // _onlySendOnErrorCheckBox
      // 
      this._onlySendOnErrorCheckBox.AutoSize = true;
      this._onlySendOnErrorCheckBox.Location = new System.Drawing.Point(11, 19);
      this._onlySendOnErrorCheckBox.Name = "_onlySendOnErrorCheckBox";
      this._onlySendOnErrorCheckBox.Size = new System.Drawing.Size(167, 17);
      this._onlySendOnErrorCheckBox.TabIndex = 0;
      this._onlySendOnErrorCheckBox.Text = "Only send emails if errors occur";
      this._onlySendOnErrorCheckBox.UseVisualStyleBackColor = true;
      this._onlySendOnErrorCheckBox.CheckedChanged += this.OnNotifyChanged;
      // 
      // _emailAddressLabel
      // 
      this._emailAddressLabel.AutoSize = true;
      this._emailAddressLabel.Location = new System.Drawing.Point(11, 16);
      this._emailAddressLabel.Name = "_emailAddressLabel";
      this._emailAddressLabel.Size = new System.Drawing.Size(75, 13);
      this._emailAddressLabel.TabIndex = 0;
      this._emailAddressLabel.Text = "Email address:";
      // 
      // _emailAddressTextBox
      // 
      this._emailAddressTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
      this._emailAddressTextBox.Location = new System.Drawing.Point(14, 32);
      this._emailAddressTextBox.Name = "_emailAddressTextBox";
      this._emailAddressTextBox.Size = new System.Drawing.Size(472, 20);
      this._emailAddressTextBox.TabIndex = 1;
      this._emailAddressTextBox.TextChanged += this.OnNotifyChanged;
      // 
      // _configurationGroupBox
      // 
      this._configurationGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this._configurationGroupBox.Controls.Add(this._emailAddressLabel);
      this._configurationGroupBox.Controls.Add(this._emailAddressTextBox);
      this._configurationGroupBox.Controls.Add(this._sendTestEmailLinkLabel);
      this._configurationGroupBox.Controls.Add(this._credentialsEmailTableLayoutPanel);
      this._configurationGroupBox.Location = new System.Drawing.Point(27, 23);
      this._configurationGroupBox.Name = "_configurationGroupBox";
      this._configurationGroupBox.Size = new System.Drawing.Size(492, 128);
      this._configurationGroupBox.TabIndex = 1;
      this._configurationGroupBox.TabStop = false;
      this._configurationGroupBox.Text = "Email settings";
      // 
      // _notificationGroupBox
      // 
      this._notificationGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this._notificationGroupBox.Controls.Add(this._senderEmailAddressLabel);
      this._notificationGroupBox.Controls.Add(this._senderEmailAddressTextBox);
      this._notificationGroupBox.Controls.Add(this._notificationBodyLabel);
      this._notificationGroupBox.Controls.Add(this._notificationBodyTextBox);
      this._notificationGroupBox.Controls.Add(this._notificationSubjectLabel);
      this._notificationGroupBox.Controls.Add(this._notificationSubjectTextBox);
      this._notificationGroupBox.Controls.Add(this._onlySendOnErrorCheckBox);
      this._notificationGroupBox.Location = new System.Drawing.Point(27, 157);
      this._notificationGroupBox.Name = "_notificationGroupBox";
      this._notificationGroupBox.Size = new System.Drawing.Size(492, 207);
      this._notificationGroupBox.TabIndex = 2;
      this._notificationGroupBox.TabStop = false;
      this._notificationGroupBox.Text = "Notifications";
      // 
      // _senderEmailAddressLabel
      // 
      this._senderEmailAddressLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this._senderEmailAddressLabel.AutoSize = true;
      this._senderEmailAddressLabel.Location = new System.Drawing.Point(8, 164);
      this._senderEmailAddressLabel.Name = "_senderEmailAddressLabel";
      this._senderEmailAddressLabel.Size = new System.Drawing.Size(111, 13);
      this._senderEmailAddressLabel.TabIndex = 5;
      this._senderEmailAddressLabel.Text = "Sender email address:";
      // 
      // _senderEmailAddressTextBox
      // 
      this._senderEmailAddressTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this._senderEmailAddressTextBox.Location = new System.Drawing.Point(11, 180);
      this._senderEmailAddressTextBox.Name = "_senderEmailAddressTextBox";
      this._senderEmailAddressTextBox.Size = new System.Drawing.Size(472, 20);
      this._senderEmailAddressTextBox.TabIndex = 6;
      // 
      // _notificationBodyLabel
      // 
      this._notificationBodyLabel.AutoSize = true;
      this._notificationBodyLabel.Location = new System.Drawing.Point(8, 87);
      this._notificationBodyLabel.Name = "_notificationBodyLabel";
      this._notificationBodyLabel.Size = new System.Drawing.Size(34, 13);
      this._notificationBodyLabel.TabIndex = 3;
      this._notificationBodyLabel.Text = "Body:";
      // 
      // _notificationBodyTextBox
      // 
      this._notificationBodyTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this._notificationBodyTextBox.Location = new System.Drawing.Point(11, 103);
      this._notificationBodyTextBox.Multiline = true;
      this._notificationBodyTextBox.Name = "_notificationBodyTextBox";
      this._notificationBodyTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
      this._notificationBodyTextBox.Size = new System.Drawing.Size(472, 51);
      this._notificationBodyTextBox.TabIndex = 4;
      // 
      // _notificationSubjectLabel
      // 
      this._notificationSubjectLabel.AutoSize = true;
      this._notificationSubjectLabel.Location = new System.Drawing.Point(8, 39);
      this._notificationSubjectLabel.Name = "_notificationSubjectLabel";
      this._notificationSubjectLabel.Size = new System.Drawing.Size(46, 13);
      this._notificationSubjectLabel.TabIndex = 1;
      this._notificationSubjectLabel.Text = "Subject:";
      // 
      // _notificationSubjectTextBox
      // 
      this._notificationSubjectTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this._notificationSubjectTextBox.Location = new System.Drawing.Point(11, 55);
      this._notificationSubjectTextBox.Name = "_notificationSubjectTextBox";
      this._notificationSubjectTextBox.Size = new System.Drawing.Size(472, 20);
      this._notificationSubjectTextBox.TabIndex = 2;
      // 
      // EmailConfigurationOptionPanel
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this._notificationGroupBox);
      this.Controls.Add(this._configurationGroupBox);
      this.Controls.Add(this._sendEmailsCheckBox);
      this.Name = "EmailConfigurationOptionPanel";
      this.Size = new System.Drawing.Size(522, 367);
      this._credentialsEmailTableLayoutPanel.ResumeLayout(false);
      this._credentialsEmailTableLayoutPanel.PerformLayout();
      this._configurationGroupBox.ResumeLayout(false);
      this._configurationGroupBox.PerformLayout();
      this._notificationGroupBox.ResumeLayout(false);
      this._notificationGroupBox.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion
  }
}
