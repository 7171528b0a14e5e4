using System.Windows.Forms;
using Cyotek.ApplicationServices.Commands;
namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
    /// <summary>
    /// Provides a command that displays child windows side by side, with the full height of each window displayed.
    /// </summary>
    /// <seealso cref="Cyotek.ApplicationServices.Windows.Forms.Commands.MdiWindowCommand" />
    public class MdiTileVerticallyCommand : MdiWindowCommand
    {
        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MdiTileVerticallyCommand"/> class.
        /// </summary>
        /// <param name="application">The current application instance.</param>
        public MdiTileVerticallyCommand(IApplication application)
            : base(application, "MdiTileVerticallyCommand_Name", MdiLayout.TileVertical)
        {
            // Tile vertically has no shortcut key, only the accelerator.
            this.Accelerator = 'v';
        }

        #endregion
    }
}
