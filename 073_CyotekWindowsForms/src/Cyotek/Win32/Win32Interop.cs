using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Cyotek.Win32
{
  /// <summary>
  /// Helpers over the window API: packed message coordinates, window placement and activation.
  /// </summary>
  internal static class Win32Interop
  {
    #region Methods

    public static void ActivateWindow(IntPtr handle)
    {
      NativeMethods.SetForegroundWindow(handle);
    }

    public static NativeStructs.WINDOWPLACEMENT GetPlacement(IntPtr handle)
    {
      NativeStructs.WINDOWPLACEMENT placement;

      placement = new NativeStructs.WINDOWPLACEMENT();
      placement.length = (uint)Marshal.SizeOf(placement);
      NativeMethods.GetWindowPlacement(handle, ref placement);

      return placement;
    }

    public static Rectangle GetWindowBounds(IntPtr handle)
    {
      NativeStructs.RECT rect;

      rect = new NativeStructs.RECT();
      NativeMethods.GetWindowRect(handle, ref rect);

      return rect.ToRectangle();
    }

    public static IntPtr GetWindowLong(HandleRef handle, NativeConstants.GWL index)
    {
      return IntPtr.Size == 8 ? GetWindowLongPtr64(handle, index) : GetWindowLong32(handle, index);
    }

    public static int HiWord(IntPtr value)
    {
      return unchecked((short)((long)value >> 16));
    }

    public static int LoWord(IntPtr value)
    {
      return unchecked((short)(long)value);
    }

    [DllImport("user32.dll", EntryPoint = "GetWindowLong")]
    private static extern IntPtr GetWindowLong32(HandleRef hWnd, NativeConstants.GWL nIndex);

    [DllImport("user32.dll", EntryPoint = "GetWindowLongPtr")]
    private static extern IntPtr GetWindowLongPtr64(HandleRef hWnd, NativeConstants.GWL nIndex);

    #endregion Methods
  }
}
