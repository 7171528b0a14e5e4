using System.Windows.Forms;
using Cyotek.ApplicationServices.Commands;
namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
    /// <summary>
    /// Provides a command that cascades child windows.
    /// </summary>
    /// <seealso cref="Cyotek.ApplicationServices.Windows.Forms.Commands.MdiWindowCommand" />
    public class MdiCascadeCommand : MdiWindowCommand
    {
        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MdiCascadeCommand"/> class.
        /// </summary>
        /// <param name="application">The current application instance.</param>
        public MdiCascadeCommand(IApplication application)
            : base(application, "MdiCascadeCommand_Name", MdiLayout.Cascade)
        {
            this.Accelerator = 'c';
            // Shift+F5 is the cascade shortcut.
            ShortcutKeys = Keys.Shift | Keys.F5;
        }

        #endregion
    }
}
