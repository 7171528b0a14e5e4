using System.Windows.Forms;
using Cyotek.ApplicationServices.Commands;
using Cyotek.ApplicationServices.Properties;
namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
    /// <summary>
    /// Provides a command that selects all selectable items.
    /// </summary>
    /// <seealso cref="Cyotek.ApplicationServices.Windows.Forms.Commands.EditCommand" />
    public class EditSelectAllCommand : EditCommand
    {
        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="EditSelectAllCommand"/> class.
        /// </summary>
        /// <param name="application">The current application instance.</param>
        public EditSelectAllCommand(IApplication application)
            : base(application, IDS.EditSelectAllCommandName, ApplicationAction.EditSelectAll)
        {
            // The action comes from the base constructor as EditSelectAll; only the presentation
            // is configured here.
            this.Accelerator = 'a';
            // Ctrl+A is set as the shortcut for this command.
            ShortcutKeys = Keys.Control | Keys.A;
            SmallImageName = "SelectAll";
        }

        #endregion

    }
}
