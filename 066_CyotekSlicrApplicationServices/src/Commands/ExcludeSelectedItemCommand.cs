/*
 * Toggles the Enabled flag of the current segment, or of the current slice when no segment is
 * current. The command's Selected state mirrors whether the current slice is excluded. On
 * initialization it listens for active project changes, and each new project gets its SliceChanged
 * and SegmentChanged events hooked so that any change re-runs the selection refresh.
 */
namespace Cyotek.Slicr.ApplicationServices.Commands
{
    public class ExcludeSelectedItemCommand : SlicrSelectionCommand
    {
        public ExcludeSelectedItemCommand()
            : base("ExcludeSelectedItemCommand")
        {
            this.Text = "Exclude Selected Item";
        }

        public override void Execute(Cyotek.ApplicationServices.CommandSource commandSource, params object[] arguments)
        {
            base.Execute(commandSource, arguments);

            // The segment takes precedence, so when both a segment and a slice are current, only
            // the segment is toggled.
            if (this.Segment != null)
            {
                this.Segment.Enabled = !this.Segment.Enabled;
            }
            else if (this.Slice != null)
            {
                this.Slice.Enabled = !this.Slice.Enabled;
            }
        }

        protected override void OnInitialize(Cyotek.ApplicationServices.StartupMode initializationMode)
        {
            base.OnInitialize(initializationMode);

            Application.ActiveProjectChanged += new System.EventHandler(this.Application_ActiveProjectChanged);
        }

        protected override void OnSelectedItemChanged()
        {
            base.OnSelectedItemChanged();

            // Selected shows exclusion: a disabled slice makes the command appear selected. When
            // no slice is current, Selected keeps whatever the base set.
            if (this.Slice != null)
            {
                base.Selected = !this.Slice.Enabled;
            }
        }

        private void AddHooks()
        {
            // With no active project nothing is hooked; the next project change attaches the
            // handlers to the new project.
            if (Project != null)
            {
                Project.SliceChanged += new System.EventHandler<SliceEventArgs>(this.Project_SliceChanged);
                Project.SegmentChanged += new System.EventHandler<SegmentEventArgs>(this.Project_SegmentChanged);
            }
        }

        private void Application_ActiveProjectChanged(object sender, System.EventArgs e)
        {
            this.AddHooks();
        }

        /// <summary>
        /// Any segment or slice change re-evaluates Selected, so the command follows edits made
        /// elsewhere and not just changes of selection.
        /// </summary>
        private void Project_SegmentChanged(object sender, System.EventArgs e)
        {
            this.OnSelectedItemChanged();
        }

        private void Project_SliceChanged(object sender, System.EventArgs e)
        {
            this.OnSelectedItemChanged();
        }
    }
}
