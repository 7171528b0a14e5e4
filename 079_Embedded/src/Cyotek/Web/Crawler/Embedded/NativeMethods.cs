/*
 * Declares a Unicode P/Invoke binding to the WinINet InternetGetCookieEx function, which reads
 * cookie data for a URL into a caller-supplied StringBuilder whose size is passed by ref, together
 * with a flags enum for its dwFlags argument. SetLastError lets callers read the Win32 error with
 * Marshal.GetLastWin32Error after a false return.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Cyotek.Web.Crawler.Embedded
{
  internal static class NativeMethods
  {
    public const int Limit = 122;

    #region Imports

    /// <summary>
    ///   SEE: https://msdn.microsoft.com/en-us/library/windows/desktop/aa384715%28v=vs.85%29.aspx
    /// </summary>
    [DllImport("wininet.dll", CharSet = CharSet.Unicode, SetLastError = true)]
    public static extern bool InternetGetCookieEx(string url,
                                                  string cookieName,
                                                  StringBuilder cookieData,
                                                  ref uint pchCookieData,
                                                  CookieFlags dwFlags,
                                                  IntPtr lpReserved);

    #endregion

    /// <summary>
    /// [Flags] lets these values be combined with bitwise OR. Each member is a single bit, and
    /// HttpOnly is 0x2000.
    /// </summary>
    [Flags]
    public enum CookieFlags
    {
      Flag1 = 0x00000001,

      Flag2 = 0x00000002,

      Flag3 = 0x00000010,

      Flag4 = 0x00000020,

      Flag5 = 0x00000040,

      Flag6 = 0x00000080,

      Flag7 = 0x00000100,

      Flag8 = 0x00000200,

      Flag9 = 0x00000400,

      Flag10 = 0x00000800,

      Flag11 = 0x00001000,

      HttpOnly = 0x00002000
    }
  }
}
