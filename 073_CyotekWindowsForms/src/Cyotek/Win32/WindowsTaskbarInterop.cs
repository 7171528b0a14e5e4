using System;
using System.Runtime.InteropServices;

namespace Cyotek.Win32
{
  /// <summary>
  /// Calls the shell's taskbar list (ITaskbarList3) for progress and overlay icons.
  /// </summary>
  internal static class WindowsTaskbarInterop
  {
    #region Fields

    private static ITaskbarList3 _taskbar;

    #endregion Fields

    #region Properties

    private static ITaskbarList3 Taskbar
    {
      get
      {
        // the taskbar list (ITaskbarList3) exists from Windows 7 on; elsewhere there is no taskbar progress
        if (_taskbar == null && OS.IsWindows7OrGreater)
        {
          _taskbar = (ITaskbarList3)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("56FDF344-FD6D-11d0-958A-006097C9A090")));
          _taskbar.HrInit();
        }

        return _taskbar;
      }
    }

    #endregion Properties

    #region Methods

    public static void SetOverlayIcon(IntPtr hwnd, IntPtr hIcon, string description)
    {
      Taskbar?.SetOverlayIcon(hwnd, hIcon, description);
    }

    public static void SetProgressState(IntPtr hwnd, int state)
    {
      Taskbar?.SetProgressState(hwnd, state);
    }

    public static void SetProgressValue(IntPtr hwnd, long current, long maximum)
    {
      Taskbar?.SetProgressValue(hwnd, (ulong)current, (ulong)maximum);
    }

    #endregion Methods

    #region Nested Types

    [ComImport]
    [Guid("ea1afb91-9e28-4b86-90e9-9e9f8a5eefaf")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    private interface ITaskbarList3
    {
      void HrInit();

      void AddTab(IntPtr hwnd);

      void DeleteTab(IntPtr hwnd);

      void ActivateTab(IntPtr hwnd);

      void SetActiveAlt(IntPtr hwnd);

      void MarkFullscreenWindow(IntPtr hwnd, [MarshalAs(UnmanagedType.Bool)] bool fFullscreen);

      void SetProgressValue(IntPtr hwnd, ulong ullCompleted, ulong ullTotal);

      void SetProgressState(IntPtr hwnd, int tbpFlags);

      void RegisterTab(IntPtr hwndTab, IntPtr hwndMDI);

      void UnregisterTab(IntPtr hwndTab);

      void SetTabOrder(IntPtr hwndTab, IntPtr hwndInsertBefore);

      void SetTabActive(IntPtr hwndTab, IntPtr hwndMDI, uint dwReserved);

      void ThumbBarAddButtons(IntPtr hwnd, uint cButtons, IntPtr pButton);

      void ThumbBarUpdateButtons(IntPtr hwnd, uint cButtons, IntPtr pButton);

      void ThumbBarSetImageList(IntPtr hwnd, IntPtr himl);

      void SetOverlayIcon(IntPtr hwnd, IntPtr hIcon, [MarshalAs(UnmanagedType.LPWStr)] string pszDescription);
    }

    #endregion Nested Types
  }
}
