/*
 * Slices the project image when at least one slice is enabled and then shows the results dialog;
 * when no slice is enabled it shows a warning instead.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Cyotek.ExceptionHandler;
using Cyotek.Slicr.Ui;
using Cyotek.Windows.Forms;

namespace Cyotek.Slicr.ApplicationServices.Commands
{
    public class SliceImageCommand : SlicrCommand
    {
        #region Constructors

        public SliceImageCommand()
            : base("SliceImageCommand")
        {
            this.Text = "&Slice...";
            this.SmallImageName = "Menus.Slice.png";
            this.ShortcutKeys = Keys.F5;
        }

        #endregion

        #region Methods

        public override void Execute(Cyotek.ApplicationServices.CommandSource commandSource, params object[] arguments)
        {
            base.Execute(commandSource, arguments);

            // Any stops at the first enabled slice it finds; an empty slice list counts as having
            // none enabled and leads to the warning.
            if (Project.Slices.Any(x => x.Enabled))
            {
                // An exception from slicing or from the results dialog is handed to the exception
                // manager as a user-facing failure, so it does not escape Execute.
                try
                {
                    Project.SliceImages();

                    // The dialog receives the project and the PlaySounds setting, and it is
                    // disposed when Run returns.
                    using (SliceResultsDialog dialog = new SliceResultsDialog(Project, this.Application.Settings.PlaySounds))
                    {
                        dialog.Run();
                    }
                }
                catch (Exception ex)
                {
                    ExceptionManager.ProcessUserException(ex, "Failed to slice image", "A problem occurred when trying to slice the image.");
                }
            }
            else
            {
                // The warning tells the user how to enable slices and uses the product name as its
                // title.
                MessageWindow.Show("There are no selected slices.\n\nUse the radio buttons on the Project Explorer to enable or disable a slice.", "Slice Image", this.Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        #endregion
    }
}
