/*
 * Removes the current segment only after the user answers Yes to a prompt warning that deleting
 * can be slow when there are many slices.
 */
using System.Windows.Forms;
using Cyotek.Windows.Forms;

namespace Cyotek.Slicr.ApplicationServices.Commands
{
    public class DeleteSelectedItemCommand : SlicrSelectionCommand
    {
        public DeleteSelectedItemCommand()
            : base("DeleteSelectedItemCommand")
        {
            this.Text = "Delete";
            this.SmallImageName = "Common.Delete.png";
        }

        public override void Execute(Cyotek.ApplicationServices.CommandSource commandSource, params object[] arguments)
        {
            base.Execute(commandSource, arguments);

            // Only a segment is handled here; when no segment is current, for example with just a
            // slice selected, no prompt is shown and nothing is removed.
            if (this.Segment != null)
            {
                if (MessageWindow.Show("Deleting segments could take a while if there are a large number of slices.\n\nAre you sure you want to continue?", "Delete Segments", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    this.Segment.Remove();
                }
            }
        }
    }
}
