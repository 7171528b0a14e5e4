/*
 * Thin wrappers that turn NativeMethods results into managed values. They also split packed
 * message parameters into signed 16-bit halves.
 */
using System;
using System.Text;

namespace Cyotek.Win32
{
  /// <summary>
  /// Window helpers over <see cref="NativeMethods"/>: class names, packed message coordinates and
  /// the shell's recent documents.
  /// </summary>
  internal static class Win32Interop
  {
    #region Constants

    /// <summary>
    /// This flag marks pv as a wide-character path, matching the Unicode import.
    /// </summary>
    private const uint SHARD_PATHW = 0x00000003;

    #endregion

    #region Methods

    public static void AddRecentFile(string fileName)
    {
      NativeMethods.SHAddToRecentDocs(SHARD_PATHW, fileName);
    }

    public static string GetWindowClassName(IntPtr handle)
    {
      StringBuilder name;

      name = new StringBuilder(256);

      // A zero handle or a failed call gives an empty string. Class names are read into a buffer
      // of up to 256 characters.
      return handle != IntPtr.Zero && NativeMethods.GetClassName(handle, name, name.Capacity) != 0 ? name.ToString() : string.Empty;
    }

    public static int HiWord(IntPtr value)
    {
      // Casting to short sign-extends the result: for 0xFFFF0010 the high word is -1 and the low
      // word is 16, so negative coordinates survive.
      return unchecked((short)((long)value >> 16));
    }

    public static int LoWord(IntPtr value)
    {
      return unchecked((short)(long)value);
    }

    #endregion
  }
}
