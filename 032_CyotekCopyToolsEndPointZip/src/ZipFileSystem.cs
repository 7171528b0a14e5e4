using System;
using System.Collections.Generic;
using System.IO;
using System.Security;
using System.Threading;
using Cyotek.CopyTools.EndPoint.Local;
using Ionic.Zip;
using Ionic.Zlib;

namespace Cyotek.CopyTools.EndPoint.Zip
{
  /// <summary>
  /// Represents a file system backed by a ZIP archive.
  /// </summary>
  internal sealed class ZipFileSystem : FileSystem
  {
    #region Fields

    /// <summary>
    /// Entry names are split only on '/', the separator used inside the archive.
    /// </summary>
    private static readonly char[] directorySeparators = { '/' };

    private readonly CompressionLevel compressionLevel;

    private const char SeparatorChar = '/';

    private readonly string fileName;

    private readonly ZipCopyFlags copyFlags;

    private ZipFile zipFile;

    #endregion

    #region Methods

    /// <summary>
    /// The path given is inside the archive, so the archive's own file name is checked.
    /// </summary>
    public override bool IsOnline(string path)
    {
      return LocalPathChecker.IsLocationReady(this.fileName);
    }

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="T:Cyotek.CopyTools.EndPoint.Zip.ZipFileSystem" /> class.
    /// </summary>
    /// <param name="configuration">The configuration to construct this instance from.</param>
    /// <exception cref="T:System.ArgumentNullException"><paramref name="configuration" /> is <see langword="null" />.</exception>
    /// <exception cref="T:System.ArgumentException">Path is missing or too many paths are specified by the configuration.</exception>
    public ZipFileSystem(ZipEndPointConfiguration configuration)
    {
      if (configuration == null)
      {
        throw new ArgumentNullException(nameof(configuration));
      }

      switch (configuration.Locations.Count)
      {
        case 0:
          throw new ArgumentException(Resources.EXCEPTION_XML_ZIP_MISSING_PATH, nameof(configuration));

        case 1:
          this.fileName = configuration.Locations[0];
          break;

        default:
          throw new ArgumentException(Resources.EXCEPTION_XML_ZIP_EXPECTED_SINGLE_PATH, nameof(configuration));
      }

      // StartNewFile writes to the next free file name, so an existing archive at the configured
      // path is left alone.
      if ((configuration.CopyFlags & ZipCopyFlags.StartNewFile) != 0)
      {
        this.fileName = Cyotek.IO.Path.NextAvailableFileName(this.fileName);
      }

      // Levels outside 0 to 9 are clamped before the cast to the DotNetZip level, so 12 becomes 9
      // and -3 becomes 0.
      this.compressionLevel = (CompressionLevel)configuration.CompressionLevel.Clamp(0, 9);

      this.copyFlags = configuration.CopyFlags;
    }

    #endregion

    #region Overrides of FileSystem

    /// <summary>
    /// Gets the directory separator supported by this file system.
    /// </summary>
    public override char DirectorySeparator => '/';

    /// <summary>
    /// Gets the directory separators supported by this file system.
    /// </summary>
    public override char[] DirectorySeparators => directorySeparators;

    /// <summary>
    /// Gets the flags that describe supported features.
    /// </summary>
    public override FileSystemFlags Flags => FileSystemFlags.SupportsFileRename;

    /// <summary>
    /// Opens without creating, so this is null when the archive file does not exist yet.
    /// </summary>
    internal ZipFile Archive
    {
      get
      {
        this.OpenArchive(true);
        return zipFile;
      }
    }

    /// <summary>
    /// Returns whether direct file operations can be used between two file systems.
    /// </summary>
    /// <param name="source">The source configuration to test.</param>
    /// <param name="destination">The destination configuration to test.</param>
    /// <param name="other">The other file system to test.</param>
    /// <returns><see langword="true"/> if direct operations can be used; otherwise, <see langword="false"/>.</returns>
    public override bool CanUseDirectOperations(EndPointConfiguration source, EndPointConfiguration destination, IFileSystem other)
    {
      // Direct operations are offered only between two ZIP file systems, because Copy and Move
      // below reject any other source.
      return other is ZipFileSystem;
    }

    /// <summary>
    /// Commits all pending changes to the underlying file system.
    /// </summary>
    /// <param name="cancellationToken">A <see cref="T:System.Threading.CancellationToken"></see> that can be used to cancel an operation.</param>
    public override void Commit(CancellationToken cancellationToken)
    {
      this.zipFile?.Save();
    }

