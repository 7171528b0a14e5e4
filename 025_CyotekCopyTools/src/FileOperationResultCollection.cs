using Cyotek.Collections;

namespace Cyotek.CopyTools
{
  /// <summary>
  /// Represents a collection of <see cref="FileOperationResult"/>.
  /// </summary>
  public sealed class FileOperationResultCollection : Collection<FileOperationResult>
  {
    #region  Constructors

    /// <summary>
    /// Adds nothing beyond the base collection apart from a named type for results.
    /// </summary>
    public FileOperationResultCollection()
    {
    }

    #endregion
  }
}
