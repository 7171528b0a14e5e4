/*
 * Removes a watched folder from the current project, after asking the user whether the images
 * loaded from that folder should be removed too. The folder path arrives as the first command
 * argument.
 */
namespace Cyotek.Spriter.Ui.Commands
{
    using Cyotek.ApplicationServices;
    using Cyotek.Spriter.ApplicationServices;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;

    [AutoLoad]
    public class RemoveWatchedFolderCommand : CommandBase
    {
        #region Constructors

        public RemoveWatchedFolderCommand()
          : base(q.ui(23505))
        {
            this.Text = q.ui(23329);
            this.ToolTipText = q.ui(23415);
        }

        #endregion Constructors

        #region Methods

        public override void Execute(CommandSource commandSource,  params object[] arguments)
        {
            DialogResult result;
            SpriterProject project;
            string folderName;

            base.Execute(commandSource, arguments);

            // The caller must pass the folder path as a string in the first argument. A missing or
            // non-string argument throws here.
            folderName = (string) arguments[0];

            // Yes removes the folder and its images. No removes only the folder. Cancel leaves the
            // project as it is.
            result = Cyotek.Windows.Forms.MessageWindow.Show(q.ui(24062), q.ui(23840), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            if (result != DialogResult.Cancel)
            {
                project = ((ISpriterApplication)this.Application).Project;

                if (result == DialogResult.Yes)
                {
                    using (project.LockUpdates())
                    {
                        // An image matches only if its parent directory string equals the folder
                        // exactly. "C:\a\b\x.png" yields "C:\a\b", so it does not match "C:\a".
                        // ToList copies the matches first, so the Images collection is not changed
                        // while it is being enumerated.
                        project.Images.RemoveRange(project.Images.Where(image => Path.GetDirectoryName(image.FileName) == folderName).ToList());
                    }
                }

                project.Folders.Remove(folderName);
            }
        }

        #endregion Methods
    }
}
