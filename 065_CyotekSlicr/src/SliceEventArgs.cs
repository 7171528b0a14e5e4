/*
 * Event data carrying one Slice. The slice is set through the public constructor or by subclasses
 * via the protected setter.
 */
using System;

namespace Cyotek.Slicr
{
  public class SliceEventArgs : EventArgs
  {
    #region Fields

    private Slice _slice;

    #endregion

    #region Constructors

    public SliceEventArgs(Slice slice)
      : this()
    {
      this.Slice = slice;
    }

    protected SliceEventArgs() { }

    #endregion
    #region Properties

    public Slice Slice
    {
      get
      {
        return _slice;
      }
      protected set
      {
        _slice = value;
      }
    }

    #endregion
  }
}
