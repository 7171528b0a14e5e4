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

    /// <inheritdoc />
    public void Dispose()
    {
      this.DestroyHandle();

      GC.SuppressFinalize(this);
    }

    #endregion
  }
}
