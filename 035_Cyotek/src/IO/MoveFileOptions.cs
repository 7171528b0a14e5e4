using System;

namespace Cyotek.IO
{
  /// <summary>
  /// Specifies options when performing a file move operation.
  /// </summary>
  [Flags]
  public enum MoveFileOptions
  {
    /// <summary>
    /// Zero requests a plain move. The bit value 1 &lt;&lt; 2 is left unassigned in this set.
    /// </summary>
    None = 0,

    /// <summary>
    /// Over write the file.
    /// </summary>
    Overwrite = 1 << 0,

    /// <summary>
    /// Simulate a copy operation.
    /// </summary>
    Simulate = 1 << 1,

    /// <summary>
    /// The function does not return until the file has actually been moved on the disk.
    /// </summary>
    WaitForFlush = 1 << 3,

    // the Windows MOVEFILE_* names of the same flags
    ReplaceExisting = Overwrite,
    CopyAllowed = Simulate,
    WriteThrough = WaitForFlush
  }
}
