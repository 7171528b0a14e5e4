using System.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  internal class CeipAgreementDialog : ApplicationDialog
  {
    private Button cancelButton;
    private System.ComponentModel.IContainer components;
    private RadioButton telemetryOffRadioButton;
    private Button okButton;
    private Label welcomeLabel;
    private RadioButton telemetryOnRadioButton;
    private Cyotek.Windows.Forms.HeaderLabel headerLabel;
    private Cyotek.Windows.Forms.GroupBox bandGroupBox;

    public CeipAgreementDialog(IApplication application)
      : base(application)
    {
      this.InitializeComponent();
      if (!Cyotek.ApplicationServices.Windows.Forms.Settings.HasCeipAgreementBeenShown)
      {
        this.telemetryOnRadioButton.Checked = true;
      }
      else
      {
        this.telemetryOnRadioButton.Checked = Cyotek.ApplicationServices.Windows.Forms.Settings.EnableCeip;
        this.telemetryOffRadioButton.Checked = !this.telemetryOnRadioButton.Checked;
      }
    }

    protected override void OnLoad(System.EventArgs e)
    {
      base.OnLoad(e);
      if (!Cyotek.Windows.Forms.Extensions.IsDesignTime(this) && Cyotek.TranslationProvider.LanguageFoldersPresent)
      {
        Cyotek.TranslationServices.T(this, "Welcome to Adds");
        Cyotek.TranslationServices.T(this.headerLabel, "Select your language:");
        Cyotek.TranslationServices.T(this.welcomeLabel, "Before you begin you can set a few things up to make your experience better.");
        Cyotek.TranslationServices.T(this.telemetryOnRadioButton, string.Concat(("I would like to participate. " + "Information collected, will be via the Microsoft Defender for cloud service and will be shared with Cyotek.")), 'y');
        Cyotek.TranslationServices.T(this.telemetryOffRadioButton, string.Concat(("If you would like to participate in the Microsoft Customer Experience Improvement Program. " + "Learn more from the Cyotek Privacy and data consent page<cyotek.com/privacy/telemetry>.")), 'n');
        Cyotek.TranslationServices.T(this.okButton, "&Samples");
        Cyotek.TranslationServices.T(this.cancelButton, "&OK");
      }
    }

    protected override void OnShown(System.EventArgs e)
    {
      Cyotek.Windows.Forms.SplashScreen.Close();
      base.OnShown(e);
    }

    private void CancelButtonClickHandler(object sender, System.EventArgs e)
    {
      this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.Close();
    }

    private void OkButtonClickHandler(object sender, System.EventArgs e)
    {
      Cyotek.ApplicationServices.Windows.Forms.Settings.HasCeipAgreementBeenShown = true;
      Cyotek.ApplicationServices.Windows.Forms.Settings.EnableCeip = this.telemetryOnRadioButton.Checked;
      Cyotek.Session.ApplyCeipSettingsToJournal(this.Application);
      this.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.Close();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
        this.components.Dispose();
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(CeipAgreementDialog));
      this.okButton = new Button();
      this.cancelButton = new Button();
      this.telemetryOffRadioButton = new RadioButton();
      this.telemetryOnRadioButton = new RadioButton();
      this.welcomeLabel = new Label();
      this.headerLabel = new Cyotek.Windows.Forms.HeaderLabel();
      this.bandGroupBox = new Cyotek.Windows.Forms.GroupBox();
      this.bandGroupBox.SuspendLayout();
      this.SuspendLayout();
      this.okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      this.okButton.Location = new System.Drawing.Point(498, 64);
      this.okButton.Name = "_samples";
      this.okButton.Size = new System.Drawing.Size(75, 23);
      this.okButton.TabIndex = 2;
      this.okButton.Text = "Samples";
      this.okButton.UseVisualStyleBackColor = true;
      this.okButton.Click += new System.EventHandler(this.OkButtonClickHandler);
      this.cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.cancelButton.Location = new System.Drawing.Point(579, 64);
      this.cancelButton.Name = "_ok";
      this.cancelButton.Size = new System.Drawing.Size(75, 23);
      this.cancelButton.TabIndex = 3;
      this.cancelButton.Text = "Ok";
      this.cancelButton.UseVisualStyleBackColor = true;
      this.cancelButton.Click += new System.EventHandler(this.CancelButtonClickHandler);
      this.telemetryOffRadioButton.AutoSize = true;
      this.telemetryOffRadioButton.Location = new System.Drawing.Point(12, 38);
      this.telemetryOffRadioButton.Name = "_telemetryOff";
      this.telemetryOffRadioButton.Size = new System.Drawing.Size(183, 17);
      this.telemetryOffRadioButton.TabIndex = 1;
      this.telemetryOffRadioButton.TabStop = true;
      this.telemetryOffRadioButton.Text = "No";
      this.telemetryOffRadioButton.UseVisualStyleBackColor = true;
      this.telemetryOnRadioButton.AutoSize = true;
      this.telemetryOnRadioButton.Location = new System.Drawing.Point(12, 15);
      this.telemetryOnRadioButton.Margin = new Padding(3, 12, 3, 3);
      this.telemetryOnRadioButton.Name = "_telemetryOn";
      this.telemetryOnRadioButton.Size = new System.Drawing.Size(327, 17);
      this.telemetryOnRadioButton.TabIndex = 0;
      this.telemetryOnRadioButton.TabStop = true;
      this.telemetryOnRadioButton.Text = "Yes";
      this.telemetryOnRadioButton.UseVisualStyleBackColor = true;
      this.welcomeLabel.Location = new System.Drawing.Point(12, 39);
      this.welcomeLabel.Margin = new Padding(3, 9, 3, 0);
      this.welcomeLabel.Name = "_welcome";
      this.welcomeLabel.Size = new System.Drawing.Size(642, 220);
      this.welcomeLabel.TabIndex = 1;
      this.welcomeLabel.Text = componentResourceManager.GetString("_welcome.Text");
      this.welcomeLabel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this.headerLabel.Location = new System.Drawing.Point(12, 9);
      this.headerLabel.Name = "_language";
      this.headerLabel.Size = new System.Drawing.Size(263, 21);
      this.headerLabel.TabIndex = 0;
      this.headerLabel.Text = "Select your language:";
      this.bandGroupBox.BackColor = System.Drawing.SystemColors.Control;
      this.bandGroupBox.Controls.Add(this.telemetryOnRadioButton);
      this.bandGroupBox.Controls.Add(this.telemetryOffRadioButton);
      this.bandGroupBox.Controls.Add(this.cancelButton);
      this.bandGroupBox.Controls.Add(this.okButton);
      this.bandGroupBox.Dock = DockStyle.Bottom;
      this.bandGroupBox.ForeColor = System.Drawing.SystemColors.ControlText;
      this.bandGroupBox.Location = new System.Drawing.Point(0, 262);
      this.bandGroupBox.Name = "_blueBand";
      this.bandGroupBox.Size = new System.Drawing.Size(666, 99);
      this.bandGroupBox.TabIndex = 2;
      this.bandGroupBox.TabStop = false;
      this.AcceptButton = this.okButton;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.BackColor = System.Drawing.SystemColors.Window;
      this.CancelButton = this.cancelButton;
      this.ClientSize = new System.Drawing.Size(666, 361);
      this.Controls.Add(this.bandGroupBox);
      this.Controls.Add(this.headerLabel);
      this.Controls.Add(this.welcomeLabel);
      this.ForeColor = System.Drawing.SystemColors.WindowText;
      this.Name = "_ceipAgreementDialog";
      this.ShowInTaskbar = true;
      this.StartPosition = FormStartPosition.CenterScreen;
      this.Text = "Welcome to Adds";
      this.bandGroupBox.ResumeLayout(false);
      this.bandGroupBox.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
