using System;
using System.Runtime.InteropServices;

namespace Cyotek.Win32
{
  /// <summary>
  /// P/Invoke declarations of the Windows calls this library makes.
  /// </summary>
  internal static class NativeMethods
  {
    #region Externals

    [DllImport("uxtheme.dll", ExactSpelling = true)]
    public static extern int CloseThemeData(IntPtr hTheme);

    [DllImport("gdi32.dll")]
    public static extern IntPtr CreateFontIndirect([In, MarshalAs(UnmanagedType.LPStruct)] NativeStructs.NativeLogFont lplf);

    [DllImport("gdi32.dll")]
    [return: MarshalAs(UnmanagedType.Bool)]
    public static extern bool DeleteObject(IntPtr hObject);

    [DllImport("user32.dll", CharSet = CharSet.Unicode)]
    public static extern int DrawTextEx(IntPtr hdc, string lpchText, int cchText, ref NativeStructs.NativeRect lprc, uint dwDTFormat, ref NativeStructs.NativeDrawTextParams lpDTParams);

    [DllImport("user32.dll")]
    public static extern IntPtr GetDC(IntPtr hWnd);

    [DllImport("user32.dll")]
    public static extern IntPtr GetDesktopWindow();

    [DllImport("gdi32.dll")]
    public static extern int GetDeviceCaps(IntPtr hdc, int nIndex);

    [DllImport("uxtheme.dll", ExactSpelling = true)]
    public static extern int GetThemeColor(IntPtr hTheme, int iPartId, int iStateId, int iPropId, out NativeStructs.ThemeProperties pColor);

    [DllImport("uxtheme.dll", ExactSpelling = true, CharSet = CharSet.Unicode)]
    public static extern int GetThemeFont(IntPtr hTheme, IntPtr hdc, int iPartId, int iStateId, int iPropId, out NativeStructs.LogFont pFont);

    [DllImport("uxtheme.dll", ExactSpelling = true, CharSet = CharSet.Unicode)]
    public static extern IntPtr OpenThemeData(IntPtr hWnd, string pszClassList);

    [DllImport("user32.dll")]
    public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

    [DllImport("gdi32.dll")]
    public static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);

    [DllImport("gdi32.dll")]
    public static extern int SetBkColor(IntPtr hdc, int crColor);

    [DllImport("gdi32.dll")]
    public static extern int SetBkMode(IntPtr hdc, NativeConstants.ItemState iBkMode);

    [DllImport("gdi32.dll")]
    public static extern int SetTextColor(IntPtr hdc, int crColor);

    #endregion
  }
}
