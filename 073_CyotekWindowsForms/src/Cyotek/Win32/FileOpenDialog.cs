using System.Runtime.InteropServices;

namespace Cyotek.Win32
{
  /// <summary>
  /// The shell's FileOpenDialog coclass.
  /// </summary>
  [ComImport]
  [Guid("DC1C5A9C-E88A-4dde-A5A1-60F82A20AEF7")]
  internal class FileOpenDialog
  {
  }
}