    /// <summary>
    /// Copies the file <paramref name="sourcePath"/> from <paramref name="source" /> and places it in <paramref name="destinationPath" /> using the specified <paramref name="options"/>.
    /// </summary>
    /// <param name="sourcePath">The path to the source file to be copied.</param>
    /// <param name="destinationPath">The path to place the file.</param>
    /// <param name="options">The options to use when copying the file.</param>
    /// <param name="cancellationToken">A <see cref="T:System.Threading.CancellationToken"></see> that can be used to cancel an operation.</param>
    public override void Copy(string sourcePath, string destinationPath, FileSystemOptions options, CancellationToken cancellationToken)
    {
      // Copying between archives needs a ZIP source, because the entry is read straight from the
      // other archive.
      if (!(options.SourceFileSystem is ZipFileSystem sourceZipFile))
      {
        throw new NotSupportedException(Resources.EXCEPTION_ZIP_SUPPORT_ZIP_OPERATIONS_ONLY);
      }

      ZipEntry entry = sourceZipFile.Archive[sourcePath];

      // Opening for write creates the destination archive and its folder if they are missing.
      this.OpenArchive(false);
      // The whole entry is held in memory before it is added, so memory use grows with the entry
      // size.
      using (MemoryStream stream = new MemoryStream())
      {
        entry.Extract(stream);

        stream.Position = 0;

        this.zipFile.AddEntry(destinationPath, stream.ToArray());
      }
    }

    public override void Copy(Stream source, string destinationPath, FileSystemOptions options, CancellationToken cancellationToken)
    {
      this.OpenArchive(false);

      using (MemoryStream stream = new MemoryStream())
      {
        // The source is read in full before the archive is touched, so a failed read leaves any
        // existing entry in place.
        source.CopyTo(stream);

        // DotNetZip's AddEntry throws when an entry with that name already exists, so the old one
        // is removed first to allow overwriting.
        if (this.zipFile.ContainsEntry(destinationPath))
        {
          this.zipFile.RemoveEntry(destinationPath);
        }

        this.zipFile.AddEntry(destinationPath, stream.ToArray());
      }
    }

    public override void Copy(string sourcePath, Stream destination, FileSystemOptions options, CancellationToken cancellationToken)
    {
      // Read-only open, so a missing archive file is never created just to read from it.
      this.OpenArchive(true);
      this.zipFile[sourcePath].Extract(destination);
    }

    /// <summary>
    /// Creates a directory with the specified <paramref name="path"/>.
    /// </summary>
    /// <param name="path">The directory to create.</param>
    /// <param name="options">The options to use when creating the directory.</param>
    /// <param name="cancellationToken">A <see cref="T:System.Threading.CancellationToken" /> that can be used to cancel an operation.</param>
    public override void CreateDirectory(string path, FileSystemOptions options, CancellationToken cancellationToken)
    {
      // Opening for write here creates the archive if it is missing.
      this.OpenArchive(false);
      this.zipFile.AddDirectoryByName(path);
    }

    /// <summary>
    /// Deletes the specified directory.
    /// </summary>
    /// <param name="path">The directory to be deleted.</param>
    /// <param name="options">The options to use when deleting the directory.</param>
    /// <param name="cancellationToken">A <see cref="T:System.Threading.CancellationToken"></see> that can be used to cancel an operation.</param>
    /// <exception cref="T:System.IO.IOException">
    /// No entries exist beneath <paramref name="path" />.</exception>
    public override void DeleteDirectory(string path, FileSystemOptions options, CancellationToken cancellationToken)
    {
      this.OpenArchive(false);

      // The trailing '/' stops a prefix match from also removing siblings, so "logs" does not
      // match "logs2/a.txt". The path must not be empty.
      if (path[path.Length - 1] != '/')
      {
        path += '/';
      }

      bool success = false;

      // Walking from the last index down keeps the lower indices valid while entries are removed.
      for (int i = this.zipFile.Count; i > 0; i--)
      {
        ZipEntry entry = this.zipFile[i - 1];

        if (entry.FileName.StartsWith(path))
        {
          this.zipFile.RemoveEntry(entry);

          success = true;
        }
      }

      // Nothing matched the prefix, so it is reported as not being a directory.
      if (!success)
      {
        throw new IOException(string.Format(Resources.EXCEPTION_IO_NOT_DIRECTORY, path), 2);
      }
    }

