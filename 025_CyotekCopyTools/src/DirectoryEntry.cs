using System;
using System.IO;

namespace Cyotek.CopyTools
{
  /// <summary>
  /// Represents an individual directory.
  /// </summary>
  public class DirectoryEntry : FileEntryBase
  {
    #region Fields

    private DirectoryEntryCollection _directories;

    private FileEntryCollection _files;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="DirectoryEntry" /> class.
    /// </summary>
    public DirectoryEntry()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DirectoryEntry" /> class.
    /// </summary>
    /// <param name="name">The name of the directory.</param>
    public DirectoryEntry(string name)
    {
      this.Init(null, name);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DirectoryEntry" /> class.
    /// </summary>
    /// <param name="parent">The parent of this directory.</param>
    /// <param name="name">The name of the directory.</param>
    public DirectoryEntry(DirectoryEntry parent, string name)
    {
      this.Init(parent, name);
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// Gets or sets the directories nested within this directory.
    /// </summary>
    /// <value>The directories nested within this directory.</value>
    public DirectoryEntryCollection Directories
    {
      // The collections are created on first read, so the getters never return null, though a
      // setter can assign null.
      get => _directories ?? (_directories = new DirectoryEntryCollection());
      set => _directories = value;
    }

    /// <summary>
    /// Gets or sets the files within this directory.
    /// </summary>
    /// <value>The files within this directory.</value>
    public FileEntryCollection Files
    {
      get => _files ?? (_files = new FileEntryCollection());
      set => _files = value;
    }

    /// <summary>
    /// Gets the <see cref="FileEntryBase" /> or <see cref="DirectoryEntry" /> with the specified name.
    /// </summary>
    /// <value>The <see cref="FileEntryBase" /> or <see cref="DirectoryEntry" />.</value>
    /// <param name="name">The name of the directory or file.</param>
    /// <returns>The <see cref="FileEntryBase" /> or <see cref="DirectoryEntry" />.</returns>
    public FileEntryBase this[string name]
    {
      // Lookup is case-insensitive and checks files before directories, so a file wins over a
      // directory with the same name. Returns null when neither matches.
      get
      {
        FileEntryBase result = null;

        if (_files != null)
        {
          for (int i = 0; i < _files.Count; i++)
          {
            FileEntryBase fileEntry;

            fileEntry = _files[i];

            if (string.Equals(fileEntry.Name, name, StringComparison.OrdinalIgnoreCase))
            {
              result = fileEntry;
              break;
            }
          }
        }

        if (result == null && _directories != null)
        {
          for (int i = 0; i < _directories.Count; i++)
          {
            FileEntryBase directoryEntry;

            directoryEntry = _directories[i];

            if (string.Equals(directoryEntry.Name, name, StringComparison.OrdinalIgnoreCase))
            {
              result = directoryEntry;
              break;
            }
          }
        }

        return result;
      }
    }

    /// <summary>
    /// Gets the topmost directory in this instance.
    /// </summary>
    /// <value>The topmost directory in this instance.</value>
    public DirectoryEntry Root
    {
      get
      {
        DirectoryEntry parent;

        parent = this;

        // Follows Directory links upward; the root is the entry whose Directory is null.
        while (parent.Directory != null)
        {
          parent = parent.Directory;
        }

        return parent;
      }
    }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Gets the <see cref="FileEntryBase"/> with the specified name.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="value">When this method returns, contains the associated value for <paramref name="name"/>, if the
    /// value is found; otherwise, <c>null</c>. This parameter is passed uninitialized.</param>
    /// <returns><see langword="true" /> if the instance contains an <see cref="FileEntryBase"/> with the specified name; otherwise,
    /// <see langword="false" />.</returns>
    public bool TryGetValue(string name, out FileEntryBase value)
    {
      value = this[name];

      return value != null;
    }

    private void Init(DirectoryEntry parent, string name)
    {
      if (parent != null)
      {
        // With an explicit parent the name must be a single segment, so any separator is rejected.
        if (!string.IsNullOrEmpty(name) && name.IndexOfAny(Cyotek.IO.Path.DirectorySeparators) != -1)
        {
          throw new ArgumentException(Strings.DirectoryEntryNameCannotBeEmptyString, nameof(name));
        }

        Directory = parent;
        Name = name;
      }
      else
      {
        // Without a parent, a path name builds its own parent chain: "a\b\c" becomes "c" under a
        // new entry for "a\b", which in turn splits into "b" under "a".
        int length;

        length = name == null ? 0 : name.Length;

        if (name != null && length > 0)
        {
          // A trailing separator is removed first so "a\b\" names "b" rather than an empty last
          // segment.
          if (name[length - 1] == '/' || name[length - 1] == '\\')
          {
            name = name.TrimEndingDirectorySeparatorCharacters();
          }

          int separatorIndex;

          separatorIndex = name.LastIndexOfAny(Cyotek.IO.Path.DirectorySeparators);

          // A separator at index 1 after a leading separator, as in "\\x" or "/x", is not split,
          // so a name of that form stays whole.
          if (separatorIndex != -1 && !(separatorIndex == 1 && (name[0] == '\\' || name[0] == '/')))
          {
            string parentName;

            parentName = name.Substring(0, separatorIndex);
            name = name.Substring(separatorIndex + 1);

            // The parent is created with this instance's runtime type so derived entry types keep
            // the same type up the chain.
            parent = PluginRuntime.Create<DirectoryEntry, string>(this.GetType(), parentName);

            this.Directory = parent;

            // Adding to the parent's Directories keeps the parent's index able to find this entry.
            parent.Directories.Add(this);
          }

          Name = name;
        }
      }
    }

    #endregion Methods
  }
}
