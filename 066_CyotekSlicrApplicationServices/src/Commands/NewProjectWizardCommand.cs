/*
 * Opens the new project wizard as a modal dialog owned by the main form, and is also bound to
 * Ctrl+Shift+N.
 */
using System.Windows.Forms;

namespace Cyotek.Slicr.ApplicationServices.Commands
{
    public class NewProjectWizardCommand : SlicrCommand
    {
        #region Constructors

        public NewProjectWizardCommand()
            : base("NewProjectWizardCommand")
        {
            this.Text = "New Project...";
            this.SmallImageName = "Common.New.png";
            this.ShortcutKeys = Keys.Shift | Keys.Control | Keys.N;
        }

        #endregion

        #region Methods

        public override void Execute(Cyotek.ApplicationServices.CommandSource commandSource, params object[] arguments)
        {
            base.Execute(commandSource, arguments);

            // The wizard is shown only when ConfirmCloseFile returns true; otherwise Execute ends
            // and no dialog appears.
            if (Application.ConfirmCloseFile())
            {
                // The using block disposes the wizard as soon as ShowDialog returns.
                using (NewProjectWizard dlg = new NewProjectWizard())
                {
                    dlg.ShowDialog(Application.MainForm);
                }
            }
        }

        #endregion
    }
}
