/*
 * Win32 flag values: ES_ constants for SetThreadExecutionState and EWX_ constants for
 * ExitWindowsEx, where logoff is zero and the others are single bits.
 */
namespace Cyotek.Win32
{
  /// <summary>
  /// Windows constants used by this library.
  /// </summary>
  internal static class NativeConstants
  {
    #region Constants

    public const uint ES_CONTINUOUS = 0x80000000;

    public const uint EWX_LOGOFF = 0x0;

    public const uint EWX_POWEROFF = 0x8;

    public const uint EWX_REBOOT = 0x2;

    public const uint EWX_SHUTDOWN = 0x1;

    public const uint ES_SYSTEM_REQUIRED = 0x00000001;

    #endregion
  }
}
