using System.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  /// <summary>
  /// Represents a <see cref="ICommand"/> to move the active document window into a new horizontally tab group.
  /// </summary>
  public class NewHorizontalTabGroupDocumentCommand : TabGroupCommand
  {
    #region  Public Constructors 

    /// <summary>
    /// Passes Orientation.Horizontal to TabGroupCommand. Only the name, orientation and accelerator
    /// differ from the vertical command.
    /// </summary>
    public NewHorizontalTabGroupDocumentCommand(IApplication application)
      : base(application, StringResourceLoader.LookupString(5274), Orientation.Horizontal)
    {
      this.Accelerator = 'z';
    }

    #endregion Public Constructors
  }
}