    /// <summary>
    /// Deletes the specified file.
    /// </summary>
    /// <param name="path">The path of the file to be deleted.</param>
    /// <param name="options">The options to use when deleting the file.</param>
    /// <param name="cancellationToken">A <see cref="T:System.Threading.CancellationToken"></see> that can be used to cancel an operation.</param>
    /// <exception cref="T:System.IO.IOException">
    /// <paramref name="path" /> specified a directory.</exception>
    /// <exception cref="T:System.IO.DirectoryNotFoundException">
    /// <paramref name="path" /> does not exist.</exception>
    public override void DeleteFile(string path, FileSystemOptions options, CancellationToken cancellationToken)
    {
      this.OpenArchive(false);

      ZipEntry entry = this.zipFile[path];

      if (entry != null)
      {
        // Directory entries are refused here and must go through DeleteDirectory.
        if (entry.IsDirectory)
        {
          throw new IOException(string.Format(Resources.EXCEPTION_IO_NOT_FILE, path), 13);
        }

        this.zipFile.RemoveEntry(entry);
      }
      else
      {
        throw new DirectoryNotFoundException(string.Format(Resources.EXCEPTION_IO_FILE_NOT_FOUND, path));
      }
    }

    /// <summary>
    /// Returns the file attributes for <paramref name="path" />.
    /// </summary>
    /// <param name="path">The path to the file or directory.</param>
    /// <param name="options">The options to use when retrieving the attributes for the file or directory.</param>
    /// <param name="cancellationToken">A <see cref="T:System.Threading.CancellationToken"></see> that can be used to cancel an operation.</param>
    /// <exception cref="T:System.IO.FileNotFoundException">
    /// <paramref name="path" /> does not exist.</exception>
    public override FileAttributes GetAttributes(string path, FileSystemOptions options, CancellationToken cancellationToken)
    {
      this.OpenArchive(true);

      // The archive is null when the file does not exist, and that case falls through to the
      // not-found exception.
      ZipEntry entry = this.zipFile?[path];

      if (entry != null)
      {
        return entry.Attributes;
      }

      throw new FileNotFoundException(string.Format(Resources.EXCEPTION_IO_FILE_NOT_FOUND, path));
    }

    /// <summary>
    /// Returns the directories in the specified <paramref name="directory" />.
    /// </summary>
    /// <param name="directory">The directory to retrieve the directories from.</param>
    /// <param name="options">The options to use when retrieving the directories.</param>
    /// <param name="cancellationToken">A <see cref="T:System.Threading.CancellationToken"></see> that can be used to cancel an operation.</param>
    public override IEnumerable<DirectoryEntry> GetDirectories(DirectoryEntry directory, DirectoryListOptions options, CancellationToken cancellationToken)
    {
      return this.GetDirectories(directory, options, null, cancellationToken);
    }

    /// <summary>
    /// Returns the directories in the specified <paramref name="directory" />.
    /// </summary>
    /// <param name="directory">The directory to retrieve the directories from.</param>
    /// <param name="options">The options to use when retrieving the directories.</param>
    /// <param name="predicate">The predicate used to filter the results.</param>
    /// <param name="cancellationToken">A <see cref="T:System.Threading.CancellationToken"></see> that can be used to cancel an operation.</param>
    public override IEnumerable<DirectoryEntry> GetDirectories(DirectoryEntry directory, DirectoryListOptions options, Predicate<FileEntryBase> predicate, CancellationToken cancellationToken)
    {
      // Because this method uses yield, the archive opens on the first enumeration, not when the
      // method is called.
      this.OpenArchive(true);

      // Only entries whose parent is exactly this directory are returned. Deeper descendants are
      // not.
      foreach (ZipEntry entry in this.GetEntries((ZipDirectoryEntry)directory, cancellationToken, false))
      {
        DirectoryEntry newDirectory = new ZipDirectoryEntry(directory, entry);

        // The predicate only filters the results. It does not stop enumeration.
        if (predicate == null || predicate(newDirectory))
        {
          yield return newDirectory;
        }
      }
    }

    public override DirectoryEntry GetDirectory(DirectoryEntry parent, string name)
    {
      return new ZipDirectoryEntry(parent, name);
    }

