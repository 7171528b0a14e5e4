using System.Windows.Forms;
using System.ComponentModel;

namespace Cyotek.ApplicationServices.Commands
{
  [Localizable(false)]
  public abstract class HelpAboutCommandBase : CommandBase
  {

    /// <summary>
    /// Initializes a new instance of the <see cref="HelpAboutCommandBase"/> class.
    /// </summary>
    protected HelpAboutCommandBase()
      : base(Constants.CommandHelpAbout)
    {
      // The translated text is used as a format string and receives the product name as {0}.
      // Malformed braces in a translation will throw here.
      this.Text = string.Format(TranslationProvider.TranslateWithFallback(this.Name, 'a', Constants.CommandHelpAboutText), AssemblyHelpers.GetProductName());
    }
  }
}
