/*
 * Event data naming the GIF control code of a block; the protected constructor lets subclasses set
 * ControlCode themselves.
 */
using System;

namespace Cyotek.Drawing
{
  public class GifDecoderBlockEventArgs : EventArgs
  {
    #region Constructors

    public GifDecoderBlockEventArgs(GifControlCode controlCode)
    {
      this.ControlCode = controlCode;
    }

    protected GifDecoderBlockEventArgs()
    { }

    #endregion

    #region Public Properties

    public GifControlCode ControlCode { get; protected set; }

    #endregion
  }
}
