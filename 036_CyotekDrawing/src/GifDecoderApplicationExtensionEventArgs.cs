/*
 * Event data carrying an application extension's raw bytes; as a CancelEventArgs, a handler can
 * set Cancel for the raising code to act on.
 */
using System.ComponentModel;

namespace Cyotek.Drawing
{
  public class GifDecoderApplicationExtensionEventArgs : CancelEventArgs
  {
    #region Constructors

    public GifDecoderApplicationExtensionEventArgs(byte[] buffer)
      : this()
    {
      this.Buffer = buffer;
    }

    protected GifDecoderApplicationExtensionEventArgs()
    { }

    #endregion

    #region Public Properties

    public byte[] Buffer { get; protected set; }

    #endregion
  }
}