    /// <summary>
    /// Gets a <see cref="T:Cyotek.CopyTools.DirectoryEntry" /> representation of the directory and files contained by <paramref name="path" />.
    /// </summary>
    /// <remarks>
    /// This function is most useful when building an indexed tree of files in
    /// a folder, as opposed to <see cref="GetDirectories" /> which performs
    /// explicit requests for each directory. For operation on extremely large
    /// directory structures, this will likely be more memory intensive but
    /// require fewer operations to get the same result.
    /// </remarks>
    /// <param name="path">The path to the directory to get the hierarchical directory structure for.</param>
    /// <param name="options">Options that determine what will be retrieved from the file system.</param>
    /// <param name="cancellationToken">A <see cref="T:System.Threading.CancellationToken" /> that can be used to cancel an operation.</param>
    /// <returns>
    /// A <see cref="T:Cyotek.CopyTools.DirectoryEntry" /> representation of <paramref name="path" />.
    /// </returns>
    public override DirectoryEntry GetDirectoryTree(string path, DirectoryListOptions options, CancellationToken cancellationToken)
    {
      return this.GetDirectoryTree(path, options, null, cancellationToken);
    }

    /// <summary>
    /// Gets a <see cref="T:Cyotek.CopyTools.DirectoryEntry" /> representation of the directory and files contained by <paramref name="path" />.
    /// </summary>
    /// <remarks>
    /// This function is most useful when building an indexed tree of files in
    /// a folder, as opposed to <see cref="GetDirectories" /> which performs
    /// explicit requests for each directory. For operation on extremely large
    /// directory structures, this will likely be more memory intensive but
    /// require fewer operations to get the same result.
    /// </remarks>
    /// <param name="path">The path to the directory to get the hierarchical directory structure for.</param>
    /// <param name="options">Options that determine what will be retrieved from the file system.</param>
    /// <param name="predicate">The predicate used to filter the results.</param>
    /// <param name="cancellationToken">A <see cref="T:System.Threading.CancellationToken" /> that can be used to cancel an operation.</param>
    /// <returns>
    /// A <see cref="T:Cyotek.CopyTools.DirectoryEntry" /> representation of <paramref name="path" />.
    /// </returns>
    public override DirectoryEntry GetDirectoryTree(string path, DirectoryListOptions options, Predicate<FileEntryBase> predicate, CancellationToken cancellationToken)
    {
      DirectoryEntry root;
      string currentPath;
      bool includeDirectories;
      bool testFunction;
      int rootPathLength;

      this.OpenArchive(true);

      // A path equal to the archive's own file name means the archive root, shown as a null path.
      // Any other path gets a trailing '/' so it matches the parent paths built by
      // GetEntryParentPath.
      path = string.Equals(this.fileName, path, StringComparison.InvariantCultureIgnoreCase) ? null : path?.AppendIfMissing('/');

      root = new ZipDirectoryEntry(path);

      if (this.zipFile != null)
      {
        // The root uses an empty prefix, the same value GetEntryParentPath gives for top-level
        // entries.
        currentPath = path == null ? "" : $"{""}{path.NormalizeDirectorySeparators(LinebreakStyle.Unix).AppendIfMissing('/')}";

        rootPathLength = currentPath.Length - 1;

        // Without the Directories option, only entries directly inside currentPath are taken. With
        // it, every entry below currentPath is included.
        includeDirectories = (options & DirectoryListOptions.Directories) != 0;
        testFunction = predicate != null;

        foreach (ZipEntry zipEntry in this.zipFile)
        {
          // Cancellation returns the partial tree built so far rather than throwing.
          if (cancellationToken.IsCancellationRequested)
          {
            break;
          }

          string entryPath;

          entryPath = this.GetEntryParentPath(zipEntry);

          if (string.Equals(currentPath, entryPath, StringComparison.OrdinalIgnoreCase) ||
              (entryPath.StartsWith(currentPath) && includeDirectories))
          {
            string name;
            DirectoryEntry newParent;
            int pathIndex;

            name = zipEntry.FileName.Substring(rootPathLength).TrimEndingDirectorySeparatorCharacters();

            // Missing ancestor directories are created on the way down, so a directory entry's
            // parents need not appear earlier in the archive.
            if (zipEntry.IsDirectory)
            {
              // directory needs to be added (this is done by walking the current tree and adding if required

              this.GetOrAddDirectory(root, name, zipEntry);
            }
            else
            {
              // file needs adding to the relevant parent folder, which again mean walking the tree
              pathIndex = name.LastIndexOfAny(Cyotek.IO.Path.DirectorySeparators);
              // A name with no separator is a file directly under the root.
              if (pathIndex == -1)
              {
                newParent = root;
              }
              else
              {
                entryPath = name.Substring(0, pathIndex);

                newParent = this.GetOrAddDirectory(root, entryPath, zipEntry);
              }

              FileEntry newFile;

              // The predicate filters files only. Directories are always added to the tree.
              newFile = new ZipFileEntry(newParent, zipEntry);

              // Rejected files still cause their parent directories to be created.
              if (!testFunction || predicate(newFile))
              {
                newParent.Files.Add(newFile);
              }
            }
          }
        }
      }

      return root;
    }

