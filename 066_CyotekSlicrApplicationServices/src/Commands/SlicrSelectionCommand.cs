/*
 * Base for commands that need a current selection. It listens to both the segment and the slice
 * selection events and enables the command when either item is selected, and subclasses can
 * override that rule.
 */
namespace Cyotek.Slicr.ApplicationServices.Commands
{
  public abstract class SlicrSelectionCommand
    : SlicrCommand
  {
    #region Constructors

    protected SlicrSelectionCommand(string name)
      : base(name)
    {
    }

    #endregion

    #region Methods

    protected override void OnInitialize(Cyotek.ApplicationServices.StartupMode initializationMode)
    {
      base.OnInitialize(initializationMode);

      this.Application.SelectedSegmentChanged += this.SelectedItemChangedEventHandler;
      this.Application.SelectedSliceChanged += this.SelectedItemChangedEventHandler;
      // Run once at startup so Enabled reflects the selection before any change event fires.
      this.OnSelectedItemChanged();
    }

    /// <summary>
    /// Override to change the enable rule; handlers for both selection events route here.
    /// </summary>
    protected virtual void OnSelectedItemChanged()
    {
      // Either kind of selection is enough, so the command is disabled only when neither a segment
      // nor a slice is selected.
      this.Enabled = this.Segment != null || this.Slice != null;
    }

    #endregion

    #region Properties

    protected Segment Segment
    {
      get { return this.Application.SelectedSegment; }
    }

    protected Slice Slice
    {
      get { return this.Application.SelectedSlice; }
    }

    #endregion

    #region Event Handlers

    private void SelectedItemChangedEventHandler(object sender, System.EventArgs e)
    {
      this.OnSelectedItemChanged();
    }

    #endregion
  }
}
