/*
 * Immutable value holding the outcome of one profile run: counts of files copied and deleted,
 * bytes processed, and whether any error was recorded. Equality compares all four fields, and the
 * hash code combines the same four values, so equal results hash alike.
 */
using System;
using System.Globalization;

namespace Cyotek.CopyTools
{
  public readonly struct ProfileRunResult : IEquatable<ProfileRunResult>
  {
    private readonly FileSize _bytesCopied;

    private readonly bool _completedWithErrors;

    private readonly long _filesCopied;

    private readonly long _filesDeleted;

    /// <summary>
    /// Wraps the raw byte count in a FileSize, which Equals and GetHashCode then use.
    /// </summary>
    internal ProfileRunResult(long filesCopied, long filesDeleted, long bytesCopied, bool completedWithErrors)
    {
      this._completedWithErrors = completedWithErrors;
      this._filesCopied = filesCopied;
      this._filesDeleted = filesDeleted;
      this._bytesCopied = new FileSize(bytesCopied);
    }

    public FileSize BytesCopied => this._bytesCopied;

    public bool CompletedWithErrors => this._completedWithErrors;

    public long FilesCopied => this._filesCopied;

    public long FilesDeleted => this._filesDeleted;

    public override bool Equals(object obj)
    {
      return obj is ProfileRunResult result && this.Equals(result);
    }

    public override int GetHashCode()
    {
      return ((((17 * 23) + this._filesCopied.GetHashCode()) * 23 + this._filesDeleted.GetHashCode()) * 23 + this._bytesCopied.GetHashCode()) * 23 + this._completedWithErrors.GetHashCode();
    }

    public override string ToString()
    {
      // Counts are formatted with the current culture, so digit grouping in the text follows the
      // thread's locale, while the byte value uses FileSize's own ToString.
      return "Copied: " + this._filesCopied.ToString(CultureInfo.CurrentCulture) + ", Deleted: " + this._filesDeleted.ToString(CultureInfo.CurrentCulture) + ", Bytes: " + this._bytesCopied + ", CompletedWithErrors: " + this._completedWithErrors.ToString(CultureInfo.CurrentCulture);
    }

    public bool Equals(ProfileRunResult other)
    {
      return this._filesCopied == other._filesCopied &&
             this._filesDeleted == other._filesDeleted &&
             this._bytesCopied.Equals(other._bytesCopied) &&
             this._completedWithErrors == other._completedWithErrors;
    }
  }
}