    /// <summary>
    /// Gets a <see cref="T:Cyotek.CopyTools.FileEntry" /> representation of the file with the specified name so that it can be added to an existing <paramref name="directory" />.
    /// </summary>
    /// <param name="directory">The directory to add the new file to.</param>
    /// <param name="name">The name o the new file</param>
    /// <returns>
    /// A <see cref="T:Cyotek.CopyTools.FileEntry" /> representation of the file.
    /// </returns>
    public override FileEntry GetFile(DirectoryEntry directory, string name)
    {
      return new ZipFileEntry(directory, name);
    }

    /// <summary>
    /// Returns the files in the specified <paramref name="directory" />.
    /// </summary>
    /// <param name="directory">The directory to retrieve the files from.</param>
    /// <param name="options">The options to use when retrieving the files.</param>
    /// <param name="cancellationToken">A <see cref="T:System.Threading.CancellationToken"></see> that can be used to cancel an operation.</param>
    public override IEnumerable<FileEntry> GetFiles(DirectoryEntry directory, DirectoryListOptions options, CancellationToken cancellationToken)
    {
      return this.GetFiles(directory, options, null, cancellationToken);
    }

    /// <summary>
    /// Returns the files in the specified <paramref name="directory" />.
    /// </summary>
    /// <param name="directory">The directory to retrieve the files from.</param>
    /// <param name="options">The options to use when retrieving the files.</param>
    /// <param name="predicate">The predicate used to filter the results.</param>
    /// <param name="cancellationToken">A <see cref="T:System.Threading.CancellationToken"></see> that can be used to cancel an operation.</param>
    public override IEnumerable<FileEntry> GetFiles(DirectoryEntry directory, DirectoryListOptions options, Predicate<FileEntryBase> predicate, CancellationToken cancellationToken)
    {
      this.OpenArchive(true);

      foreach (ZipEntry entry in this.GetEntries((ZipDirectoryEntry)directory, cancellationToken, true))
      {
        FileEntry newFile;

        newFile = new ZipFileEntry((ZipDirectoryEntry)directory, entry);

        if (predicate == null || predicate(newFile))
        {
          yield return newFile;
        }
      }
    }

    public override DirectoryEntry[] GetRootDirectories(EndPointConfiguration configuration)
    {
      return new DirectoryEntry[] { new ZipDirectoryEntry(Resources.STATUS_FILE_SYSTEM_ZIP_ROOT) };
    }

    /// <summary>
    /// Moves a file or a directory and its contents to a new location.
    /// </summary>
    /// <param name="sourcePath">The path to the file or directory to move.</param>
    /// <param name="destinationPath">The path to move the file to.</param>
    /// <param name="options">The options to use when moving the file or directory.</param>
    /// <param name="cancellationToken">A <see cref="T:System.Threading.CancellationToken"></see> that can be used to cancel an operation.</param>
    public override void Move(string sourcePath, string destinationPath, FileSystemOptions options, CancellationToken cancellationToken)
    {
      if (!(options.SourceFileSystem is ZipFileSystem sourceZipFile))
      {
        throw new NotSupportedException(Resources.EXCEPTION_ZIP_SUPPORT_ZIP_OPERATIONS_ONLY);
      }

      // The source is opened for write because its entry is deleted once the copy is done.
      sourceZipFile.OpenArchive(false);

      ZipEntry entry = sourceZipFile.Archive[sourcePath];

      this.OpenArchive(false);

      using (MemoryStream stream = new MemoryStream())
      {
        entry.Extract(stream);

        stream.Position = 0;

        this.zipFile.AddEntry(destinationPath, stream.ToArray());
      }

      // The source entry is removed only after the destination entry has been added, so a failed
      // extract or add leaves the source in place.
      sourceZipFile.DeleteFile(sourcePath, options, cancellationToken);
    }

