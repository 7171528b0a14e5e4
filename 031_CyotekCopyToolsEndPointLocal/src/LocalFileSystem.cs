/*
 * Implements the local-disk file system for the copy tools. Path-to-path copies, moves and deletes
 * go through Windows shell operations, while stream copies, directory creation and attributes use
 * System.IO, and listings come from a DirectoryLister. Every write to a path (shell copy and move,
 * stream copy into a file, and direct file deletion) first runs EnsureDestinationCanBeOverwritten
 * so a read-only target is made writable. GetDirectoryTree fills a tree by calling GetFiles and
 * GetDirectories on each entry; both translate DirectoryListOptions through
 * CreateDirectoryListerOptions and apply the optional filter lazily. Root entries come from the
 * endpoint configuration's Locations.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading;
using Cyotek.Collections;
using Cyotek.IO;
using Cyotek.Win32;
using Directory = System.IO.Directory;
using File = System.IO.File;

namespace Cyotek.CopyTools.EndPoint.Local
{
  internal sealed class LocalFileSystem : FileSystem
  {
    #region Public Properties

    /// <summary>
    /// Reports exactly two capabilities, enumeration and existence checks; no other flag is set.
    /// </summary>
    public override FileSystemFlags Flags
    {
      get { return FileSystemFlags.CanEnumerate | FileSystemFlags.Exists; }
    }

    public override char DirectorySeparator
    {
      get { return System.IO.Path.DirectorySeparatorChar; }
    }

    public override char[] DirectorySeparators
    {
      get { return Cyotek.IO.Path.DirectorySeparators; }
    }

    #endregion Public Properties

    #region Public Methods

    /// <summary>
    /// The decision looks only at the destination side: both its configuration and its file system
    /// must be the local kinds.
    /// </summary>
    public override bool CanUseDirectOperations(EndPointConfiguration from, EndPointConfiguration to, IFileSystem toFileSystem)
    {
      return to is LocalEndPointConfiguration && toFileSystem is LocalFileSystem;
    }

    public override void Copy(string from, string to, FileSystemOptions options, CancellationToken token)
    {
      this.EnsureDestinationCanBeOverwritten(to);

      // These flags suppress confirmations, folder-creation prompts and error dialogs, so the
      // shell copy runs without user interaction.
      ShellOperationFlags flags = ShellOperationFlags.Silent | ShellOperationFlags.NoConfirmation | ShellOperationFlags.NoConfirmMkDir | ShellOperationFlags.NoErrorUI;

      // When CopyOfflineFiles is requested, security attributes are left out of the shell copy.
      if (options.Flags.IsFlagSet(CopyFlags.CopyOfflineFiles))
      {
        flags |= ShellOperationFlags.NoCopySecurityAttributes;
      }

      Shell.Copy(from, to, flags);
    }

    /// <summary>
    /// File.Create truncates an existing target, and copying starts from the source stream's
    /// current position.
    /// </summary>
    public override void Copy(Stream from, string to, FileSystemOptions options, CancellationToken token)
    {
      this.EnsureDestinationCanBeOverwritten(to);

      using (Stream stream = File.Create(to))
      {
        from.CopyTo(stream);
      }
    }

    /// <summary>
    /// Only the file stream opened here is disposed; the caller's destination stream stays open.
    /// </summary>
    public override void Copy(string from, Stream to, FileSystemOptions options, CancellationToken token)
    {
      using (Stream stream = File.OpenRead(from))
      {
        stream.CopyTo(to);
      }
    }

    public override void CreateDirectory(string path, FileSystemOptions options, CancellationToken token)
    {
      Directory.CreateDirectory(path);
    }

    /// <summary>
    /// AllowUndo sends the folder to the Recycle Bin instead of deleting it permanently; unlike
    /// DeleteFile, no read-only attribute is cleared first.
    /// </summary>
    public override void DeleteDirectory(string path, FileSystemOptions options, CancellationToken token)
    {
      ShellOperationFlags flags = ShellOperationFlags.Silent | ShellOperationFlags.NoConfirmation | ShellOperationFlags.NoErrorUI;

      if (options.Flags.IsFlagSet(CopyFlags.UseRecycleBin))
      {
        flags |= ShellOperationFlags.AllowUndo;
      }

      Shell.Delete(path, flags);
    }

    /// <summary>
    /// Recycle-bin deletes go through the shell; otherwise the read-only bit is cleared and a false
    /// result from the native delete becomes a Win32Exception, whose parameterless constructor
    /// takes the last Win32 error code.
    /// </summary>
    public override void DeleteFile(string path, FileSystemOptions options, CancellationToken token)
    {
      if (options.Flags.IsFlagSet(CopyFlags.UseRecycleBin))
      {
        Shell.Delete(path, ShellOperationFlags.Silent | ShellOperationFlags.NoConfirmation | ShellOperationFlags.NoErrorUI | ShellOperationFlags.AllowUndo);
      }
      else
      {
        this.EnsureDestinationCanBeOverwritten(path);

        if (!NativeMethods.DeleteFile(path))
        {
          throw new Win32Exception();
        }
      }
    }

    public override FileAttributes GetAttributes(string path, FileSystemOptions options, CancellationToken token)
    {
      return File.GetAttributes(path);
    }

    public override IEnumerable<DirectoryEntry> GetDirectories(DirectoryEntry parent, DirectoryListOptions options, CancellationToken token)
    {
      return this.GetDirectories(parent, options, null, token);
    }

    /// <summary>
    /// Runs as an iterator, so nothing is listed until the caller enumerates. Each item is wrapped
    /// with its parent before the filter sees it, and a null filter keeps every entry.
    /// </summary>
    public override IEnumerable<DirectoryEntry> GetDirectories(DirectoryEntry parent, DirectoryListOptions options, Predicate<FileEntryBase> filter, CancellationToken token)
    {
      DirectoryListerOptions innerOptions;
      DirectoryLister lister;
      bool hasFilter;

      innerOptions = this.CreateDirectoryListerOptions(options) | DirectoryListerOptions.Directories;

      lister = new DirectoryLister { Path = parent.FullPath, Options = innerOptions };

      hasFilter = filter != null;

      foreach (FileData item in lister.Find(token))
      {
        DirectoryEntry entry;

        entry = new LocalDirectoryEntry(parent, item);

        if (!hasFilter || filter(entry))
        {
          yield return entry;
        }
      }
    }

    /// <summary>
    /// Builds the entry from the parent and path without touching the disk.
    /// </summary>
    public override DirectoryEntry GetDirectory(DirectoryEntry parent, string path)
    {
      return new LocalDirectoryEntry(parent, path);
    }

    public override DirectoryEntry GetDirectoryTree(string root, DirectoryListOptions options, CancellationToken token)
    {
      return this.GetDirectoryTree(root, options, null, token);
    }

    /// <summary>
    /// Walks the tree depth-first with an explicit stack instead of recursion. With root holding A
    /// then B, A and B are pushed in that order, so B is popped and filled first. A directory the
    /// filter rejects is never added, so its subtree is skipped. Cancellation is checked after each
    /// pop and returns a partly filled tree.
    /// </summary>
    public override DirectoryEntry GetDirectoryTree(string root, DirectoryListOptions options, Predicate<FileEntryBase> filter, CancellationToken token)
    {
      DirectoryEntry entry;

      entry = new LocalDirectoryEntry(root);

      if ((options & DirectoryListOptions.Recursive) != 0)
      {
        Stack<DirectoryEntry> stack;

        stack = new Stack<DirectoryEntry>();
        stack.Push(entry);

        do
        {
          DirectoryEntry current;

          current = stack.Pop();

          if (current.Exists)
          {
            // AddRange drains the lazy listings, so the entry's collections are complete before
            // its children are pushed.
            current.Files.AddRange(this.GetFiles(current, options, filter, token));
            current.Directories.AddRange(this.GetDirectories(current, options, filter, token));

            foreach (DirectoryEntry directory in current.Directories)
            {
              stack.Push(directory);
            }
          }

          // This break is the normal exit; the loop condition only handles cancellation.
          if (stack.Count == 0)
          {
            break;
          }
        }
        while (!token.IsCancellationRequested);
      }
      else
      {
        // Without Recursive, only the root's immediate files and folders are filled; child entries
        // keep empty collections.
        if (entry.Exists)
        {
          entry.Files.AddRange(this.GetFiles(entry, options, filter, token));
          entry.Directories.AddRange(this.GetDirectories(entry, options, filter, token));
        }
      }

      return entry;
    }

    public override FileEntry GetFile(DirectoryEntry parent, string path)
    {
      return new LocalFileEntry(parent, path);
    }

    public override IEnumerable<FileEntry> GetFiles(DirectoryEntry parent, DirectoryListOptions options, CancellationToken token)
    {
      return this.GetFiles(parent, options, null, token);
    }

    public override IEnumerable<FileEntry> GetFiles(DirectoryEntry parent, DirectoryListOptions options, Predicate<FileEntryBase> filter, CancellationToken token)
    {
      DirectoryListerOptions innerOptions;
      DirectoryLister lister;
      bool hasFilter;

      innerOptions = this.CreateDirectoryListerOptions(options) | DirectoryListerOptions.Files;

      lister = new DirectoryLister { Path = parent.FullPath, Options = innerOptions };

      hasFilter = filter != null;

      foreach (FileData item in lister.Find(token))
      {
        FileEntry entry;

        entry = new LocalFileEntry(parent, item);

        if (!hasFilter || filter(entry))
        {
          yield return entry;
        }
      }
    }

    /// <summary>
    /// Returns null for null or empty input.
    /// </summary>
    public override string GetPathRoot(string path)
    {
      string root;

      if (!string.IsNullOrEmpty(path))
      {
        // Non-UNC paths use the framework root. A relative path yields an empty root, which skips
        // the separator step below.
        if (!Cyotek.IO.Path.IsUncPath(path))
        {
          root = System.IO.Path.GetPathRoot(path);
        }
        else
        {
          int index;

          // The search starts at index 2, past the leading pair of separators. For
          // \\server\share\dir the first match is index 8, giving \\server\; with no further
          // separator the whole path is the root.
          index = path.IndexOfAny(IO.Path.DirectorySeparators, 2);
          root = index == -1 ? path : path.Substring(0, index + 1);
        }

        // Forces a trailing separator, so C: becomes C:\ and \\server becomes \\server\.
        if (!string.IsNullOrEmpty(root) && root[root.Length - 1] != System.IO.Path.DirectorySeparatorChar)
        {
          root = $"{root}{IO.Path.DirectorySeparatorChar}";
        }
      }
      else
      {
        root = null;
      }

      return root;
    }

    /// <summary>
    /// Produces one entry per configured location, in order; with zero locations the result is an
    /// empty array.
    /// </summary>
    public override DirectoryEntry[] GetRootDirectories(EndPointConfiguration configuration)
    {
      DirectoryEntry[] entries;
      LocationCollection locations;

      locations = configuration.Locations;
      entries = new DirectoryEntry[locations.Count];

      for (int i = 0; i < locations.Count; i++)
      {
        entries[i] = new LocalDirectoryEntry(locations[i]);
      }

      return entries;
    }

    public override bool IsOnline(string path)
    {
      return PathAvailability.IsLocationOnline(path);
    }

    /// <summary>
    /// Uses the same read-only handling and flags as the shell Copy.
    /// </summary>
    public override void Move(string from, string to, FileSystemOptions options, CancellationToken token)
    {
      ShellOperationFlags flags;

      this.EnsureDestinationCanBeOverwritten(to);

      flags = ShellOperationFlags.Silent | ShellOperationFlags.NoConfirmation | ShellOperationFlags.NoConfirmMkDir | ShellOperationFlags.NoErrorUI;

      if (options.Flags.IsFlagSet(CopyFlags.CopyOfflineFiles))
      {
        flags |= ShellOperationFlags.NoCopySecurityAttributes;
      }

      Shell.Move(from, to, flags);
    }

    public override Stream Open(string path, FileMode mode, FileAccess access, FileShare share, FileSystemOptions options, CancellationToken token)
    {
      return File.Open(path, mode, access, share);
    }

    public override void SetAttributes(string path, FileAttributes attributes, FileSystemOptions options, CancellationToken token)
    {
      // An empty attribute set is written as Normal.
      if (attributes == 0)
      {
        attributes = FileAttributes.Normal;
      }

      File.SetAttributes(path, attributes);
    }

    #endregion Public Methods

    #region Private Methods

    /// <summary>
    /// ReturnSpecialDirectories is always set, and NoReparse maps to NoReparsePoints. No other bit,
    /// Recursive included, reaches the lister, so recursion is handled only by GetDirectoryTree.
    /// </summary>
    private DirectoryListerOptions CreateDirectoryListerOptions(DirectoryListOptions options)
    {
      DirectoryListerOptions innerOptions;

      innerOptions = DirectoryListerOptions.ReturnSpecialDirectories;

      if ((options & DirectoryListOptions.NoReparse) != 0)
      {
        innerOptions |= DirectoryListerOptions.NoReparsePoints;
      }

      return innerOptions;
    }

    /// <summary>
    /// FileInfo.Exists is false for directories and missing paths, so only existing files are
    /// touched. XOR toggles the read-only bit, which has just been found set, so it is cleared
    /// while every other attribute is kept.
    /// </summary>
    private void EnsureDestinationCanBeOverwritten(string path)
    {
      FileInfo destination;

      destination = new FileInfo(path);

      if (destination.Exists && FileAttributesExtensions.HasAllFlags(destination.Attributes, FileAttributes.ReadOnly))
      {
        destination.Attributes = destination.Attributes ^ FileAttributes.ReadOnly;
      }
    }

    #endregion Private Methods
  }
}
