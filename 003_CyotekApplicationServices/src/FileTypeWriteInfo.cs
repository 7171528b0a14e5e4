using System;

namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Describes write support for a file type
  /// </summary>
  public struct FileTypeWriteInfo : IEquatable<FileTypeWriteInfo>
  {
    #region Fields

    /// <summary>
    /// Describes write support with the lowest priority
    /// </summary>
    public static readonly FileTypeWriteInfo CannotWrite = new FileTypeWriteInfo(false, 255);

    /// <summary>
    /// Describes the highest priority write and write support
    /// </summary>
    public static readonly FileTypeWriteInfo PreferredWrite = new FileTypeWriteInfo(true, 255);

    /// <summary>
    /// Describes the normal write and write support
    /// </summary>
    public static readonly FileTypeWriteInfo SecondaryWrite = new FileTypeWriteInfo(true, 0);

    /// <summary>
    /// default(FileTypeWriteInfo) has CanWrite false and priority 0, which does not equal
    /// CannotWrite.
    /// </summary>
    private readonly bool _canWrite;

    /// <summary>
    /// A byte limits the priority to 0 to 255; the predefined values use both ends of that range.
    /// </summary>
    private readonly byte _priority;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="FileTypeWriteInfo" /> struct.
    /// </summary>
    /// <param name="canWrite">if set to <c>true</c> the file can be written.</param>
    /// <param name="priority">The priority of the write support. Higher values will be preferred over lower values.</param>
    public FileTypeWriteInfo(bool canWrite, byte priority)
    {
      _canWrite = canWrite;
      _priority = priority;
    }

    #endregion

    #region Instance Properties

    /// <summary>
    /// Gets a value indicating whether the file type can be written.
    /// </summary>
    /// <value><c>true</c> if this instance can write; otherwise, <c>false</c>.</value>
    public bool CanWrite
    {
      get { return _canWrite; }
    }

    /// <summary>
    /// Gets the priority of the write support. Higher values will be preferred over lower values.
    /// </summary>
    /// <value>The priority.</value>
    public byte Priority
    {
      get { return _priority; }
    }

    #endregion

    #region Implemented Interfaces

    #region IEquatable<FileTypeWriteInfo>

    /// <summary>
    /// Indicates whether the current object is equal to another object of the same type.
    /// </summary>
    /// <param name="other">An object to compare with this object.</param>
    /// <returns>
    /// true if the current object is equal to the <paramref name="other" /> parameter; otherwise, false.
    /// </returns>
    public bool Equals(FileTypeWriteInfo other)
    {
      // Equal only when both CanWrite and Priority match, so CannotWrite and PreferredWrite differ
      // even though both use priority 255.
      return other._canWrite == _canWrite && other._priority == _priority;
    }

    #endregion

    #endregion

    #region Methods

    /// <summary>
    /// Serves as a hash function for a particular type. <see cref="M:System.Object.GetHashCode" /> is suitable for use
    /// in hashing algorithms and data structures like a hash table.
    /// </summary>
    /// <returns>
    /// A hash code for the current <see cref="T:System.Object" />.
    /// </returns>
    public override int GetHashCode()
    {
      // Same scheme as FileTypeReadInfo. For example (true, 255) gives (391 + 1) * 23 + 255 =
      // 9271, and (false, 0) gives 391 * 23 = 8993.
      return ((17 * 23) + _canWrite.GetHashCode()) * 23 + _priority.GetHashCode();
    }

    #endregion
  }
}
