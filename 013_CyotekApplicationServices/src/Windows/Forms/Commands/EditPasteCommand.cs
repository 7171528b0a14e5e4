using System.Windows.Forms;
using Cyotek.ApplicationServices.Commands;
using Cyotek.ApplicationServices.Properties;
namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
    /// <summary>
    /// Provides a command that inserts the contents of the clipboard at the current position in the current document.
    /// </summary>
    /// <seealso cref="Cyotek.ApplicationServices.Windows.Forms.Commands.EditCommand" />
    public class EditPasteCommand : EditCommand
    {
        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="EditPasteCommand"/> class.
        /// </summary>
        /// <param name="application">The current application instance.</param>
        public EditPasteCommand(IApplication application)
            : base(application, IDS.EditPasteCommandName, ApplicationAction.EditPaste)
        {
            // The action passed to the base constructor is EditPaste; this class only sets its
            // menu and keyboard presentation.
            this.Accelerator = 'p';
            // Ctrl+V is bound here, together with the image name and the accelerator letter.
            SmallImageName = "Paste";
            ShortcutKeys = Keys.Control | Keys.V;
        }

        #endregion

    }
}
