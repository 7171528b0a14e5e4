/*
 * Raises DeviceAdded or DeviceRemoved when a volume appears or goes away, by listening for
 * device-change messages through a hidden message window that the constructor creates. Each
 * message's LParam is read as a volume broadcast structure. Only volume notifications whose WParam
 * is arrival or remove-complete raise an event, and that event carries a drive letter taken from
 * the unit mask.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Cyotek.Win32;

namespace Cyotek.IO
{
  public class DriveDetector : IDisposable
  {
    #region Fields

    private bool _disposed;

    private Cyotek.Windows.Forms.MessageWindow2 _eventHandler;

    #endregion

    #region Events

    public event EventHandler<DriveDetectorEventArgs> DeviceAdded;

    public event EventHandler<DriveDetectorEventArgs> DeviceRemoved;

    #endregion

    #region Constructors

    public DriveDetector()
    {
      this._eventHandler = new Cyotek.Windows.Forms.MessageWindow2(this.WndProc);
    }

    #endregion

    #region Methods

    /// <summary>
    /// The _disposed guard makes repeated calls do nothing. The message window is released only
    /// when disposing is true, that is, when the call comes from Dispose().
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      if (!this._disposed)
      {
        if (disposing)
        {
          if (this._eventHandler != null)
          {
            this._eventHandler.Dispose();
            this._eventHandler = null;
          }
        }

        this._disposed = true;
      }
    }

    protected virtual void OnDeviceAdded(DriveDetectorEventArgs e)
    {
      EventHandler<DriveDetectorEventArgs> handler;

      handler = this.DeviceAdded;

      handler?.Invoke(this, e);
    }

    protected virtual void OnDeviceRemoved(DriveDetectorEventArgs e)
    {
      EventHandler<DriveDetectorEventArgs> handler;

      handler = this.DeviceRemoved;

      handler?.Invoke(this, e);
    }

    protected void WndProc(ref Message message)
    {
      const int wmDevicechange = 0x0219;

      if (message.Msg == wmDevicechange)
      {
        // Some device-change messages carry no structure, so a zero LParam is skipped rather than
        // marshalled from a null address.
        if (message.LParam != IntPtr.Zero)
        {
          NativeStructs.DEV_BROADCAST_VOLUME volume;

          volume = (NativeStructs.DEV_BROADCAST_VOLUME)Marshal.PtrToStructure(message.LParam, typeof(NativeStructs.DEV_BROADCAST_VOLUME));
          // The device type in the header is checked before the unit mask is used, because that
          // field means something only for volume notifications.
          if (volume.dbcv_devicetype == NativeConstants.DBT_DEVTYP.DEVTYP_VOLUME)
          {
            NativeConstants.DBT type;

            type = (NativeConstants.DBT)message.WParam.ToInt32();
            switch (type)
            {
              case NativeConstants.DBT.DEVICEARRIVAL:
                this.OnDeviceAdded(new DriveDetectorEventArgs(this.GetDrivesFromMask(volume.dbcv_unitmask)));
                break;
              case NativeConstants.DBT.DEVICEREMOVECOMPLETE:
                this.OnDeviceRemoved(new DriveDetectorEventArgs(GetDrivesFromMask(volume.dbcv_unitmask)));
                break;
            }
          }
        }
      }
    }

    /// <summary>
    /// Returns the letter for the lowest set bit among the first 26. For example, mask 0x10 shifts
    /// four times, giving 'A' + 4, which is "E". A mask with several drives yields only the first,
    /// and a mask with none yields an empty string.
    /// </summary>
    private string GetDrivesFromMask(int driveMask)
    {
      string result;

      result = string.Empty;

      for (int i = 0; i < 26; i++)
      {
        if ((driveMask & 0x1) == 0x1)
        {
          result = string.Format("{0}", Convert.ToChar(Convert.ToInt32('A') + i));
          break;
        }
        driveMask >>= 1;
      }

      return result;
    }

    #endregion

    #region IDisposable Interface

    public void Dispose()
    {
      this.Dispose(true);

      GC.SuppressFinalize(this);
    }

    #endregion
  }
}
