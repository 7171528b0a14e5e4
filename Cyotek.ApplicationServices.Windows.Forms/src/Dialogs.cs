// Dialogs the generation A shell opens and no part holds: the one-page options dialog of SettingsDialog and the
// customer experience improvement programme consent of ServicesApplication.
using System;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  /// <summary>
  /// Options dialog showing a single page, without a page list.
  /// </summary>
  internal class SingleOptionsDialog : OptionsDialog
  {
    #region Fields

    private readonly Panel _pageHost;

    #endregion

    #region Constructors

    public SingleOptionsDialog(System.ComponentModel.Design.ServiceContainer container)
      : base(container)
    {
      this.ShowOptionsPanel = false;

      _pageHost = new Panel
      {
        Location = new Point(12, 12),
        Size = new Size(this.ClientSize.Width - 24, this.ClientSize.Height - 59),
        Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right
      };

      this.Controls.Add(_pageHost);
    }

    #endregion

    #region Methods

    protected override Control GetPageHost(OptionPage page)
    {
      return _pageHost;
    }

    #endregion
  }

  /// <summary>
  /// Asks whether the user takes part in the customer experience improvement programme and records the answer.
  /// </summary>
  public class YouHelpUsDialog : Dialog
  {
    #region Fields

    private readonly CheckBox _participateCheckBox;

    private readonly AppSettings _settings;

    #endregion

    #region Constructors

    public YouHelpUsDialog(AppSettings settings)
    {
      Button okButton;
      Label messageLabel;

      _settings = settings;

      messageLabel = new Label
      {
        Location = new Point(12, 12),
        Size = new Size(376, 60),
        Text = "You can help us improve " + Application.ProductName + " by sending anonymous information about how you use it. No personal information is collected."
      };
      _participateCheckBox = new CheckBox
      {
        Location = new Point(12, 78),
        AutoSize = true,
        Text = "&Yes, I want to take part",
        Checked = settings.EnableCeip
      };
      okButton = new Button
      {
        Location = new Point(313, 110),
        Size = new Size(75, 23),
        Text = "OK",
        DialogResult = DialogResult.OK
      };
      okButton.Click += this.OkButtonClickHandler;

      this.Text = "Help Us Improve";
      this.ClientSize = new Size(400, 145);
      this.AcceptButton = okButton;
      this.Controls.AddRange(new Control[] { messageLabel, _participateCheckBox, okButton });
    }

    #endregion

    #region Methods

    private void OkButtonClickHandler(object sender, EventArgs e)
    {
      _settings.EnableCeip = _participateCheckBox.Checked;
      _settings.HasCeipAgreementBeenShown = true;
      Session.UpdateSettings(_settings.EnableCeip);
    }

    #endregion
  }
}
