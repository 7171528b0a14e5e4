using System.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  /// <summary>
  /// Represents a <see cref="ICommand"/> to move the active document window into a new vertical tab group.
  /// </summary>
  public class NewVerticalTabGroupDocumentCommand : TabGroupCommand
  {
    #region  Public Constructors 

    /// <summary>
    /// Passes Orientation.Vertical to TabGroupCommand. Only the name, orientation and accelerator
    /// differ from the horizontal command.
    /// </summary>
    public NewVerticalTabGroupDocumentCommand(IApplication application)
      : base(application, StringResourceLoader.LookupString(5228), Orientation.Vertical)
    {
      this.Accelerator = 'v';
    }

    #endregion Public Constructors
  }
}
