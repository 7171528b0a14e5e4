using System;

namespace Cyotek.Win32
{
  /// <summary>
  /// Windows constants the client reads.
  /// </summary>
  internal static class NativeConstants
  {
    #region Nested Types

    [Flags]
    public enum ENDSESSION
    {
      CloseApp = 0x1,

      Critical = 0x40000000,

      Logoff = unchecked((int)0x80000000)
    }

    #endregion
  }
}
