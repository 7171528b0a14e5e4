using System;

namespace Cyotek.IO
{
  /// <summary>
  /// Specifies options when performing a file copy operation.
  /// </summary>
  [Flags]
  public enum CopyFileOptions
  {
    /// <summary>
    /// Zero requests a plain copy. The bit value 1 &lt;&lt; 2 is not defined in this set.
    /// </summary>
    None = 0,

    /// <summary>
    /// The request fails to copy the destination file already exists. When using this flag the callback is never called. 
    /// </summary>
    FailIfDestinationExists = 1 << 0,

    /// <summary>
    /// The copy operation is restartable. 
    /// </summary>
    Restartable = 1 << 1,

    /// <summary>
    /// Value is 8, kept distinct from the other flags so they can be combined.
    /// </summary>
    AllowDecryptedDestination = 1 << 3,

    // the Windows COPY_FILE_* name of the same flag
    FailIfExists = FailIfDestinationExists
  }
}
