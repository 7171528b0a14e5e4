using System;

namespace Cyotek.IO
{
  /// <summary>
  /// Specifies the options when performing a file operation using the shell-supplied routines.
  /// </summary>
  [Flags]
  public enum ShellOperationFlags
  {
    /// <summary>
    /// Values are combinable bit flags. Several depend on each other, as the ShowNukeWarning note
    /// explains. They are distinct powers of two so a bitwise OR never collides; 0x0004 through
    /// 0x4000 leave gaps that are not given names here.
    /// </summary>
    None = 0,

    /// <summary>
    /// Display no UI or error messages. 
    /// </summary>
    Silent = 0x0004,

    /// <summary>
    /// Automatically answer Yes to any confirmation dialogs that might be displayed.
    /// </summary>
    NoConfirmation = 0x0010,

    /// <summary>
    /// Respect the recycle bin, if the file being operated on is able to be put into the recycle bin.
    /// </summary>
    UseRecycleBin = 0x0040,

    /// <summary>
    /// Display the simple progress dialog box and suppress all error-reporting.
    /// </summary>
    SimpleProgress = 0x0100,

    /// <summary>
    /// Do not ask the user to confirm the creation of a new directory if the operation requires one to be created.
    /// </summary>
    NoCreateDirectoryConfirmation = 0x0200,

    /// <summary>
    /// Do not display a user interface if an error occurs. 
    /// </summary>
    NoErrorUi = 0x0400,

    /// <summary>
    /// Do not copy the security attributes of the source file to the target file. The target file uses the security attributes of its parent directory.
    /// </summary>
    DoNotCopySecurityAttributes = 0x0800,

    /// <summary>
    /// Forces the operation to be performed non-recursively in a wild-card (FILENAME.*) file copy.
    /// </summary>
    NoRecursion = 0x1000,

    /// <summary>
    /// Display a warning if an attempt is made to delete or overwrite a file. This behavior does not replace the use of the FOF_NOCONFIRMATION flag; instead it works in conjunction with that flag. 
    /// </summary>
    ShowNukeWarning = 0x4000,

    // names used by the CopyTools local end point (031)
    AllowUndo = UseRecycleBin,

    NoConfirmMkDir = NoCreateDirectoryConfirmation,

    NoErrorUI = NoErrorUi,

    NoCopySecurityAttributes = DoNotCopySecurityAttributes,

    // names the crawler UI (077) uses for these values
    WantNukeWarning = ShowNukeWarning
  }
}
