using Cyotek.Collections;
using System;
using System.Collections.Generic;
using System.IO;
using Path = Cyotek.IO.Path;

namespace Cyotek.CopyTools
{
  /// <summary>
  /// Base class for file system entries.
  /// </summary>
  public abstract class FileEntryBase
  {
    private FileAttributes _attributes;

    private DateTime _creationTimeUtc;

    private bool _exists;

    private DateTime _lastAccessTimeUtc;

    private DateTime _lastWriteTimeUtc;

    private string _name;

    private DirectoryEntry _parent;

    private bool _refreshRequired;

    /// <summary>
    /// Gets the directory separator character used in paths.
    /// </summary>
    protected virtual char DirectorySeparator => '/';

    /// <summary>
    /// New entries start stale, so the first read of any cached value calls Refresh.
    /// </summary>
    protected FileEntryBase()
      => this._refreshRequired = true;

    protected FileEntryBase(DirectoryEntry parent, string name)
      : this()
    {
      // Names are checked only when there is a parent, so a root entry may carry a full path such
      // as "C:/" as its name.
      if (parent != null && !string.IsNullOrEmpty(name) && name.IndexOfAny(Path.DirectorySeparators) != -1)
        throw new ArgumentException("Name can not contain path information.", nameof(name));

      this._parent = parent;
      this._name = name;
    }

    /// <summary>
    /// Gets or sets the attributes associated with the current file system entry.
    /// </summary>
    /// <value>A combination of <see cref="FileAttributes" /> values.</value>
    public FileAttributes Attributes
    {
      // Setting a value does not clear the refresh flag, so a later read may still call Refresh
      // first.
      get
      {
        if (this._refreshRequired)
          this.Refresh();
        return this._attributes;
      }
      set => this._attributes = value;
    }

    /// <summary>
    /// Gets an object that represents the creation time of the current file system entry.
    /// </summary>
    /// <returns>A <see cref="T:System.DateTime" /> structure that is set to the creation date and time for the current file system entry; this value is expressed in local time.</returns>
    public DateTime CreationTime => this.CreationTimeUtc.ToLocalTime();

    /// <summary>
    /// Gets or sets the creation time in coordinated universal time (UTC) of the current file system entry.
    /// </summary>
    /// <returns>A <see cref="T:System.DateTime" /> structure that is set to the creation date and time for the current file system entry; this value is expressed in UTC time.</returns>
    public DateTime CreationTimeUtc
    {
      get
      {
        if (this._refreshRequired)
          this.Refresh();
        return this._creationTimeUtc;
      }
      set => this._creationTimeUtc = value;
    }

    /// <summary>
    /// Gets or sets the <see cref="DirectoryEntry" /> associated with this entry.
    /// </summary>
    /// <value>A <see cref="DirectoryEntry" /> instance.</value>
    public DirectoryEntry Directory
    {
      get => this._parent;
      set => this._parent = value;
    }

