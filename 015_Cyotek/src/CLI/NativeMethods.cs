/*
 * Imports kernel32's GetConsoleWindow, which returns the handle of the process's console window.
 */
using System;
using System.Runtime.InteropServices;

namespace Cyotek.CLI
{
  internal static class NativeMethods
  {
    #region Methods

    [DllImport("kernel32.dll")]
    public static extern IntPtr GetConsoleWindow();

    #endregion
  }
}
