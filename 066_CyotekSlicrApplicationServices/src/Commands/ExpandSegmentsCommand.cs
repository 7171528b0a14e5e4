/*
 * Splits all of the project's segments after a Yes/No confirmation that warns the slice count may
 * grow sharply, then reports how many segments there were before and after.
 */
using System.Windows.Forms;
using Cyotek.Windows.Forms;

namespace Cyotek.Slicr.ApplicationServices.Commands
{
    public class ExpandSegmentsCommand : SlicrCommand
    {
        public ExpandSegmentsCommand()
            : base("ExpandSegmentsCommand")
        {
            this.SmallImageName = "Common.Split.png";
            this.Text = "Split All";
        }

        public override void Execute(Cyotek.ApplicationServices.CommandSource commandSource, params object[] arguments)
        {
            base.Execute(commandSource, arguments);

            if (MessageWindow.Show("Splitting segments could increase the number of resulting slices by several orders of magnitude.\n\nAre you sure you want to continue?", "Split Segments", "Slicr", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                int before;
                int after;

                // The count is read on each side of Split so the report can show the growth; for
                // example, 3 segments split into 12 gives the text "3 segments were split to
                // produce 12 segments".
                before = Project.Segments.Count;
                Project.Segments.Split();
                after = Project.Segments.Count;

                MessageWindow.Show("The selected segments were successfully split.", string.Format("{0} segments were split to produce {1} segments", before, after), "Slicr", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
    }
}
