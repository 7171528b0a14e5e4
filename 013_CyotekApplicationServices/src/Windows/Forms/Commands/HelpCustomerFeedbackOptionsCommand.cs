using Cyotek.ApplicationServices.Commands;
using Cyotek.ApplicationServices.Hosting;
using Cyotek.ApplicationServices.Properties;
using Cyotek.Web;
namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
    /// <summary>
    /// Provides a command that displays the customer feedback options.
    /// </summary>
    /// <seealso cref="Command" />
    [AutoRegister]
    public sealed class HelpCustomerFeedbackOptionsCommand : Command
    {
        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="HelpCustomerFeedbackOptionsCommand"/> class.
        /// </summary>
        /// <param name="application">The current application instance.</param>
        public HelpCustomerFeedbackOptionsCommand(IApplication application)
            : base(application, "HelpCustomerFeedbackOptionsCommand_Name")
        {
            this.Accelerator = 'f';
        }

        #endregion

        #region Overridden Methods

        /// <summary>
        /// Processes the given command arguments and performs the specified task.
        /// </summary>
        /// <param name="commandSource">How this command is being executed.</param>
        /// <param name="arguments">The arguments.</param>
        public override void Execute(CommandSource commandSource, params object[] arguments)
        {
            base.Execute(commandSource, arguments);

            // The dialog's Run result is ignored, and the dialog is disposed when the using block
            // ends.
            using (CeipAgreementDialog configurationDialog = new CeipAgreementDialog(this.Application))
            {
                configurationDialog.Run();
            }
        }
        #endregion
    }
}
