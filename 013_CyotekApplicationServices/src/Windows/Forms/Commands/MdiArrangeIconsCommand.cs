using System.Windows.Forms;
using Cyotek.ApplicationServices.Commands;
namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
    /// <summary>
    /// Provides a command that arranges icons of child windows.
    /// </summary>
    /// <seealso cref="Cyotek.ApplicationServices.Windows.Forms.Commands.MdiWindowCommand" />
    public class MdiArrangeIconsCommand : MdiWindowCommand
    {
        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MdiArrangeIconsCommand"/> class.
        /// </summary>
        /// <param name="application">The current application instance.</param>
        public MdiArrangeIconsCommand(IApplication application)
            : base(application, "MdiArrangeIconsCommand_Name", MdiLayout.ArrangeIcons)
        {
            // Only the accelerator is set here; the layout comes from the base constructor.
            this.Accelerator = 'a';
        }

        #endregion
    }
}