    /// <summary>
    /// Opens a file with the shareable access.
    /// </summary>
    /// <param name="path">The file to be opened for reading.</param>
    /// <param name="mode">A <see cref="T:System.IO.FileMode"></see> value that specifies whether a file is created if one does not exist, and determines whether the contents of existing files are retained or overwritten.</param>
    /// <param name="access">A <see cref="T:System.IO.FileAccess"></see> value that specifies the operations that can be performed on the file.</param>
    /// <param name="share">A <see cref="T:System.IO.FileShare"></see> value that specifies the type of access other threads have to the file.</param>
    /// <param name="options">The options to use when opening the file.</param>
    /// <param name="cancellationToken">A <see cref="T:System.Threading.CancellationToken"></see> that can be used to cancel an operation.</param>
    /// <returns>
    /// A <see cref="T:System.IO.Stream" /> on the specified path.
    /// </returns>
    /// <exception cref="T:System.IO.FileNotFoundException">The file specified by
    /// <paramref name="path" /> does not exist.</exception>
    public override Stream Open(string path, FileMode mode, FileAccess access, FileShare share, FileSystemOptions options, CancellationToken cancellationToken)
    {
      // Read-only open, so with no archive file the null lookup below throws.
      this.OpenArchive(true);

      ZipEntry entry = this.zipFile[path];

      if (entry == null)
      {
        throw new FileNotFoundException(string.Format(Resources.EXCEPTION_IO_FILE_NOT_FOUND, path));
      }

      // The returned stream keeps a reference to the archive and the entry, so it must be used
      // before the file system is disposed.
      return new ZipEntryStream(access, this.zipFile, entry);
    }

    public override void SetAttributes(string path, FileAttributes attributes, FileSystemOptions options, CancellationToken cancellationToken)
    {
      this.OpenArchive(false);

      ZipEntry entry = this.zipFile[path];

      if (entry != null)
      {
        if (entry.IsDirectory)
        {
          throw new IOException(string.Format(Resources.EXCEPTION_IO_NOT_FILE, path), 13);
        }

        // Attribute changes are only allowed on file entries.
        entry.Attributes = attributes;
        // Renaming the entry away and back leaves its name unchanged but forces DotNetZip to treat
        // the entry as modified, so the new attributes are written on Save.
        entry.FileName = path + ".tmp";
        entry.FileName = path;
      }
      else
      {
        throw new IOException(string.Format(Resources.EXCEPTION_IO_FILE_NOT_FOUND, path), 2);
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && this.zipFile != null)
      {
        // Disposing saves any pending changes, so an archive that was opened and changed is always
        // written out.
        this.Commit(CancellationToken.None);
        this.zipFile.Dispose();
      }

      base.Dispose(disposing);
    }

    #endregion

    #region Private Members

    /// <summary>
    /// Walks or builds the chain of directories for a path relative to the root and returns the
    /// last one. Only the last directory receives zipEntry. Intermediate directories created here
    /// have only a name.
    /// </summary>
    private DirectoryEntry GetOrAddDirectory(DirectoryEntry root, string path, ZipEntry zipEntry)
    {
      DirectoryEntry parent;
      int pathIndex;

      parent = root;

      pathIndex = path.LastIndexOfAny(Cyotek.IO.Path.DirectorySeparators);

      if (pathIndex == -1)
      {
        // A directory that already exists keeps its original entry and is not updated with
        // zipEntry.
        if (!parent.Directories.TryGetValue(path, out parent))
        {
          parent = new ZipDirectoryEntry(root, zipEntry, path);

          root.Directories.Add(parent);
        }
      }
      else
      {
        string paths;
        string name;

        name = path.Substring(pathIndex + 1);
        paths = path.Substring(0, pathIndex);

        foreach (string part in paths.SplitEx(Cyotek.IO.Path.DirectorySeparators))
        {
          DirectoryEntry newParent;

          if (parent.Directories.TryGetValue(part, out newParent))
          {
            parent = newParent;
          }
          else
          {
            newParent = new ZipDirectoryEntry(parent, part);

            parent.Directories.Add(newParent);

            parent = newParent;
          }
        }

        if (!parent.Directories.TryGetValue(name, out DirectoryEntry newDirectory))
        {
          newDirectory = new ZipDirectoryEntry(parent, zipEntry, name);

          parent.Directories.Add(newDirectory);
        }

        parent = newDirectory;
      }

      return parent;
    }

