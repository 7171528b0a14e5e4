/*
 * Declares the user32 calls the handler makes. The SendMessage overloads marshal lParam as a
 * pointer, a BOOL, a Unicode string or a StringBuilder buffer, and there is also
 * SetForegroundWindow. The constants are button control messages for the note text of a command
 * link and for the elevation shield.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Cyotek.ExceptionHandler
{
  internal static class NativeMethods
  {
    #region Constants

    public const int BCM_GETNOTE = 0x160A;

    public const int BCM_GETNOTELENGTH = 0x160B;

    public const int BCM_SETNOTE = 0x1609;

    public const int BCM_SETSHIELD = 0x160C;

    #endregion

    #region Methods

    [DllImport("user32.dll", CharSet = CharSet.Unicode)]
    public static extern int SendMessage(HandleRef hWnd, int msg, IntPtr wParam, IntPtr lParam);

    [DllImport("user32.dll", CharSet = CharSet.Unicode)]
    public static extern int SendMessage(HandleRef hWnd, int msg, IntPtr wParam, bool lParam);

    [DllImport("user32.dll", CharSet = CharSet.Unicode)]
    public static extern int SendMessage(HandleRef hWnd, int msg, IntPtr wParam, string lParam);

    /// <summary>
    /// Used for reading a note: wParam carries the buffer length by reference and the builder
    /// receives the text.
    /// </summary>
    [DllImport("user32.dll", CharSet = CharSet.Unicode)]
    public static extern int SendMessage(HandleRef hWnd, int msg, ref int wParam, StringBuilder lParam);

    [DllImport("user32.dll")]
    [return: MarshalAs(UnmanagedType.Bool)]
    public static extern bool SetForegroundWindow(IntPtr hWnd);

    #endregion
  }
}
