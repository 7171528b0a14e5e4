using System.Windows.Forms;
using Cyotek.ApplicationServices.Commands;
namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
    /// <summary>
    /// Provides a command that displays child windows stacked over each other, with the full width of each window displayed.
    /// </summary>
    /// <seealso cref="Cyotek.ApplicationServices.Windows.Forms.Commands.MdiWindowCommand" />
    public class MdiTileHorizontallyCommand : MdiWindowCommand
    {
        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MdiTileHorizontallyCommand"/> class.
        /// </summary>
        /// <param name="application">The current application instance.</param>
        public MdiTileHorizontallyCommand(IApplication application)
            : base(application, "MdiTileHorizontallyCommand_Name", MdiLayout.TileHorizontal)
        {
            this.Accelerator = 't';
            // Shift+F4 is the shortcut for tiling horizontally.
            ShortcutKeys = Keys.Shift | Keys.F4;
        }

        #endregion
    }
}
