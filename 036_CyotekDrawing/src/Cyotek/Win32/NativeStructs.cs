using System.Runtime.InteropServices;

namespace Cyotek.Win32
{
  /// <summary>
  /// Windows structures used with <see cref="NativeMethods"/>.
  /// </summary>
  internal static class NativeStructs
  {
    #region Nested Types

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct LogFont
    {
      public int lfHeight;

      public int lfWidth;

      public int lfEscapement;

      public int lfOrientation;

      public int lfWeight;

      public byte lfItalic;

      public byte lfUnderline;

      public byte lfStrikeOut;

      public byte lfCharSet;

      public byte lfOutPrecision;

      public byte lfClipPrecision;

      public byte lfQuality;

      public byte lfPitchAndFamily;

      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
      public string lfFaceName;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct NativeDrawTextParams
    {
      public uint cbSize;

      public int iTabLength;

      public int iLeftMargin;

      public int iRightMargin;

      public uint uiLengthDrawn;
    }

    /// <summary>
    /// A LOGFONT as a class, so <see cref="System.Drawing.Font.ToLogFont(object)"/> can fill it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public class NativeLogFont
    {
      public int lfHeight;

      public int lfWidth;

      public int lfEscapement;

      public int lfOrientation;

      public int lfWeight;

      public byte lfItalic;

      public byte lfUnderline;

      public byte lfStrikeOut;

      public byte lfCharSet;

      public byte lfOutPrecision;

      public byte lfClipPrecision;

      public byte lfQuality;

      public byte lfPitchAndFamily;

      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
      public string lfFaceName;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct NativeRect
    {
      public int Left;

      public int Top;

      public int Right;

      public int Bottom;
    }

    /// <summary>
    /// A COLORREF read byte by byte.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct ThemeProperties
    {
      public byte red;

      public byte green;

      public byte blue;

      public byte reserved;
    }

    #endregion
  }
}
