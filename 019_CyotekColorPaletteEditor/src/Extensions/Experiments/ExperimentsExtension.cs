/*
 * Add-in that runs its base initialization and then, unless the startup mode carries the Console
 * flag, adds a BlendView to the application's views. Its author, description and title properties
 * return fixed strings.
 */
using System.ComponentModel.Design;
using Cyotek.ApplicationServices;

namespace Cyotek.ColorPaletteEditor.Extensions.Experiments
{
  public sealed class ExperimentsExtension : AddinBase
  {
    #region  Properties 

    public override string Author => "ucq9xpDT+K3NPzNcEFakWg==";

    public override string AuthorUri => "DhErmG9P6Hsi4vdw3V1wfcJg2OB+23iaOaFPDxLpwWI=";

    public override string Description => "cnJGyag+UMYfe/atCc9AVErySDYpKUL6nF6CCYmqBbhT0KXGjNH61OiPW4M57eO47uz28w6vCPxRzTO9oNrdaA==";

    public override string Title => "2nASD2U16UbI74WSqYMZRSBsSHd+GXrGQ0+MgENaEUA=";

    #endregion Properties

    #region  Methods 

    public override void Initialize(ServiceContainer serviceContainer, StartupMode startupMode)
    {
      base.Initialize(serviceContainer, startupMode);

      // The bitwise test skips registration whenever the Console bit is set, even alongside other
      // flags.
      if ((startupMode & StartupMode.Console) == 0)
      {
        this.Application.Views.Add(new BlendView());
      }
    }

    #endregion Methods
  }
}
