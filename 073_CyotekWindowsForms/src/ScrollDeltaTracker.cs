/*
 * Converts raw mouse-wheel deltas into whole lines or characters to scroll, carrying leftover
 * fractions between calls so that small high-resolution wheel steps still add up to movement.
 * Vertical and horizontal each keep their own remainder and timestamp in static arrays, guarded by
 * one lock, and a change of target window clears both.
 */
using System;
using System.Windows.Forms;
using Cyotek.Win32;


namespace Cyotek.Windows.Forms
{
  internal static class ScrollDeltaTracker
  {
    #region  Fields

    /// <summary>
    /// Leftover wheel delta per axis, index 0 vertical and 1 horizontal, kept below one line's
    /// worth after each call.
    /// </summary>
    private static readonly int[] _delta;
    private static readonly uint[] _time;

    private static readonly object _lock;
    /// <summary>
    /// Window that received the last call; a different handle discards both remainders.
    /// </summary>
    private static IntPtr _lastHwnd;

    private const int SPI_GETWHEELSCROLLCHARS = 0x006c;

    private const int SPI_GETWHEELSCROLLLINES = 0x0068;

    #endregion Fields

    #region  Constructors

    static ScrollDeltaTracker()
    {
      _delta = new int[2];
      _time = new uint[2];

      _lock = new object();
      _lastHwnd = IntPtr.Zero;
    }

    #endregion Constructors

    #region  Methods

    public static int GetScrollDelta(IntPtr hWnd, int wheelDelta, int maximum, bool vertical)
    {
      uint time;
      int lines;
      int scrollLines;
      int address;
      bool lockTaken;
      int i;

      i = vertical ? 0 : 1;
      time = NativeMethods.GetTickCount();
      lines = 0;

      if (maximum < 1)
      {
        maximum = 1;
      }

      address = vertical ? SPI_GETWHEELSCROLLLINES : SPI_GETWHEELSCROLLCHARS;
      scrollLines = 0;

      // The system wheel setting is read on every call, so changes take effect at once; if the
      // query fails, 3 is used.
      if (!NativeMethods.SystemParametersInfo(address, 0u, ref scrollLines, 0))
      {
        scrollLines = 3;
      }

      if (scrollLines == int.MaxValue)
      {
        // page scrolling
        scrollLines = maximum;
      }

      // Clamps to the caller's maximum, which was itself raised to at least 1 above.
      if (scrollLines > maximum)
      {
        scrollLines = maximum;
      }

      lockTaken = false;
      try
      {
        System.Threading.Monitor.Enter(_lock, ref lockTaken);

        if (hWnd != _lastHwnd)
        {
          _lastHwnd = hWnd;
          _delta[0] = 0;
          _delta[1] = 0;
        }
        else if (unchecked(time - _time[i]) > SystemInformation.DoubleClickTime * 2)
        {
          // reset if the last scroll was too long ago
          _delta[i] = 0;
        }
        else if (_delta[i] > 0 == wheelDelta < 0)
        {
          // reset if scrolling in a different direction
          _delta[i] = 0;
        }

        if (scrollLines > 0)
        {
          _delta[i] += wheelDelta;
          // Example with 3 lines per notch: a delta of 30 gives 90/120 = 0 lines and keeps 30; a
          // second 30 makes 60, giving 180/120 = 1 line and leaving 60 − 40 = 20.
          lines = (_delta[i] * scrollLines) / 120;
          _delta[i] = _delta[i] - ((lines * 120) / scrollLines);
        }
        else
        {
          lines = 0;
          _delta[i] = 0;
        }

        _time[i] = time;
      }
      finally
      {
        if (lockTaken)
        {
          System.Threading.Monitor.Exit(_lock);
        }
      }

      // Vertical results are negated, so a positive wheel delta yields a negative line count.
      return vertical ? -lines : lines;
    }

    #endregion Methods
  }
}