    /// <summary>
    /// Gets the name of the directory associated with this entry.
    /// </summary>
    /// <value>The name of the directory.</value>
    public string DirectoryName
    {
      // Builds the path by walking up the parent chain and inserting each name at the front. An
      // empty or null name adds just a separator. The result always ends with a separator unless
      // it is empty. Example: the chain "" > "home" > "docs" gives "/home/docs/".
      get
      {
        DirectoryEntry parent;
        string name;
        var builder = StringBuilderCache.Acquire();
        char sep;

        sep = this.DirectorySeparator;

        parent = this._parent;
        // No cycle check is made, so a parent chain that loops back on itself would never end.
        while (parent != null)
        {
          name = parent.Name;
          if (string.IsNullOrEmpty(name))
            builder.Insert(0, sep);
          else
          {
            // A name that already ends with the separator, such as a root like "C:/", gets no
            // second one.
            if (name[name.Length - 1] != sep)
              builder.Insert(0, sep);

            builder.Insert(0, name);
          }
          parent = parent.Directory;
        }

        if (builder.Length > 0 && builder[builder.Length - 1] != this.DirectorySeparator)
          builder.Append(this.DirectorySeparator);

        return StringBuilderCache.ToStringAndRelease(builder);
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance exists on disk.
    /// </summary>
    /// <value><b>true</b> if this instance exists on disk; otherwise, <b>false</b>.</value>
    public bool Exists
    {
      get
      {
        if (this._refreshRequired)
          this.Refresh();
        return this._exists;
      }
      set => this._exists = value;
    }

    /// <summary>
    /// Gets an entry that contains the fully qualified path of this file system entry.
    /// </summary>
    /// <value>The absolute path to this file system entry, in the native format of the current platform.</value>
    public string FullPath
    {
      get
      {
        string directoryName;
        char separator;
        string result;

        directoryName = this.DirectoryName;
        separator = this.DirectorySeparator;

        // An entry with no parents, or one whose name is exactly the separator, returns its name
        // alone. Otherwise it returns, for example, "/home/docs/" + "a.txt" = "/home/docs/a.txt".
        if (string.IsNullOrEmpty(directoryName) || (this._name != null && this._name.Length == 1 && this._name[0] == separator))
          result = this._name;
        else if (directoryName[directoryName.Length - 1] == separator)
          result = directoryName + this._name;
        else
          result = string.Concat(directoryName, separator.ToString(), this._name);

        return result;
      }
    }

    /// <summary>
    /// Gets a value indicating whether this instance refers to a directory.
    /// </summary>
    /// <value><b>true</b> if this instance is a directory; otherwise, <b>false</b>.</value>
    public bool IsDirectory => (this.Attributes & FileAttributes.Directory) != 0;

    public DateTime LastAccessTime => this.LastAccessTimeUtc.ToLocalTime();

    public DateTime LastAccessTimeUtc
    {
      get
      {
        if (this._refreshRequired)
          this.Refresh();
        return this._lastAccessTimeUtc;
      }
      set => this._lastAccessTimeUtc = value;
    }

    public DateTime LastWriteTime => this.LastWriteTimeUtc.ToLocalTime();

    public DateTime LastWriteTimeUtc
    {
      get
      {
        if (this._refreshRequired)
          this.Refresh();
        return this._lastWriteTimeUtc;
      }
      set => this._lastWriteTimeUtc = value;
    }

    /// <summary>
    /// Gets or sets the name of this file system entry.
    /// </summary>
    /// <value>The name of this file system entry, without the full path information.</value>
    public string Name
    {
      get => this._name;
      set => this._name = value;
    }

    /// <summary>
    /// Gets or sets a value indicating whether a this instance needs to refresh itself.
    /// </summary>
    /// <value>A value indicating whether this instance needs to refresh itself.</value>
    protected bool RefreshRequired
    {
      get => this._refreshRequired;
      set => this._refreshRequired = value;
    }

    /// <summary>
    /// Returns the absolute path of this entry.
    /// </summary>
    /// <returns>The value of <see cref="FullPath" />.</returns>
    public sealed override string ToString()
    {
      return this.FullPath;
    }

    /// <summary>
    /// Derived types that load real data must either call this or clear RefreshRequired themselves.
    /// Otherwise every read calls Refresh again.
    /// </summary>
    protected virtual void Refresh()
      => this._refreshRequired = false;
  }

  /// <summary>
  /// Provides storage for a collection of <see cref="FileEntry" /> instances.
  /// </summary>
  public class FileEntryCollection : FileEntryCollectionBase<FileEntry>
  {
    #region Constructors

    public FileEntryCollection() : base()
    {
    }

    #endregion
  }

  /// <summary>
  /// Provides storage for a collection of <see cref="FileEntryBase" /> instances.
  /// </summary>
  /// <typeparam name="T"></typeparam>
  public abstract class FileEntryCollectionBase<T> : Collection<T>
    where T : FileEntryBase
  {
    /// <summary>
    /// This is a linear, case-insensitive ordinal search, and the first match wins if names repeat.
    /// It returns null when nothing matches. A null name matches an item whose Name is null.
    /// </summary>
    public T this[string name]
    {
      get
      {
        IList<T> items;
        T item;
        T value;

        items = this.Items;
        item = null;
        value = null;
        for (int i = 0; i < items.Count; i++)
        {
          item = items[i];

          if (string.Equals(item.Name, name, StringComparison.OrdinalIgnoreCase))
          {
            value = item;
            break;
          }
        }

        return value;
      }
    }

    #region Public Methods

    public bool Contains(string name)
    {
      return this.IndexOf(name) != -1;
    }

    /// <summary>
    /// Uses the same case-insensitive ordinal match as the indexer and returns -1 when there is no
    /// match.
    /// </summary>
    public int IndexOf(string name)
    {
      IList<T> items;
      int index;

      index = -1;
      items = this.Items;

      for (int i = 0; i < items.Count; i++)
      {
        if (string.Equals(items[i].Name, name, StringComparison.OrdinalIgnoreCase))
        {
          index = i;
          break;
        }
      }

      return index;
    }

    /// <summary>
    /// Removes only the first item with a matching name.
    /// </summary>
    public bool Remove(string name)
    {
      int index;

      index = this.IndexOf(name);

      if (index != -1)
      {
        this.RemoveAt(index);
      }

      return index != -1;
    }

    /// <summary>
    /// This depends on the indexer returning null for a missing name.
    /// </summary>
    public bool TryGetValue(string name, out T value)
    {
      value = this[name];

      return value != null;
    }

    #endregion
  }

  internal static class FileEntryExtensions
  {
    #region Methods

    /// <summary>
    /// Returns true when the source was written later than the target, after both times are cut to
    /// the given precision. Cutting stops sub-second or sub-minute differences from counting.
    /// </summary>
    public static bool IsOlderThanSource(this FileEntryBase source, FileEntryBase target, TruncateDateTimeComponent precision)
    {
      return source.LastWriteTimeUtc.Truncate(precision) > target.LastWriteTimeUtc.Truncate(precision);
    }

    /// <summary>
    /// Returns true when the source was written earlier than the target, at the given precision.
    /// Equal truncated times give false from both methods.
    /// </summary>
    public static bool IsSourceNewerThanTarget(this FileEntryBase source, FileEntryBase target, TruncateDateTimeComponent precision)
    {
      return source.LastWriteTimeUtc.Truncate(precision) < target.LastWriteTimeUtc.Truncate(precision);
    }

    #endregion
  }

  /// <summary>
  /// Handles the inclusion/exclusion of validating if a path should be included in operations, based on user
  /// settings.
  /// </summary>
  public class FileInclusionService
  {
    private readonly char _directorySeparator;

    private readonly ICopyToolsAppSettings _globalSettings;

    private readonly Profile _profile;

    private string[] _exclusionDirectoryFilters;

    private string[] _exclusionFileFilters;

    private string[] _inclusionDirectoryFilters;

    private string[] _inclusionFileFilters;

    private WildcardPatternMatcher _patternMatcher;

    /// <summary>
    /// Initializes a new instance of the <see cref="FileInclusionService" /> class.
    /// </summary>
    /// <param name="profile">The settings block with local configuration.</param>
    /// <param name="settings">The settings block with global settings.</param>
    /// <param name="directorySeparator">The directory separator character.</param>
    public FileInclusionService(Profile profile, ICopyToolsAppSettings settings, char directorySeparator)
    {
      this._profile = profile;
      this._directorySeparator = directorySeparator;
      this._patternMatcher = new WildcardPatternMatcher();
      this._globalSettings = settings;
      // Filters are computed once here. Later changes to the profile or global settings are not
      // seen by this instance.
      this.UpdateInclusionAndExclusionFilters();
    }

    #region Methods

    /// <summary>
    /// Local filters come first and global ones are added after them. Global filters are used only
    /// when the profile asks for them and the list is non-empty. The combined list is then split
    /// into file and directory patterns.
    /// </summary>
    private void GetCombinedFilters(ref string[] fileFilters, ref string[] directoryFilters, FilterCollection localFilters, bool useGlobalFilters, string[] globalFilters)
    {
      bool local;

      local = useGlobalFilters;

      if (local && globalFilters != null && globalFilters.Length > 0)
      {
        // combine local and global
        FilterCollection combined;

        combined = new FilterCollection();

        combined.AddRange(localFilters);
        combined.TryAddRange(globalFilters);

        localFilters = combined;
      }

      fileFilters = FileSystemFiltering.GetFileFilters(localFilters);
      directoryFilters = FileSystemFiltering.GetDirectoryFilters(localFilters);
    }

    private bool IsMatch(string[] filters, string name)
    {
      return !ArrayExtensions.IsEmpty(filters) && this._patternMatcher.IsMatch(name, filters, true);
    }

    private bool IsMatchOrEmpty(string[] filters, string name)
    {
      return ArrayExtensions.IsEmpty(filters) || this._patternMatcher.IsMatch(name, filters, true);
    }

    /// <summary>
    /// Tests whether the given file matches the include/exclude filters specified on this instance.
    /// </summary>
    /// <param name="inclusionFilters">The inclusion filters to test against.</param>
    /// <param name="exclusionFilters">The exclusion filters to test against.</param>
    /// <param name="name">The name of the file or directory to be tested.</param>
    /// <returns><b>true</b> if file matches the filters; otherwise, <b>false</b>.</returns>
    private bool ShouldIncludeSourceFileImpl(string[] inclusionFilters, string[] exclusionFilters, string name)
    {
      bool included;
      bool excluded;

      // An empty inclusion list includes everything.
      included = this.IsMatchOrEmpty(inclusionFilters, name);
      // An empty exclusion list excludes nothing. When a name is both included and excluded,
      // exclusion wins.
      excluded = this.IsMatch(exclusionFilters, name);

      return included && !excluded;
    }

    /// <summary>
    /// Directory filters always run first. File filters run only for files, so a directory is never
    /// rejected by a file pattern.
    /// </summary>
    private bool ShouldIncludeSourcePathImpl(string path, string name, bool isDirectory)
    {
      bool result;

      result = this.ShouldIncludeSourceFileImpl(this._inclusionDirectoryFilters, this._exclusionDirectoryFilters, path);

      if (result && !isDirectory)
      {
        result = this.ShouldIncludeSourceFileImpl(this._inclusionFileFilters, this._exclusionFileFilters, name);
      }

      return result;
    }

    /// <summary>
    /// Updates the internal state with the latest filters.
    /// </summary>
    private void UpdateInclusionAndExclusionFilters()
    {
      // A null settings object gives null global filters, so only the profile's own filters apply.
      this.GetCombinedFilters(ref this._inclusionFileFilters, ref this._inclusionDirectoryFilters, this._profile.InclusionFilters, this._profile.UseGlobalInclusionFilters, this._globalSettings?.InclusionFilters);
      this.GetCombinedFilters(ref this._exclusionFileFilters, ref this._exclusionDirectoryFilters, this._profile.ExclusionFilters, this._profile.UseGlobalExclusionFilters, this._globalSettings?.ExclusionFilters);
    }

    /// <summary>
    /// Indicates if the specified directory should be included in the operation.
    /// </summary>
    /// <param name="directoryName">The tested directory path.</param>
    /// <returns><b>true</b> if the directory should be included in the operation; otherwise, <b>false</b>.</returns>
    public bool ShouldIncludeSourceDirectory(string directoryName)
    {
      // The directory is judged only by its parent path, with a separator added, against the
      // directory filters. The name argument is ignored because isDirectory is true. For example,
      // "/home/docs" is tested as "/home/".
      return this.ShouldIncludeSourcePathImpl(Path.GetDirectoryName(directoryName).AppendIfMissing(this._directorySeparator), Path.GetFileName(directoryName), true);
    }

    /// <summary>
    /// Indicates if the specified file should be included in the operation.
    /// </summary>
    /// <param name="entry">The tested file or directory.</param>
    /// <returns><b>true</b> if the file should be included in the operation; otherwise, <b>false</b>.</returns>
    public bool ShouldIncludeSourceFile(FileEntryBase entry)
    {
      // Unlike the string overloads, this tests the entry's own full path against the directory
      // filters, so a directory entry is matched on its own path and not its parent's.
      return this.ShouldIncludeSourcePathImpl(entry.FullPath.AppendIfMissing(this._directorySeparator), entry.Name, entry.IsDirectory);
    }

    /// <summary>
    /// Indicates if the specified file should be included in the operation.
    /// </summary>
    /// <param name="fileName">The tested file or directory path.</param>
    /// <returns><b>true</b> if the file should be included in the operation; otherwise, <b>false</b>.</returns>
    public bool ShouldIncludeSourceFile(string fileName)
    {
      // The parent path is tested against the directory filters. The name alone is tested against
      // the file filters, and only if the directory test passes.
      return this.ShouldIncludeSourcePathImpl(Path.GetDirectoryName(fileName).AppendIfMissing(this._directorySeparator), Path.GetFileName(fileName), false);
    }

    #endregion
  }

  /// <summary>
  /// Defines a single file system operation.
  /// </summary>
  public readonly struct FileOperation : IEquatable<FileOperation>
  {
    #region Constants

    /// <summary>
    /// Has no source, destination or type, and a size of zero.
    /// </summary>
    public static readonly FileOperation Empty = new FileOperation(Operation.None, null, FileSystemObjectType.None);

    #endregion

    #region Fields

    private readonly string _destination;

    private readonly FileOperationFlags _flags;

    private readonly Operation _operation;

    private readonly OperationReason _reason;

    private readonly FileSize _size;

    private readonly string _source;

    private readonly FileSystemObjectType _type;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="FileOperation" /> struct.
    /// </summary>
    /// <param name="operation">The <see cref="Operation" /> being performed.</param>
    /// <param name="source">The source path.</param>
    /// <param name="destination">The destination path.</param>
    /// <param name="type">The <see cref="FileSystemObjectType" /> type of the file system entry represented by this instance.</param>
    public FileOperation(Operation operation, string source, string destination, FileSystemObjectType type)
      : this(operation, source, destination, type, OperationReason.None)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FileOperation" /> struct.
    /// </summary>
    /// <param name="operation">The <see cref="Operation" /> being performed.</param>
    /// <param name="source">The source path.</param>
    /// <param name="destination">The destination path.</param>
    /// <param name="type">The <see cref="FileSystemObjectType" /> type of the file system entry represented by this instance.</param>
    /// <param name="reason">The <see cref="OperationReason" />.</param>
    public FileOperation(Operation operation, string source, string destination, FileSystemObjectType type, OperationReason reason)
      : this(operation, source, destination, 0, type, reason)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FileOperation" /> struct.
    /// </summary>
    /// <param name="operation">The <see cref="Operation" /> being performed.</param>
    /// <param name="source">The source path.</param>
    /// <param name="destination">The destination path.</param>
    /// <param name="size">The size of the source file.</param>
    public FileOperation(Operation operation, string source, string destination, long size)
      : this(operation, source, destination, size, OperationReason.None)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FileOperation" /> struct.
    /// </summary>
    /// <param name="operation">The <see cref="Operation" /> being performed.</param>
    /// <param name="source">The source path.</param>
    /// <param name="size">The size of the source file.</param>
    public FileOperation(Operation operation, string source, long size)
      : this(operation, source, null, size, OperationReason.None)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FileOperation" /> struct.
    /// </summary>
    /// <param name="operation">The <see cref="Operation" /> being performed.</param>
    /// <param name="source">The source path.</param>
    /// <param name="destination">The destination path.</param>
    /// <param name="size">The size of the source file.</param>
    /// <param name="reason">The <see cref="OperationReason" />.</param>
    public FileOperation(Operation operation, string source, string destination, long size, OperationReason reason)
      : this(operation, source, destination, size, FileSystemObjectType.File, reason)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FileOperation" /> struct.
    /// </summary>
    /// <param name="operation">The <see cref="Operation" /> being performed.</param>
    /// <param name="source">The source path.</param>
    /// <param name="destination">The destination path.</param>
    /// <param name="flags">The <see cref="FileOperationFlags" /> to use during the operation.</param>
    public FileOperation(Operation operation, string source, string destination, FileOperationFlags flags)
      : this(operation, source, destination, 0, FileSystemObjectType.File, flags)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FileOperation" /> struct.
    /// </summary>
    /// <param name="operation">The <see cref="Operation" /> being performed.</param>
    /// <param name="source">The source path.</param>
    /// <param name="destination">The destination path.</param>
    /// <param name="size">The size of the source file.</param>
    /// <param name="type">The <see cref="FileSystemObjectType" /> type of the file system entry represented by this instance.</param>
    public FileOperation(Operation operation, string source, string destination, long size, FileSystemObjectType type)
      : this(operation, source, destination, size, type, FileOperationFlags.None)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FileOperation" /> struct.
    /// </summary>
    /// <param name="operation">The <see cref="Operation" /> being performed.</param>
    /// <param name="source">The source path.</param>
    /// <param name="destination">The destination path.</param>
    /// <param name="size">The size of the source file.</param>
    /// <param name="type">The <see cref="FileSystemObjectType" /> type of the file system entry represented by this instance.</param>
    /// <param name="flags">The <see cref="FileOperationFlags" /> to use during the operation.</param>
    public FileOperation(Operation operation, string source, string destination, long size, FileSystemObjectType type, FileOperationFlags flags)
      : this(operation, source, destination, size, type, flags, OperationReason.None)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FileOperation" /> struct.
    /// </summary>
    /// <param name="operation">The <see cref="Operation" /> being performed.</param>
    /// <param name="source">The source path.</param>
    /// <param name="destination">The destination path.</param>
    /// <param name="size">The size of the source file.</param>
    /// <param name="type">The <see cref="FileSystemObjectType" /> type of the file system entry represented by this instance.</param>
    /// <param name="reason">The <see cref="OperationReason" />.</param>
    public FileOperation(Operation operation, string source, string destination, long size, FileSystemObjectType type, OperationReason reason)
      : this(operation, source, destination, size, type, FileOperationFlags.None, reason)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FileOperation" /> struct.
    /// </summary>
    /// <param name="operation">The <see cref="Operation" /> being performed.</param>
    /// <param name="source">The source path.</param>
    /// <param name="destination">The destination path.</param>
    /// <param name="size">The size of the source file.</param>
    /// <param name="type">The <see cref="FileSystemObjectType" /> type of the file system entry represented by this instance.</param>
    /// <param name="flags">The <see cref="FileOperationFlags" /> to use during the operation.</param>
    /// <param name="reason">The <see cref="OperationReason" />.</param>
    public FileOperation(Operation operation, string source, string destination, long size, FileSystemObjectType type, FileOperationFlags flags, OperationReason reason)
    {
      this._operation = operation;
      this._source = source;
      this._destination = destination;
      // The long size is stored as a FileSize and read back through the Size property.
      this._size = new FileSize(size);
      this._type = type;
      this._flags = flags;
      this._reason = reason;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FileOperation" /> struct.
    /// </summary>
    /// <param name="operation">The <see cref="Operation" /> being performed.</param>
    /// <param name="source">The source path.</param>
    /// <param name="size">The size of the source file.</param>
    /// <param name="type">The <see cref="FileSystemObjectType" /> type of the file system entry represented by this instance.</param>
    public FileOperation(Operation operation, string source, long size, FileSystemObjectType type)
      : this(operation, source, null, size, type)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FileOperation" /> struct.
    /// </summary>
    /// <param name="operation">The <see cref="Operation" /> being performed.</param>
    /// <param name="source">The source path.</param>
    /// <param name="type">The <see cref="FileSystemObjectType" /> type of the file system entry represented by this instance.</param>
    public FileOperation(Operation operation, string source, FileSystemObjectType type)
      : this(operation, source, 0, type)
    {
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets the destination path.
    /// </summary>
    /// <value>The destination.</value>
    public string Destination => this._destination;

    /// <summary>
    /// Gets the <see cref="FileOperationFlags" /> for this instance.
    /// </summary>
    /// <value>The <see cref="FileOperationFlags" /> for this instance.</value>
    public FileOperationFlags Flags => this._flags;

    /// <summary>
    /// Gets the <see cref="Operation" /> for this instance.
    /// </summary>
    /// <value>The <see cref="Operation" /> for this instance.</value>
    public Operation Operation => this._operation;

    /// <summary>
    /// Gets the <see cref="OperationReason" /> for this instance.
    /// </summary>
    /// <value>The <see cref="OperationReason" /> for this instance.</value>
    public OperationReason Reason => this._reason;

    /// <summary>
    /// Gets the size of the source file.
    /// </summary>
    /// <value>The size of the source file.</value>
    public FileSize Size => this._size;

    /// <summary>
    /// Gets the source path.
    /// </summary>
    /// <value>The source path.</value>
    public string Source => this._source;

    public FileSystemObjectType Type => this._type;

    #endregion

    #region Methods

    /// <summary>
    /// A copy of the operation with another action; paths, size, type, flags and reason are kept.
    /// </summary>
    public static FileOperation CloneWithOperation(FileOperation source, Operation operation)
    {
      return new FileOperation(operation, source._source, source._destination, source._size, source._type, source._flags, source._reason);
    }

    /// <summary>
    /// Indicates whether the current object is equal to another object of the same type.
    /// </summary>
    /// <param name="obj">An object to compare with this object.</param>
    /// <returns>
    /// true if the current object is equal to the <paramref name="obj" /> parameter; otherwise, false.</returns>
    public override bool Equals(object obj)
    {
      // The type check rejects other boxed types before unboxing, so the cast cannot throw.
      return obj != null && this.GetType() == obj.GetType() && this.Equals((FileOperation)obj);
    }

    /// <summary>
    /// Returns a hash code for this instance.
    /// </summary>
    /// <returns>
    /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
    /// </returns>
    public override int GetHashCode()
    {
      unchecked
      {
        int hash;

        hash = 17;
        hash = (hash * 23) + this._operation.GetHashCode();
        hash = (hash * 23) + this._type.GetHashCode();
        hash = (hash * 23) + this._source?.GetHashCode() ?? 0;
        hash = (hash * 23) + this._destination?.GetHashCode() ?? 0;
        hash = (hash * 23) + this._size.GetHashCode();
        hash = (hash * 23) + this._flags.GetHashCode();
        hash = (hash * 23) + this._reason.GetHashCode();

        return hash;
      }
    }

    /// <summary>
    /// Returns a <see cref="System.String" /> that represents this instance.
    /// </summary>
    /// <returns>
    /// A <see cref="System.String" /> that represents this instance.
    /// </returns>
    public override string ToString()
    {
      return $"Operation: {this._operation.ToString()} Source: {this._source} Destination: {this._destination} Size: {this._size.ToString()} Type: {this._type.ToString()} Reason: {this._reason.ToString()} Flags: {this._flags.ToString()}";
    }

    public bool Equals(FileOperation other)
    {
      // Equality needs all seven fields to match. Paths are compared ordinally and
      // case-sensitively, so two operations whose paths differ only in case are not equal, unlike
      // name lookups in FileEntryCollectionBase.
      return this._operation == other.Operation && this._type == other.Type && string.Equals(this._source, other.Source) && string.Equals(this._destination, other.Destination) && this._size == other.Size && this._flags == other.Flags && this._reason == other.Reason;
    }

    /// <summary>
    /// When the operation is unchanged, the same value is returned. Otherwise every other field is
    /// copied into a new value.
    /// </summary>
    internal static FileOperation WithOperation(FileOperation entry, Operation operation)
    {
      if (operation != entry.Operation)
        return new FileOperation(operation, entry.Source, entry.Destination, (long)entry.Size, entry.Type, entry.Flags, entry.Reason);
      return entry;
    }

    #endregion
  }
}