    /// <summary>
    /// Yields the direct children of directory: files when files is true, directories otherwise.
    /// The parent is compared case-insensitively with directory.FullPath and no trailing separator.
    /// </summary>
    private IEnumerable<ZipEntry> GetEntries(DirectoryEntry directory, CancellationToken cancellationToken, bool files)
    {
      this.OpenArchive(true);

      if (this.zipFile != null)
      {
        string parentPath;

        // FullPath is matched against a parent with its separator trimmed, so it must not end in
        // '/'.
        parentPath = $"{directory.FullPath}";

        foreach (ZipEntry entry in this.zipFile)
        {
          if (cancellationToken.IsCancellationRequested)
          {
            break;
          }

          // Skips directories when files are wanted, and files when directories are wanted.
          if (entry.IsDirectory == files)
          {
            continue;
          }

          int i;
          string name;
          string parent;

          // Directory entries end in '/', so the separator is trimmed first so that the parent is
          // found correctly.
          name = entry.FileName.TrimEndingDirectorySeparatorCharacters();

          i = name.LastIndexOfAny(Cyotek.IO.Path.DirectorySeparators);

          if (i != -1)
          {
            parent = name.Substring(0, i);
          }
          else
          {
            // Top-level entries have an empty parent and match only a directory whose FullPath is
            // empty.
            parent = string.Empty;
          }

          if (string.Equals(parentPath, parent, StringComparison.OrdinalIgnoreCase))
          {
            yield return entry;
          }
        }
      }
    }

    /// <summary>
    /// Returns the parent folder with a trailing '/', or "" at the top level. For example,
    /// "a/b/c.txt" gives "a/b/", the directory "a/b/" gives "a/", and "x.txt" gives "".
    /// </summary>
    private string GetEntryParentPath(ZipEntry entry)
    {
      string result;

      result = entry.FileName.NormalizeDirectorySeparators(LinebreakStyle.Unix);

      // The trailing '/' of a directory is removed so that the directory's own name is not taken
      // as its parent.
      if (entry.IsDirectory)
      {
        result = result.TrimEndingDirectorySeparatorCharacters();
      }

      int index;

      index = result.LastIndexOf('/');

      if (index != -1)
      {
        result = $"{""}{result.Substring(0, index).AppendIfMissing('/')}";
      }
      else
      {
        result = "";
      }

      return result;
    }

    /// <summary>
    /// readOnly does not open the archive read-only. It means the archive is not created when
    /// missing, which leaves zipFile null. Settings are reapplied on every call, so they also apply
    /// to an archive that was read from disk.
    /// </summary>
    private void OpenArchive(bool readOnly)
    {
      if (this.zipFile == null)
      {
        // load or otherwise setup an empty archive

        if (File.Exists(this.fileName))
        {
          this.zipFile = ZipFile.Read(this.fileName);
        }
        else if (!readOnly)
        {
          string dir;

          dir = Path.GetDirectoryName(this.fileName);

          // A bare file name with no folder is rejected rather than created in the working
          // directory.
          if (string.IsNullOrEmpty(dir))
          {
            throw new IOException(Resources.EXCEPTION_IO_DIRECTORY_MISSING);
          }

          if (!Directory.Exists(dir))
          {
            Directory.CreateDirectory(dir);
          }

          // The new archive exists only in memory until Save writes it to fileName.
          this.zipFile = new ZipFile(this.fileName);
        }
      }

      if (this.zipFile != null)
      {
        this.zipFile.CompressionLevel = this.compressionLevel;
        // Zip64 is used only when the flag is set and a size needs it. Otherwise, saving an
        // archive beyond the standard ZIP limits fails.
        this.zipFile.UseZip64WhenSaving = (this.copyFlags & ZipCopyFlags.UseZip64) != 0 ? Zip64Option.AsNecessary : Zip64Option.Never;

        // Moves DotNetZip's temporary save file to the system temp folder instead of next to the
        // archive.
        if ((this.copyFlags & ZipCopyFlags.DoNotUseDestinationForTemporaryArchive) != 0)
        {
          this.zipFile.TempFileFolder = Path.GetTempPath();
        }
      }
    }

    #endregion
  }
}
