/*
 * Closes the document the application reports as active, prompting about unsaved changes; the
 * window-component base enables it only for document windows, and it is bound to Ctrl+W with
 * accelerator 'c'.
 */
using System.Windows.Forms;
using Cyotek.ApplicationServices.Commands;
using Cyotek.ApplicationServices.Windows.Forms.Properties;

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  [AutoRegister]
  public class CloseActiveDocumentCommand : WindowComponentCommand
  {
    #region  Constructors

    public CloseActiveDocumentCommand(IApplication application)
      : base(application, Resources.CloseActiveDocumentCommand_Name, WindowType.Document)
    {
      this.Accelerator = 'c';
      this.SmallImageName = Resources.CloseActiveDocumentCommand_SmallImageName;
      this.ShortcutKeys = Keys.Control | Keys.W;
    }

    #endregion  Constructors

    #region  Methods

    public override void Execute(CommandSource source, params object[] arguments)
    {
      base.Execute(source, arguments);
      // Passing SaveChanges.Prompt leaves the choice about unsaved changes to the user rather than
      // saving or discarding silently.
      this.Application.ActiveDocument.Close(SaveChanges.Prompt);
    }

    #endregion  Methods
  }
}
