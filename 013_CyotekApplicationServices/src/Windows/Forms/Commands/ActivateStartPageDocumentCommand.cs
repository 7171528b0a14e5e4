using Cyotek.ApplicationServices.Commands;

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  /// <summary>
  /// Activates the Start Page document
  /// </summary>
  [AutoRegister]
  public class ActivateStartPageDocumentCommand : ActivateDocumentCommand
  {
    #region | Constructors |

    /// <summary>
    /// Initializes a new instance of the <see cref="ActivateStartPageDocumentCommand" /> class.
    /// </summary>
    /// <param name="application">The application.</param>
    public ActivateStartPageDocumentCommand(IApplication application)
      : base(application, Constants.StartPageDocumentName, Constants.DocumentStartPageTypeId)
    {
      // Accelerator key for the menu text; the start page is activated by both its name and its
      // type id.
      this.Accelerator = 'g';
      this.SmallImageName = "startpagedocument";
    }

    #endregion
  }
}
