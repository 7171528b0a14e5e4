/*
 * Binds the Win32 GetDiskFreeSpaceEx function through P/Invoke to read disk space.
 */
using System;
using System.Runtime.InteropServices;
namespace Cyotek.Web.Crawler
{
    static class DiskSpaceNative
    {
        #region Interface

        /// <summary>
        /// On false, Marshal.GetLastWin32Error gives the cause, since SetLastError is set.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint="GetDiskFreeSpaceEx", CharSet=CharSet.Auto, SetLastError=true, BestFitMapping=false)]
        public static extern Boolean GetDiskFreeSpaceEx(String directoryName, out Int64 freeBytesAvailable, out Int64 totalNumberOfBytes, out Int64 totalNumberOfFreeBytes);

        #endregion
    }
}
