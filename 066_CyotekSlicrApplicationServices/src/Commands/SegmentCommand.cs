/*
 * Base for commands that act on the selected segment. The command tracks the application's
 * selected-segment event and is enabled only when a segment is selected whose orientation matches
 * the optional limit.
 */
using System;
using Cyotek.Windows.Forms;

namespace Cyotek.Slicr.ApplicationServices.Commands
{
  public abstract class SegmentCommand
    : SlicrCommand
  {
    #region Fields

    /// <summary>
    /// Holds the orientation a segment needs for the command to be enabled; None accepts any
    /// orientation.
    /// </summary>
    private SegmentOrientation _limitToOrientation;

    #endregion

    #region Constructors

    protected SegmentCommand(string name, SegmentOrientation limitToOrientation)
      : base(name)
    {
      this.LimitToOrientation = limitToOrientation;
    }

    #endregion

    #region Methods

    protected override void OnInitialize(Cyotek.ApplicationServices.StartupMode initializationMode)
    {
      base.OnInitialize(initializationMode);

      this.Application.SelectedSegmentChanged += this.SelectedSegmentChangedEventHandler;
      // Called once directly, with null arguments that the handler never reads, so Enabled is
      // correct before the first selection change.
      this.SelectedSegmentChangedEventHandler(null, null);
    }

    #endregion

    #region Properties

    protected SegmentOrientation LimitToOrientation
    {
      get { return _limitToOrientation; }
      set { _limitToOrientation = value; }
    }

    protected Segment Segment
    {
      get { return this.Application.SelectedSegment; }
    }

    #endregion

    #region Event Handlers

    private void SelectedSegmentChangedEventHandler(object sender, EventArgs e)
    {
      // Enabled needs a selected segment; after that, either the limit is None or the segment's
      // orientation equals the limit.
      this.Enabled = this.Segment != null && (this.LimitToOrientation == SegmentOrientation.None || this.Segment.Orientation == this.LimitToOrientation);
    }

    #endregion
  }
}
