/*
 * Event data for a slice export that cannot be cancelled. It pairs the slice with the
 * OutputOptions used for it and derives from plain EventArgs, unlike CancelExportSliceEventArgs.
 */
using System;

namespace Cyotek.Slicr
{
  public class ExportSliceEventArgs : EventArgs
  {
    #region Fields

    private Slice _slice;
    private OutputOptions _options;

    #endregion

    #region Constructors

    /// <summary>
    /// Both values are stored exactly as given, null included. The setters are protected, so only
    /// subclasses can change them later.
    /// </summary>
    public ExportSliceEventArgs(Slice slice, OutputOptions options)
      : this()
    {
      this.Options = options;
      this.Slice = slice;
    }

    protected ExportSliceEventArgs() { }

    #endregion

    #region Properties

    public OutputOptions Options
    {
      get
      {
        return _options;
      }
      protected set
      {
        _options = value;
      }
    }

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
