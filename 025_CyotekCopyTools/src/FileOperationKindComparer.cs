using System.Collections.Generic;

namespace Cyotek.CopyTools
{
  /// <summary>
  /// Orders file operations so that directory deletions are processed last, deepest first.
  /// </summary>
  internal sealed class FileOperationKindComparer : IComparer<FileOperation>
  {
    public static readonly FileOperationKindComparer Instance = new FileOperationKindComparer();

    #region Methods

    /// <summary>
    /// A positive result places x after y. A zero result leaves the order to the next comparer in
    /// the chain.
    /// </summary>
    public int Compare(FileOperation x, FileOperation y)
    {
      bool reversed;
      int result;

      // evaluate a file against a directory from the directory's side
      if (x.Type == FileSystemObjectType.File && y.Type == FileSystemObjectType.Directory)
      {
        // Puts the directory in x for a file/directory pair and flips the sign at the end. That
        // way Compare(a, b) and Compare(b, a) give opposite results for such pairs.
        FileOperation swap;

        swap = x;
        x = y;
        y = swap;
        reversed = true;
      }
      else
      {
        reversed = false;
      }

      // A directory deletion sorts after any file and after any directory operation that is not a
      // deletion.
      if (x.Type == FileSystemObjectType.Directory && x.Operation == Operation.Delete && (y.Type == FileSystemObjectType.File || y.Operation != Operation.Delete))
      {
        result = 1;
      }
      else if (x.Type == FileSystemObjectType.Directory && y.Type == FileSystemObjectType.Directory && x.Operation == Operation.Delete && y.Operation == Operation.Delete)
      {
        // deeper directories are removed before their parents
        result = -string.CompareOrdinal(x.Source, y.Source);
      }
      else
      {
        result = 0;
      }

      if (reversed)
      {
        result = -result;
      }

      return result;
    }

    #endregion
  }
}
