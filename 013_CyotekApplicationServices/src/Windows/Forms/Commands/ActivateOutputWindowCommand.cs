using System.Windows.Forms;
using Cyotek.ApplicationServices.Commands;

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  /// <summary>
  /// Activates the Output window
  /// </summary>
  [AutoRegister]
  public class ActivateOutputWindowCommand : ActivateWindowCommand
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ActivateOutputWindowCommand"/> class.
    /// </summary>
    /// <param name="application">The application.</param>
    public ActivateOutputWindowCommand(IApplication application)
      : base(application, Constants.ActiveWindow_Output, Constants.ToolOutputTypeId)
    {
      // Accelerator key for the menu text; the image is resolved by name rather than created here.
      this.Accelerator = 'o';
      this.SmallImageName = "reportwindow";
    }
  }
}
