/*
 * Opens the Windows Shell properties sheet for a path by filling a SHELLEXECUTEINFO and passing it
 * to ShellExecuteEx.
 */
namespace Cyotek.IO
{
  using System.Runtime.InteropServices;
  using Cyotek.Win32;

  /// <summary>
  /// Manages accessing the Shell UI elements, such as the properties pages.
  /// </summary>
  /// <remarks>http://stackoverflow.com/a/13194219</remarks>
  public static class ShellUi
  {
    #region  Static Methods 

    public static void ShowPropertiesDialog(string fileName)
    {
      NativeStructs.SHELLEXECUTEINFO info;

      info = new NativeStructs.SHELLEXECUTEINFO();
      // cbSize must hold the structure's marshalled size before the call.
      info.cbSize = Marshal.SizeOf(info);
      info.lpVerb = "Properties";
      info.lpFile = fileName;
      info.nShow = (int)NativeConstants.SW.SW_SHOW;
      // SEE_MASK_INVOKEIDLIST makes the shell run the "Properties" verb through the item's context
      // menu handlers, which opens the properties sheet.
      info.fMask = (uint)NativeConstants.SEE_MASK.SEE_MASK_INVOKEIDLIST;

      NativeMethods.ShellExecuteEx(ref info);
    }

    #endregion
  }
}
