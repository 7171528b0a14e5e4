using System;

namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Describes read support for a file type
  /// </summary>
  public struct FileTypeReadInfo : IEquatable<FileTypeReadInfo>
  {
    #region Fields

    /// <summary>
    /// Describes read support with the lowest priority
    /// </summary>
    public static readonly FileTypeReadInfo CannotRead = new FileTypeReadInfo(false, 255);

    /// <summary>
    /// Describes the highest priority read and write support
    /// </summary>
    public static readonly FileTypeReadInfo PreferredReadWrite = new FileTypeReadInfo(true, 255);

    /// <summary>
    /// Describes a higher priority than <see cref="SecondaryRead" />
    /// </summary>
    public static readonly FileTypeReadInfo PreferredRead = new FileTypeReadInfo(true, 200);

    /// <summary>
    /// Describes the normal read and write support
    /// </summary>
    public static readonly FileTypeReadInfo SecondaryRead = new FileTypeReadInfo(true, 0);

    /// <summary>
    /// default(FileTypeReadInfo) has CanRead false and priority 0, which does not equal CannotRead.
    /// </summary>
    private readonly bool _canRead;

    /// <summary>
    /// A byte limits the priority to 0 to 255; the predefined values use both ends of that range.
    /// </summary>
    private readonly byte _priority;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="FileTypeReadInfo" /> struct.
    /// </summary>
    /// <param name="canRead">if set to <c>true</c> the file can be read.</param>
    /// <param name="priority">The priority of the read support. Higher values will be preferred over lower values.</param>
    public FileTypeReadInfo(bool canRead, byte priority)
    {
      _canRead = canRead;
      _priority = priority;
    }

    #endregion

    #region Instance Properties

    /// <summary>
    /// Gets a value indicating whether the file type can be read.
    /// </summary>
    /// <value><c>true</c> if this instance can read; otherwise, <c>false</c>.</value>
    public bool CanRead
    {
      get { return _canRead; }
    }

    /// <summary>
    /// Gets the priority of the read support. Higher values will be preferred over lower values.
    /// </summary>
    /// <value>The priority.</value>
    public byte Priority
    {
      get { return _priority; }
    }

    #endregion

    #region Implemented Interfaces

    #region IEquatable<FileTypeReadInfo>

    /// <summary>
    /// Indicates whether the current object is equal to another object of the same type.
    /// </summary>
    /// <param name="other">An object to compare with this object.</param>
    /// <returns>
    /// true if the current object is equal to the <paramref name="other" /> parameter; otherwise, false.
    /// </returns>
    public bool Equals(FileTypeReadInfo other)
    {
      // Equal only when both CanRead and Priority match, so CannotRead and PreferredReadWrite
      // differ even though both use priority 255.
      return other._canRead == _canRead && other._priority == _priority;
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
      // Mixes both fields so values that differ in either one usually hash apart. For example
      // (true, 200) gives (391 + 1) * 23 + 200 = 9216, and (false, 255) gives 391 * 23 + 255 =
      // 9248.
      return ((17 * 23) + _canRead.GetHashCode()) * 23 + _priority.GetHashCode();
    }

    #endregion
  }
}
