/*
 * Event data for a slice export that handlers may cancel. It carries the slice about to be
 * exported and its output options, and inherits the Cancel flag from CancelEventArgs.
 */
using System.ComponentModel;

namespace Cyotek.Slicr
{
  public class CancelExportSliceEventArgs : CancelEventArgs
  {
    #region Fields

    private Slice _slice;
    private OutputOptions _options;

    #endregion

    #region Constructors

    /// <summary>
    /// Both setters are protected, so outside code supplies the pair only here. The protected
    /// parameterless constructor leaves both values null for subclasses to fill.
    /// </summary>
    public CancelExportSliceEventArgs(Slice slice, OutputOptions options)
      : this()
    {
      this.Slice = slice;
      this.Options = options;
    }

    protected CancelExportSliceEventArgs() { }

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
