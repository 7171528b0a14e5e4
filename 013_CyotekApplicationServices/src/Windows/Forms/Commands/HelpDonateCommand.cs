using System;
using Cyotek.ApplicationServices.Commands;
using Cyotek.ApplicationServices.Properties;
using Cyotek.Web;
namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
    /// <summary>
    /// Provides a command that shows the donate page.
    /// </summary>
    /// <seealso cref="OpenWebPageCommand" />
    [AutoRegister]
    public sealed class HelpDonateCommand : OpenWebPageCommand
    {
        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="HelpDonateCommand"/> class.
        /// </summary>
        /// <param name="application">The current application instance.</param>
        public HelpDonateCommand(IApplication application)
            : base(application, "HelpDonateCommand_Name", new Uri(CyotekUri.GetDonateUri()), LaunchUriOption.OpenInWorkspace)
        {
            this.Accelerator = 'd';
            SmallImageName = "Donate";
            // Adds the Visible flag while keeping any state flags already set.
            State |= VisualComponentState.Visible;
        }

        #endregion
    }
}
