/*
 * Event data carrying a single Segment; the protected constructor and setter let derived event
 * types assign the segment after construction.
 */
using System;

namespace Cyotek.Slicr
{
  public class SegmentEventArgs : EventArgs
  {
    #region Fields

    private Segment _segment;

    #endregion

    #region Constructors

    public SegmentEventArgs(Segment segment)
      : this()
    {
      this.Segment = segment;
    }

    protected SegmentEventArgs()
    {
    }

    #endregion

    #region Properties

    public Segment Segment
    {
      get { return _segment; }
      protected set { _segment = value; }
    }

    #endregion
  }
}
