/*
 * A dialog that asks the user to donate. On load it can translate its captions, and it fills the
 * product title into the header. Clicking _noThanksButton opens the donation address and closes
 * with DialogResult Yes. _laterButton only closes the dialog. When the user closes it without a
 * Yes result, OnFormClosed shows a message box.
 */
using System;
using System.Windows.Forms;
using Cyotek.ApplicationServices.Windows.Forms.Properties;
using Cyotek.Web;
using Cyotek.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  public partial class DonationRequestDialog : Dialog
  {
    #region Constructors

    public DonationRequestDialog()
    {
      this.InitializeComponent();
    }

    #endregion

    #region Form Overrides

    protected override void OnFormClosed(FormClosedEventArgs e)
    {
      base.OnFormClosed(e);

      // NoThanks_Click sets Yes before closing, so that path skips the message.
      if (e.CloseReason == CloseReason.UserClosing && this.DialogResult != DialogResult.Yes)
      {
        MessageWindow.Show(TranslationProvider.Translate(StringResourceLoader.LookupString(15140)), TranslationProvider.TranslateFormat(StringResourceLoader.LookupString(15257), AssemblyHelpers.GetProductTitle()), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
      }
    }

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);

      // Translation is skipped in the designer.
      if (!this.IsDesignTime())
      {
        // If there are no language folders, don't continue as we're not localizable
        if (TranslationProvider.LanguageFoldersPresent)
        {
          TranslationServices.T(this, "Make a donation");
          TranslationServices.T(_header, "Help keep {0} updated");
          TranslationServices.T(_message, "Hi there!\r\n\r\nDo you find {0} useful and regularly use it? Can you spare a few dollars to help encourage future updates?\r\n\r\nAll funds will go towards the maintainence of this and other tools which I offer as freeware.");
          TranslationServices.T(_noThanksButton, "No thanks, I'm broke!\r\nI'll have another look at it later");
          TranslationServices.T(_laterButton, "Later");
        }
      }

      // This runs after any translation, so the {0} in either the designer text or the translated
      // header text gets the product title.
      _header.Text = string.Format(_header.Text, AssemblyHelpers.GetProductTitle());

      _noThanksButton.Image = Resources.ImageResource1;
    }

    #endregion

    #region Event Handlers

    private void Later_Click(object sender, EventArgs e)
    {
      // The designer gives this button DialogResult Cancel, so the Yes check in OnFormClosed does
      // not suppress the message.
      this.Close();
    }

    private void NoThanks_Click(object sender, EventArgs e)
    {
      ProcessHelpers.OpenUrl(CyotekUri.GetDonateUri());
      // Set before Close so that OnFormClosed sees Yes.
      this.DialogResult = DialogResult.Yes;
      this.Close();
    }

    #endregion
  }
}
