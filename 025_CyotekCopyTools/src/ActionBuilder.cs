/*
 * Plans the file operations a profile would perform (copy, move, create directory, delete) by
 * listing a source directory tree and, in copy, mirror and move modes, a matching destination
 * tree, then comparing the two. Build first resolves token services and end points, then copies
 * the profile's settings into per-run fields. It walks every source location against every
 * destination location, and then post-processes the list: adding missing parent directories,
 * deleting pending folders, sorting, and turning repeated moves into copies plus one delete. All
 * per-run state lives in instance fields that Build resets, so two Build calls on one instance
 * must not overlap.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace Cyotek.CopyTools
{
  public sealed class ActionBuilder
  {
    #region Instance Fields

    /// <summary>
    /// Result list, recreated on each Build and edited in place by the post-processing steps.
    /// </summary>
    private FileOperationCollection _actions;

    /// <summary>
    /// Membership set used by QueueOperation so an operation equal to one already queued is not
    /// added twice; operations added straight to _actions bypass it.
    /// </summary>
    private HashSet<FileOperation> _added;

    private bool _alwaysOverwrite;

    /// <summary>
    /// Seconds when either end point reports low-resolution timestamps, otherwise Milliseconds;
    /// passed to FileEntryComparison.IsNewer.
    /// </summary>
    private TruncateDateTimeComponent _comparePrecision;

    private bool _copyEmptyFolders;

    private bool _deleteEmptyFolders;

    private EndPointConfiguration? _destinationConfiguration;

    private IFileSystem? _destinationFileSystem;

    private CopyMode _fileCopyMode;

    private ICopyToolsAppSettings? _globalSettings;

    /// <summary>
    /// SortActions only sorts when this is true; it is set when the source has at least one
    /// location or when create or delete operations are queued.
    /// </summary>
    private bool _hasActions;

    private bool _hasDateRangeFilter;

    /// <summary>
    /// Set when a directory Create is queued; AppendMissingDestinationDirectories does nothing
    /// unless it is true.
    /// </summary>
    private bool _hasDirectoryOperations;

    private bool _includeSubFolders;

    private bool _onlyArchive;

    private bool _onlyMissing;

    private Profile? _profile;

    private CopyFlags _profileFlags;

    /// <summary>
    /// True only when a destination file system exists and its flags include Directories.
    /// </summary>
    private bool _queueDirectoryCreation;

    /// <summary>
    /// Upper bound on the last-write date; DateTime.MaxValue when the profile's MaximumAge is
    /// empty.
    /// </summary>
    private DateTime _rangeEnd;

    /// <summary>
    /// Lower bound on the last-write date; DateTime.MinValue when the profile's MinimumAge is
    /// empty.
    /// </summary>
    private DateTime _rangeStart;

    /// <summary>
    /// True for Copy, Mirror and Move; any other mode compares the source alone and produces
    /// deletes.
    /// </summary>
    private bool _requiresDestination;

    /// <summary>
    /// Folders whose files are all being deleted but which still have subdirectories, mapped to
    /// that subdirectory count; keys compare case-insensitively.
    /// </summary>
    private Dictionary<string, int> _retainedFoldersLookup;

    private bool _skipHidden;

    private bool _skipReadOnly;

    private bool _skipReparsePoints;

    private bool _skipSystem;

    private EndPointConfiguration? _sourceConfiguration;

    private IFileSystem? _sourceFileSystem;

    /// <summary>
    /// The inclusion filter is used both while listing trees and when mirror mode decides which
    /// destination entries it may delete.
    /// </summary>
    private FileInclusionService _sourceToDestinationService;

    private CancellationToken _token;

    private TokenServiceManager? _tokenServices;

    #endregion Instance Fields

    #region Properties

    /// <summary>
    /// If set before Build, it is used as given; otherwise it is resolved from the profile's
    /// destination, when the profile has one.
    /// </summary>
    public EndPointConfiguration? DestinationConfiguration
    {
      get => this._destinationConfiguration;
      set => this._destinationConfiguration = value;
    }

    public IFileSystem? DestinationFileSystem
    {
      get => this._destinationFileSystem;
      set => this._destinationFileSystem = value;
    }

    /// <summary>
    /// Passed to FileInclusionService as the application-wide filter.
    /// </summary>
    public ICopyToolsAppSettings GlobalSettings
    {
      get => this._globalSettings;
      set => this._globalSettings = value;
    }

    public Profile? Profile
    {
      get => this._profile;
      set => this._profile = value;
    }

    public EndPointConfiguration? SourceConfiguration
    {
      get => this._sourceConfiguration;
      set => this._sourceConfiguration = value;
    }

    public IFileSystem? SourceFileSystem
    {
      get => this._sourceFileSystem;
      set => this._sourceFileSystem = value;
    }

    /// <summary>
    /// Created by Build when null, and Reset at the start of every Build.
    /// </summary>
    public TokenServiceManager? TokenServices
    {
      get => this._tokenServices;
      set => this._tokenServices = value;
    }

    #endregion Properties

    #region Public Methods

    public FileOperationCollection Build()
    {
      // Same as Build(CancellationToken) but cannot be cancelled.
      return this.Build(CancellationToken.None);
    }

    public FileOperationCollection Build(CancellationToken token)
    {
      // A profile is required; without one Build throws InvalidOperationException.
      if (this._profile == null)
      {
        throw new InvalidOperationException(Resources.ActionBuilder_Build_Null_profile_exception);
      }

      // Fresh collections on each call, so repeated builds do not accumulate operations.
      this._actions = new FileOperationCollection();
      this._added = new HashSet<FileOperation>();
      this._token = token;

      // Must run before InitializeEndPoints, because resolving locations calls ResolveString,
      // which uses the token services; InitializeState in turn reads the end points resolved
      // there.
      this.InitializeTokenServices();

      // store resolved source & targets
      this.InitializeEndPoints();

      // set the defaults that we'll be using while processing
      this.InitializeState();

      // create the file source filter
      this._sourceToDestinationService = new FileInclusionService(
        this._profile, // secondary filters
        this._globalSettings, // the app's filtering
        this._sourceFileSystem.DirectorySeparator); // needed when building file entries lookups

      // prepare to read the sources
      DirectoryListOptions options = this.GetDirectoryListOptions();

      // For a multi-location source, each location is listed and compared separately; otherwise a
      // single pass runs with a null location.
      if ((this._sourceConfiguration.Definition.Options & EndPointDefinitionOptions.Locations) != 0)
      {
        // Source supports multiple locations... process each location
        LocationCollection locations = this._sourceConfiguration.Locations; // cache for perf, removes the need to resolve property multiple times
        // _hasActions is set true whenever at least one source location exists, so the final sort
        // happens in that case.
        this._hasActions = locations.Count > 0;

        for (int i = 0; i < locations.Count; i++)
        {
          string location = locations[i];

          this.BuildEntryLists(location, options, token);

          if (token.IsCancellationRequested)
          {
            break;
          }
        }
      }
      else
      {
        // Source does not support multiple locations
        this.BuildEntryLists(null, options, token);
      }

      // Post-processing also runs after cancellation, so a cancelled build returns whatever was
      // collected up to that point.
      this.SortAndFormatActions();

      return this._actions;
    }

    #endregion Public Methods

    #region Private Methods

    /// <summary>
    /// Collects the distinct destinations of queued directory Create operations, sorts them
    /// ordinally, and walks them from last to first, adding a Create for each missing ancestor. The
    /// shared lookup set means an ancestor is queued at most once, even when several paths share
    /// it.
    /// </summary>
    private void AppendMissingDestinationDirectories()
    {
      if (this._hasDirectoryOperations)
      {
        HashSet<string> lookup = new HashSet<string>(StringComparer.Ordinal);

        for (int i = 0; i < this._actions.Count; i++)
        {
          FileOperation op = this._actions[i];

          if (op.Operation == Operation.Create)
          {
            lookup.Add(op.Destination);
          }
        }

        string[] items = new string[lookup.Count];

        lookup.CopyTo(items);

        Array.Sort(items, StringComparer.Ordinal);

        for (int i = items.Length - 1; i >= 0; i--)
        {
          this.GenerateImplicitCreateOperations(lookup, items[i]);
        }
      }
    }

    /// <summary>
    /// Resolves tokens in the location, then lists the source tree through the inclusion filter. It
    /// throws DirectoryNotFoundException when the listing was not cancelled and the root does not
    /// exist, then compares the tree with each destination location, or once with none.
    /// </summary>
    private void BuildEntryLists(string? location, DirectoryListOptions options, CancellationToken token)
    {
      DirectoryEntry entry;

      string? path = this.ResolveString(location);

      entry = this._sourceFileSystem.GetDirectoryTree(path, options, this._sourceToDestinationService.ShouldIncludeSourceFile, token);

      if (!token.IsCancellationRequested)
      {
        if (!entry.Exists)
        {
          throw new DirectoryNotFoundException(string.Format(Resources.Error_NotFound, path));
        }

        if (this._destinationConfiguration != null && (this._destinationConfiguration.Definition.Options & EndPointDefinitionOptions.Locations) != 0)
        {
          // multi-path destination
          LocationCollection locations = this._destinationConfiguration.Locations; // cache for perf, removes the need to resolve property multiple times

          for (int j = 0; j < locations.Count; j++)
          {
            string destination = locations[j];

            this.ProcessDestination(entry, destination, options, token);

            if (token.IsCancellationRequested)
            {
              break;
            }
          }
        }
        else
        {
          // single-path (or no) destination
          this.ProcessDestination(entry, null, options, token);
        }
      }
    }

    /// <summary>
    /// For each source file, the same-named file is taken from the listed target files, or asked
    /// for from the destination file system when the listing lacks it. A file with a non-None
    /// reason becomes a Copy in Copy or Mirror mode and a Move in Move mode; any other mode throws,
    /// but only once some file needs an operation.
    /// </summary>
    private void CreateFileOperations(FileEntryCollection sourceEntries, FileEntryCollection targetEntries, DirectoryEntry target)
    {
      bool hasChildFileOperations = false;

      // Process files. Potential operations are Copy and Move
      for (int index = 0; index < sourceEntries.Count; index++)
      {
        FileEntry sourceEntry = sourceEntries[index];
        FileEntry? targetEntry;
        string name = sourceEntry.Name;

        // try and get the matching destination file
        if (!targetEntries.TryGetValue(name, out targetEntry))
        {
          targetEntry = this._destinationFileSystem.GetFile(target, name);
        }

        OperationReason reason = this.GetFileOperationReason(sourceEntry, targetEntry);

        if (reason != OperationReason.None)
        {
          hasChildFileOperations = true;

          switch (this._fileCopyMode)
          {
            case CopyMode.Copy:
            case CopyMode.Mirror:
              {
                this._actions.Add(new FileOperation(Operation.Copy, sourceEntry.FullPath, targetEntry.FullPath, sourceEntry.Size, reason));
              }
              break;

            case CopyMode.Move:
              {
                this._actions.Add(new FileOperation(Operation.Move, sourceEntry.FullPath, targetEntry.FullPath, sourceEntry.Size, reason));
              }
              break;

            default:
              throw new ArgumentOutOfRangeException();
          }
        }

        if (this._token.IsCancellationRequested)
        {
          break;
        }
      }

      // the destination supports directories and we have something to do or must create empty folders
      // queue a directory creation operation
      if (this._queueDirectoryCreation && (hasChildFileOperations || this._copyEmptyFolders))
      {
        // A Create for the target folder is queued only when the folder has a name and does not
        // exist yet. This happens only if destination directories are supported and either a file
        // in this folder is being copied or moved, or empty folders must be copied.
        if (target.Name != null && !target.Exists)
        {
          FileOperation createDirectoryOp = new FileOperation(Operation.Create, null, target.FullPath, FileSystemObjectType.Directory, OperationReason.Missing);

          this.QueueOperation(createDirectoryOp);
          this._hasActions = true;
          this._hasDirectoryOperations = true;
        }
      }
    }

    /// <summary>
    /// Used when no destination is needed: each file that is not skipped becomes a Delete.
    /// </summary>
    private void CreateOperations(DirectoryEntry entry, bool isRoot)
    {
      FileEntryCollection files = entry.Files;

      int deletedCount = 0;

      for (int i = 0; i < files.Count; i++)
      {
        FileEntry file = files[i];

        if (!this.IsSkipped(file))
        {
          deletedCount++;
          this._actions.Add(new FileOperation(Operation.Delete, file.FullPath, file.Size, FileSystemObjectType.File));
        }

        if (this._token.IsCancellationRequested)
        {
          break;
        }
      }

      // A non-root folder whose files are all deleted (including a folder with no files) is
      // deleted at once if it has no subdirectories. Otherwise it is kept in
      // _retainedFoldersLookup for ProcessPendingDirectoryDeletion. A cancelled loop leaves
      // deletedCount short, so the folder is kept.
      if (this._deleteEmptyFolders && deletedCount == files.Count && !isRoot)
      {
        int directoryCount = entry.Directories.Count;

        if (directoryCount == 0)
        {
          this._actions.Add(new FileOperation(Operation.Delete, entry.FullPath, FileSystemObjectType.Directory));
        }
        else
        {
          this._retainedFoldersLookup.Add(entry.FullPath, directoryCount);
        }
      }
    }

    /// <summary>
    /// Mirror mode: each destination subdirectory that passes the filter is matched by name against
    /// the source listing, falling back to the source file system. When no source directory exists,
    /// the whole destination directory is queued for removal.
    /// </summary>
    private void DeleteObsoleteDestinationDirectories(DirectoryEntry source, DirectoryEntryCollection sourceEntries, DirectoryEntryCollection targetEntries)
    {
      for (int index = 0; index < targetEntries.Count; index++)
      {
        DirectoryEntry targetEntry = targetEntries[index];
        string name = targetEntry.Name;

        if (this._sourceToDestinationService.ShouldIncludeSourceFile(targetEntry))
        {
          DirectoryEntry? sourceEntry;

          if (!sourceEntries.TryGetValue(name, out sourceEntry))
          {
            sourceEntry = this._sourceFileSystem.GetDirectory(source, name);
          }

          if (!sourceEntry.Exists)
          {
            // Directory doesn't exist, we can mirror the entire thing
            this.RemoveDirectory(targetEntry);
          }
        }
      }
    }

    /// <summary>
    /// Mirror mode: a destination file that passes the filter and has no same-named entry in the
    /// listed source files is queued for deletion. Only the listing is consulted here, with no
    /// fallback lookup.
    /// </summary>
    private void DeleteObsoleteDestinationFiles(FileEntryCollection sourceEntries, FileEntryCollection destinationEntries)
    {
      for (int index = 0; index < destinationEntries.Count; index++)
      {
        FileEntry targetEntry = destinationEntries[index];

        if (this._sourceToDestinationService.ShouldIncludeSourceFile(targetEntry) && !sourceEntries.TryGetValue(targetEntry.Name, out _))
        {
          this.QueueOperation(new FileOperation(Operation.Delete, null, targetEntry.FullPath, targetEntry.Size, FileSystemObjectType.File, OperationReason.Missing));
        }
      }
    }

    /// <summary>
    /// Groups Move operations by source path using the dictionary's default case-sensitive string
    /// comparison; the capacity of a quarter of the count is only an initial size.
    /// </summary>
    private Dictionary<string, List<FileOperation>> FindMoveOperations(FileOperationCollection operations)
    {
      Dictionary<string, List<FileOperation>> lookup = new Dictionary<string, List<FileOperation>>(operations.Count / 4);

      for (int i = 0; i < operations.Count; i++)
      {
        FileOperation operation = operations[i];

        if (operation.Operation == Operation.Move)
        {
          string key = operation.Source;

          if (!lookup.TryGetValue(key, out List<FileOperation>? values))
          {
            values = new List<FileOperation>();
            values.Add(operation);
            lookup.Add(key, values);
          }
          else
          {
            values.Add(operation);
          }
        }
      }

      return lookup;
    }

    /// <summary>
    /// Walks up from path through successive GetDirectoryName results until one is empty. For
    /// example, for a\b\c it checks a\b, then a. A parent whose own parent name is empty is treated
    /// as a root and skipped, and one already in the lookup or existing on disk is left alone.
    /// </summary>
    private void GenerateImplicitCreateOperations(HashSet<string> lookup, string path)
    {
      string? parentPath = this._destinationFileSystem.GetDirectoryName(path);

      while (!string.IsNullOrEmpty(parentPath))
      {
        if (!string.IsNullOrEmpty(this._destinationFileSystem.GetDirectoryName(parentPath)) // skip roots
            && !lookup.Contains(parentPath)
            && !this._destinationFileSystem.GetDirectory(null, parentPath).Exists)
        {
          FileOperation missingParentFolderOperation = new FileOperation(Operation.Create, null, parentPath, FileSystemObjectType.Directory, OperationReason.Missing);

          this.QueueOperation(missingParentFolderOperation);
          lookup.Add(parentPath);
          this._hasActions = true;
        }

        parentPath = this._destinationFileSystem.GetDirectoryName(parentPath);
      }
    }

    private DateTime GetActualDateTime(SlidingDate date, DateTime defaultDate)
    {
      // An empty sliding date means no bound, so the caller's default (MinValue or MaxValue) is
      // used.
      return date.IsEmpty ? defaultDate : date.Value;
    }

    /// <summary>
    /// Builds the flags handed to both tree listings, so source and destination are always listed
    /// with the same depth and reparse-point handling.
    /// </summary>
    private DirectoryListOptions GetDirectoryListOptions()
    {
      DirectoryListOptions options = DirectoryListOptions.None;

      if (this._profile.IncludeSubFolders)
      {
        options |= DirectoryListOptions.SubFolders;
      }

      if ((this._profileFlags & CopyFlags.ExcludeReparsePoints) != 0)
      {
        options |= DirectoryListOptions.ExcludeReparsePoints;
      }

      return options;
    }

    /// <summary>
    /// Values already assigned through the properties are kept. Missing configurations are resolved
    /// from the profile, and file systems are created from each configuration's definition. The
    /// destination is resolved only when the profile has one.
    /// </summary>
    private void InitializeEndPoints()
    {
#pragma warning disable CS8775
      if (this._sourceConfiguration == null)
      {
        this._sourceConfiguration = this.ResolveEndpointConfiguration(this._profile.Source);
      }

      if (this._sourceFileSystem == null)
      {
        this._sourceFileSystem = this._sourceConfiguration.Definition.CreateFileSystem(this._sourceConfiguration);
      }

      if (this._destinationConfiguration == null && this._profile.Destination != null)
      {
        // Only resolve the configuration if the profile has been configured with a destination
        this._destinationConfiguration = this.ResolveEndpointConfiguration(this._profile.Destination);
      }

      if (this._destinationFileSystem == null && this._destinationConfiguration != null)
      {
        this._destinationFileSystem = this._destinationConfiguration.Definition.CreateFileSystem(this._destinationConfiguration);
      }
#pragma warning restore CS8775
    }

    private void InitializeState()
    {
      this._hasActions = false;
      this._retainedFoldersLookup = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

      // Requires a destination file system whose flags include Directories; without one,
      // CreateFileOperations never queues folder creation.
      this._queueDirectoryCreation = this._destinationFileSystem != null && (this._destinationFileSystem.Flags & FileSystemFlags.Directories) != 0;
      this._profileFlags = this._profile.CopyFlags;

      this._fileCopyMode = this._profile.CopyMode;
      this._copyEmptyFolders = (this._profileFlags & CopyFlags.CopyEmptyFolders) != 0;
      this._deleteEmptyFolders = (this._profileFlags & CopyFlags.DeleteEmptyFolders) != 0;
      this._skipHidden = (this._profileFlags & CopyFlags.SkipHidden) != 0;
      this._skipReadOnly = (this._profileFlags & CopyFlags.SkipReadOnly) != 0;
      this._skipSystem = (this._profileFlags & CopyFlags.SkipSystem) != 0;
      this._skipReparsePoints = (this._profileFlags & CopyFlags.ExcludeReparsePoints) != 0;
      this._onlyArchive = (this._profileFlags & CopyFlags.OnlyArchive) != 0;
      this._onlyMissing = (this._profileFlags & CopyFlags.OnlyMissing) != 0;
      this._alwaysOverwrite = (this._profileFlags & CopyFlags.AlwaysOverwrite) != 0;

      this._includeSubFolders = this._profile.IncludeSubFolders;

      this._rangeStart = this.GetActualDateTime(this._profile.MinimumAge, DateTime.MinValue);
      this._rangeEnd = this.GetActualDateTime(this._profile.MaximumAge, DateTime.MaxValue);
      // The date filter is active if either bound was set in the profile, even when only one of
      // them was.
      this._hasDateRangeFilter = !this._profile.MinimumAge.IsEmpty || !this._profile.MaximumAge.IsEmpty;

      this._requiresDestination = this._fileCopyMode == CopyMode.Copy || this._fileCopyMode == CopyMode.Mirror || this._fileCopyMode == CopyMode.Move;
      // One low-resolution end point is enough to drop the comparison to whole seconds, so
      // sub-second differences alone do not make a file newer.
      this._comparePrecision = (this._destinationConfiguration != null && (this._destinationConfiguration.Definition.Options & EndPointDefinitionOptions.LowResolutionTimestamps) != 0)
                              || (this._sourceConfiguration.Definition.Options & EndPointDefinitionOptions.LowResolutionTimestamps) != 0 ? TruncateDateTimeComponent.Seconds : TruncateDateTimeComponent.Milliseconds;
    }

    private void InitializeTokenServices()
    {
      if (this._tokenServices == null)
      {
        this._tokenServices = TokenReplacementServiceManager.CreateManager();
      }

      // Reset runs on every build, whether the manager was supplied or just created.
      this._tokenServices.Reset();
    }

    /// <summary>
    /// True when any enabled skip option matches an attribute on the entry; with every skip option
    /// off it is always false.
    /// </summary>
    private bool IsSkipped(FileAttributes attributes)
    {
      return this._skipHidden && attributes.IsFlagSet(FileAttributes.Hidden)
             || this._skipReadOnly && attributes.IsFlagSet(FileAttributes.ReadOnly)
             || this._skipSystem && attributes.IsFlagSet(FileAttributes.System)
             || this._skipReparsePoints && attributes.IsFlagSet(FileAttributes.ReparsePoint);
    }

    /// <summary>
    /// An entry passing the attribute checks can still be skipped by the date range. Only the Date
    /// part of the UTC last-write time is compared, so a file written at any time on the same day
    /// as _rangeEnd still passes.
    /// </summary>
    private bool IsSkipped(FileEntryBase entry)
    {
      FileAttributes attributes = entry.Attributes;

      if (!this.IsSkipped(attributes))
      {
        return this._hasDateRangeFilter && (entry.LastWriteTimeUtc.Date < this._rangeStart || entry.LastWriteTimeUtc.Date > this._rangeEnd);
      }

      return true;
    }

    /// <summary>
    /// In Move mode with more than one destination location, one source file can produce several
    /// Moves, which cannot all succeed. Each is replaced in place by a Copy, and one Delete of the
    /// source is appended. For example, two Moves of a.txt become two Copies followed by a single
    /// Delete of a.txt. IndexOf relies on FileOperation equality to find each Move.
    /// </summary>
    private void OptimizeMoves()
    {
      if (this._profile.CopyMode == CopyMode.Move && this._destinationConfiguration.Locations.Count > 1)
      {
        Dictionary<string, List<FileOperation>> moveOperations = this.FindMoveOperations(this._actions);

        foreach (KeyValuePair<string, List<FileOperation>> kvp in moveOperations)
        {
          List<FileOperation> values = kvp.Value;

          if (values.Count > 1)
          {
            string source = kvp.Key;

            for (int i = 0; i < values.Count; i++)
            {
              FileOperation move = values[i];
              FileOperation newCopy;
              int index;

              index = this._actions.IndexOf(move);
              newCopy = FileOperation.CloneWithOperation(move, Operation.Copy);

              this._actions.RemoveAt(index);
              this._actions.Insert(index, newCopy);
            }

            this._actions.Add(new FileOperation(Operation.Delete, source, null, 0, FileSystemObjectType.File, FileOperationFlags.UpdateParentFolder, OperationReason.Mirroring));
          }
        }
      }
    }

    /// <summary>
    ///   Resolves the configuration of an end point to be located.
    /// </summary>
    private EndPointConfiguration ResolveEndpointConfiguration(EndPointConfiguration configuration)
    {
      EndPointConfiguration result;

      // Works on a Clone() of the configuration and replaces each location with its token-resolved
      // form.
      result = configuration.Clone();

      // resolve any location-based settings (search patterns, etc)
      LocationCollection locations = result.Locations;

      for (int i = 0; i < locations.Count; i++)
      {
        locations[i] = this.ResolveString(locations[i]);
      }

      return result;
    }

    /// <summary>
    /// Delete mode only: a retained folder is deleted when the number of directory Deletes whose
    /// parent is that folder equals its recorded subdirectory count. For example, a folder with 2
    /// subdirectories, both already queued for deletion, gives 2 matches, so the folder is queued
    /// too.
    /// </summary>
    private void ProcessPendingDirectoryDeletion()
    {
      if (this._fileCopyMode == CopyMode.Delete && this._deleteEmptyFolders && this._retainedFoldersLookup.Count != 0)
      {
        IList<FileOperation> deleteActions;
        bool getDeletes;

        // With several retained folders, directory Deletes are copied into a separate list that
        // also receives each new folder Delete. This lets a parent match children queued earlier
        // in the same pass. With one retained folder, the whole action list is scanned directly.
        if (this._retainedFoldersLookup.Count > 1)
        {
          deleteActions = new List<FileOperation>();

          for (int i = 0; i < this._actions.Count; i++)
          {
            FileOperation existingFileOperation = this._actions[i];

            if (existingFileOperation.Operation == Operation.Delete && existingFileOperation.Type == FileSystemObjectType.Directory)
            {
              deleteActions.Add(existingFileOperation);
            }
          }

          getDeletes = true;
        }
        else
        {
          deleteActions = this._actions;
          getDeletes = false;
        }

        foreach (KeyValuePair<string, int> kvp in this._retainedFoldersLookup)
        {
          string path = kvp.Key;
          int count = kvp.Value;
          int matches = 0;

          for (int i = 0; i < deleteActions.Count; i++)
          {
            FileOperation operation = deleteActions[i];

            if (operation.Operation == Operation.Delete && operation.Type == FileSystemObjectType.Directory)
            {
              string sourceDirectory = this._sourceFileSystem.GetDirectoryName(operation.Source);

              if (string.Equals(path, sourceDirectory, StringComparison.OrdinalIgnoreCase))
              {
                matches++;
              }
            }
          }

          if (matches == count)
          {
            FileOperation newOp = new FileOperation(Operation.Delete, path, FileSystemObjectType.Directory);

            this.QueueOperation(newOp);

            if (getDeletes)
            {
              deleteActions.Add(newOp);
            }

            this._hasActions = true;
          }
        }
      }
    }

    /// <summary>
    /// When a destination is needed, the destination path is built from the source and location,
    /// the method waits for it to come online, and the destination is listed with the same options
    /// and filter before both trees are compared.
    /// </summary>
    private void ProcessDestination(DirectoryEntry source, string? location, DirectoryListOptions options, CancellationToken token)
    {
      if (this._requiresDestination)
      {
        string? path = this.ResolveActionDirectoryName(source, location);

        if (this.IsDestinationOnline(path))
        {
          DirectoryEntry destination = this._destinationFileSystem.GetDirectoryTree(path, options, this._sourceToDestinationService.ShouldIncludeSourceFile, token);

          if (!token.IsCancellationRequested)
          {
            this.ProcessAll(source, destination);
          }
        }
      }
      else if (!token.IsCancellationRequested)
      {
        this.ProcessAll(source, null);
      }
    }

    /// <summary>
    /// Dispatches one directory pair. With a destination, it creates copy or move operations, and
    /// in Mirror mode it also deletes destination files and, when subfolders are included,
    /// destination directories missing from the source. Without a destination, it produces delete
    /// operations.
    /// </summary>
    private void ProcessSafe(DirectoryEntry sourceEntry, DirectoryEntry? targetEntry, bool isRoot)
    {
      if (this._requiresDestination)
      {
        FileEntryCollection sourceFiles = sourceEntry.Files;
        FileEntryCollection targetFiles = targetEntry.Files;

        this.CreateFileOperations(sourceFiles, targetFiles, targetEntry);

        if (this._fileCopyMode == CopyMode.Mirror)
        {
          this.DeleteObsoleteDestinationFiles(sourceFiles, targetFiles);

          if (this._includeSubFolders)
          {
            this.DeleteObsoleteDestinationDirectories(sourceEntry, sourceEntry.Directories, targetEntry.Directories);
          }
        }
      }
      else
      {
        this.CreateOperations(sourceEntry, isRoot);
      }
    }

    /// <summary>
    /// Walks the tree breadth first through a queue, so cancellation is checked after each
    /// directory. Only the first entry processed is passed as the root. Each child source folder is
    /// paired with a destination folder of the same name from the listing, or from the destination
    /// file system when the listing lacks it, or with null when there is no destination.
    /// </summary>
    private void ProcessAll(DirectoryEntry sourceEntry, DirectoryEntry? destinationEntry)
    {
      if (this._includeSubFolders)
      {
        Queue<SubDirectoryEntry> queued = new Queue<SubDirectoryEntry>();
        bool first = true;

        // Mimic recursion by processing the directories in a queue, adding new items to the list, which allows us
        // to abort the processing if required
        queued.Enqueue(new SubDirectoryEntry(sourceEntry, destinationEntry));

        do
        {
          SubDirectoryEntry info = queued.Dequeue();
          DirectoryEntry current = info.Source;
          DirectoryEntry? currentDestination = info.Destination;
          DirectoryEntryCollection directories = current.Directories;
          DirectoryEntryCollection? destinationDirectories = currentDestination?.Directories;

          this.ProcessSafe(current, currentDestination, first);

          first = false;

          for (int i = 0; i < directories.Count; i++)
          {
            DirectoryEntry entry = directories[i];
            DirectoryEntry? dest;
            string name = entry.Name;

            if (destinationDirectories == null)
            {
              dest = null;
            }
            else if (!destinationDirectories.TryGetValue(name, out dest))
            {
              dest = this._destinationFileSystem.GetDirectory(currentDestination, name);
            }

            queued.Enqueue(new SubDirectoryEntry(entry, dest));
          }

          if (queued.Count == 0)
          {
            break;
          }
        }
        while (!this._token.IsCancellationRequested);
      }
      else
      {
        this.ProcessSafe(sourceEntry, destinationEntry, true);
      }
    }

    private bool QueueOperation(FileOperation operation)
    {
      // Adds the operation only if an equal one has not already been queued; the return value says
      // whether it was added.
      if (this._added.Add(operation))
      {
        this._actions.Add(operation);

        return true;
      }

      return false;
    }

    /// <summary>
    /// Maps a source directory to its destination folder according to the profile's
    /// AppendSourcePath mode, then resolves tokens in the result.
    /// </summary>
    private string? ResolveActionDirectoryName(DirectoryEntry source, string? location)
    {
      string? path;

      AppendSourcePathMode mode = this._profile.AppendSourcePath;

      switch (mode)
      {
        case AppendSourcePathMode.AppendLastDirectory:
          {
            // Append the last directory in the source path to the destination location
            // e.g. source is c:\test\blah\ and destination is d:\copy\ then the path should be d:\copy\blah\

            path = this._destinationFileSystem.CombinePath(location, source.Name);
          }
          break;

        case AppendSourcePathMode.AppendAll:
          {
            // Force all parts of the source path to be appended to the destination location
            // Note: The root part of the source, such as the drive letter, is stripped
            // e.g. source is c:\test\blah\ and destination is d:\copy\ then the path should be d:\copy\test\blah\

            string fullPath = source.FullPath;
            // The root is found with the destination file system's path rules, then stripped from
            // the source path before combining.
            string? root = this._destinationFileSystem.GetPathRoot(fullPath);

            path = this._destinationFileSystem.CombinePath(location, root != null ? fullPath.Substring(root.Length) : fullPath);
          }
          break;

        default:
          {
            // Use the destination location as is
            path = location;
          }
          break;
      }

      return this.ResolveString(path);
    }

    private string? ResolveString(string? value)
    {
      // Null or empty values are returned unchanged without touching the token services.
      if (!string.IsNullOrEmpty(value))
      {
        value = this._tokenServices.Replace(value, this._profile);
      }

      return value;
    }

    /// <summary>
    /// Precedence runs as follows. A skipped source gives None. OnlyArchive depends only on the
    /// Archive attribute, ignoring the target. A missing target gives Missing. OnlyMissing with an
    /// existing target gives None. Without AlwaysOverwrite, the result is Newer only if the source
    /// is newer at _comparePrecision. Otherwise it is Forced.
    /// </summary>
    private OperationReason GetFileOperationReason(FileEntryBase sourceEntry, FileEntryBase targetEntry)
    {
      OperationReason reason = OperationReason.None;

      if (!this.IsSkipped(sourceEntry))
      {
        bool isArchive = sourceEntry.Attributes.IsFlagSet(FileAttributes.Archive);

        if (this._onlyArchive)
        {
          reason = isArchive ? OperationReason.Archive : OperationReason.None;
        }
        else
        {
          bool missing = targetEntry == null || !targetEntry.Exists;

          if (missing || this._onlyMissing)
          {
            reason = missing ? OperationReason.Missing : OperationReason.None;
          }
          else if (!this._alwaysOverwrite)
          {
            reason = FileEntryComparison.IsNewer(sourceEntry, targetEntry, this._comparePrecision) ? OperationReason.Newer : OperationReason.None;
          }
          else
          {
            reason = OperationReason.Forced;
          }
        }
      }

      return reason;
    }

    /// <summary>
    /// Checks once, then retries three times at three-second intervals, blocking the thread for up
    /// to about nine seconds. The wait does not observe the cancellation token. If the path is
    /// still offline, it throws CopyToolsException, so it never returns false.
    /// </summary>
    private bool IsDestinationOnline(string path)
    {
      bool result = this._destinationFileSystem.IsOnline(path);

      if (!result)
      {
        TimeSpan wait = TimeSpan.FromSeconds(3);

        // second chance, reconnecting to a network share can take a while
        for (int i = 0; i < 3; i++)
        {
          Thread.Sleep(wait);

          if (this._destinationFileSystem.IsOnline(path))
          {
            result = true;
            break;
          }
        }

        if (!result)
        {
          throw new CopyToolsException(string.Format(Resources.Destination_Offline, path));
        }
      }

      return result;
    }

    private void RemoveDirectory(DirectoryEntry sourceEntry)
    {
      // When the destination definition lacks NestedDelete, the entry's direct files and direct
      // subdirectories are queued for deletion before the directory itself.
      if (this._destinationConfiguration != null && (this._destinationConfiguration.Definition.Options & EndPointDefinitionOptions.NestedDelete) == 0)
      {
        // delete all of the contents manually
        for (int j = 0; j < sourceEntry.Files.Count; j++)
        {
          this.QueueOperation(new FileOperation(Operation.Delete, null, sourceEntry.Files[j].FullPath, FileSystemObjectType.File, OperationReason.Missing));
        }

        for (int j = 0; j < sourceEntry.Directories.Count; j++)
        {
          this.QueueOperation(new FileOperation(Operation.Delete, null, sourceEntry.Directories[j].FullPath, FileSystemObjectType.Directory, OperationReason.Missing));
        }
      }

      // delete the root directory itself
      this.QueueOperation(new FileOperation(Operation.Delete, null, sourceEntry.FullPath, FileSystemObjectType.Directory, OperationReason.Missing));
    }

    private void SortActions()
    {
      if (this._hasActions)
      {
        // Uses FileOperation's own ordering.
        this._actions.Sort();
      }
    }

    /// <summary>
    /// Implicit creates and pending folder deletes are added before sorting so they are ordered
    /// with the rest. OptimizeMoves runs after sorting, so its Delete operations end up after every
    /// sorted operation.
    /// </summary>
    private void SortAndFormatActions()
    {
      this.AppendMissingDestinationDirectories();
      this.ProcessPendingDirectoryDeletion();
      this.SortActions();

      // Convert Move operations to the same file into Copy operations followed by a single Delete
      this.OptimizeMoves();
    }

    #endregion Private Methods

    #region Structs

    /// <summary>
    /// Pairs a source directory with its matching destination directory (null when there is no
    /// destination) for the breadth-first queue in ProcessAll.
    /// </summary>
    private readonly struct SubDirectoryEntry
    {
      #region Constructors

      public SubDirectoryEntry(DirectoryEntry source, DirectoryEntry? destination)
      {
        this.Source = source;
        this.Destination = destination;
      }

      #endregion Constructors

      #region Properties

      public DirectoryEntry? Destination { get; }

      public DirectoryEntry Source { get; }

      #endregion Properties
    }

    #endregion Structs
  }
}
