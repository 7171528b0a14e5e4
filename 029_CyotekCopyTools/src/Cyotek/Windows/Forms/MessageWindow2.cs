using System;

namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// Hidden window whose only job is to hand every message it receives to a callback before default
  /// processing.
  /// </summary>
  internal sealed class MessageWindow2 : System.Windows.Forms.NativeWindow, IDisposable
  {
    #region Fields

    private readonly MessageCallback _processMessageCallback;

    #endregion

    #region Constructors

    public MessageWindow2(MessageCallback processMessageCallback)
    {
      if (processMessageCallback == null)
      {
        throw new System.ArgumentNullException(nameof(processMessageCallback));
      }

      this._processMessageCallback = processMessageCallback;
      // Default create parameters give a window that is never shown, but its handle still receives
      // broadcast messages such as device changes.
      this.CreateHandle(new System.Windows.Forms.CreateParams { Caption = string.Empty });
    }

    #endregion

    #region Overridden Methods

    protected override void WndProc(ref System.Windows.Forms.Message m)
    {
      if (this._processMessageCallback != null)
      {
        this._processMessageCallback(ref m);
      }

      // The callback runs first and cannot suppress default handling; the message always reaches
      // the base procedure afterwards.
      base.WndProc(ref m);
    }

    #endregion

    #region Members

    /// <summary>
    /// The handle is released rather than destroyed: Mono's X11 driver takes every window it
    /// destroys for a control's and throws on this one, which stopped the program from closing.
    /// The hidden window then goes with the process.
    /// </summary>
    public void Dispose()
    {
      this.ReleaseHandle();

      GC.SuppressFinalize(this);
    }

    #endregion
  }
}
