/*
 * Runs one configured copy profile from start to finish. Run checks that the runner is idle, then
 * builds the logger, token services and source and destination file systems, logs an overview,
 * runs the RunBefore program, asks an ActionBuilder for the list of file operations and executes
 * them in order. Each operation goes through PerformOperation, which raises events, dispatches to
 * the copy, create or delete helpers and turns exceptions into continue, halt or retry results
 * that ProcessOperations acts on. Per-run state such as counters, the error list and the
 * cancellation token lives in fields that are reset at the start of Run, and most setters refuse
 * changes while a run is busy. The finally block commits and disposes the file systems, runs the
 * RunAfter program and writes the result back onto the profile.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using Cyotek.CopyTools.LogProviders;
using Cyotek.IO;
using Cyotek.Win32;

namespace Cyotek.CopyTools
{
  public class ProfileRunner : IDisposable
  {
    #region Constants

    /// <summary>
    /// The default threshold is 1 MiB (1,048,576 bytes): files with a non-zero size below it are
    /// staged through a reused MemoryStream instead of a temporary file.
    /// </summary>
    public const int DefaultMaximumMemoryFileSize = 1 * 1024 * 1024;

    #endregion

    #region Instance Fields

    /// <summary>
    /// The maximum size of file to process using in-memory streams.
    /// </summary>
    private readonly int _maximumMemoryFileSize;

    /// <summary>
    /// Sum of the sizes of operations counted as processed in this run. It feeds progress and the
    /// result's BytesCopied, and it includes failed operations that ended in Continue or Halt.
    /// </summary>
    private long _batchBytesCopied;

    private CompareService _compareService;

    private bool _continueOnError;

    private int _currentProgress;

    private EndPointConfiguration _destinationConfiguration;

    private IFileSystem _destinationFileSystem;

    private bool _destinationFileSystemRawAccess;

    /// <summary>
    /// When set, CommitFileSystems skips committing the destination.
    /// </summary>
    private bool _destinationFileSystemRealtime;

    /// <summary>
    /// True when the destination definition has the Local option. Large copies then stage their
    /// temporary file next to the destination instead of in the system temp folder.
    /// </summary>
    private bool _destinationIsIsLocal;

    private bool _disposed;

    private FileOperationResultCollection _errors;

    /// <summary>
    /// Case-insensitive set of source paths that have already failed. Operations flagged
    /// CheckSourceErrors whose source is in this set are rejected.
    /// </summary>
    private HashSet<string> _errorSources;

    private EventHandlerList _eventHandlers;

    private ExecuteProgramService _executeProgramService;

    private long _filesCopied;

    private long _filesDeleted;

    private FileSystemOptions _fileSystemOptions;

    private ICopyToolsAppSettings _globalSettings;

    private bool _isBusy;

    /// <summary>
    /// Set only when the runner created the logger itself, so Dispose releases only a logger it
    /// owns and leaves one assigned through Logger alone.
    /// </summary>
    private bool _isLoggerAllocated;

    private ILog _log;

    private bool _logOnlyErrorsAndSummaries;

    /// <summary>
    /// Percentage worth of one progress unit, either one byte or one operation, computed in
    /// CreateOperationStatistics.
    /// </summary>
    private double _operationProgress;

    /// <summary>
    /// Reused across operations for small-file transfers and disposed together with the runner.
    /// </summary>
    private MemoryStream _operationStream;

    /// <summary>
    /// Number of PerformOperation calls in the run, retries included. It is added to the byte total
    /// when computing progress.
    /// </summary>
    private int _operations;

    private Profile _proifle;

    private QueueReason _queueReason;

    private bool _resetArchive;

    private RetryAction _retryAction;

    private TimeSpan _retryDelay;

    private EndPointConfiguration _sourceConfiguration;

    private IFileSystem _sourceFileSystem;

    /// <summary>
    /// Set from the source file system's Realtime flag; when true, CommitFileSystems does not
    /// commit the source.
    /// </summary>
    private bool _sourceFileSystemIsVirtual;

    private bool _sourceFileSystemRawAccess;

    private CancellationToken _token;

    private TokenServiceManager _tokenServices;

    private long _totalBytes;

    /// <summary>
    /// True when the source file system reports that it can copy or move straight to the
    /// destination, bypassing stream staging.
    /// </summary>
    private bool _useDirectCopy;

    private bool _verifyCopy;

    #endregion Instance Fields

    #region  Events

    [Category("Property Changed")]
    public event EventHandler Analyzed
    {
      add => this.Events.AddHandler(_analyzedKey, value);
      remove => this.Events.RemoveHandler(_analyzedKey, value);
    }

    [Category("Behavior")]
    public event EventHandler Analyzing
    {
      add => this.Events.AddHandler(_analyzingKey, value);
      remove => this.Events.RemoveHandler(_analyzingKey, value);
    }

    [Category("Behavior")]
    public event EventHandler Copied
    {
      add => this.Events.AddHandler(_copiedKey, value);
      remove => this.Events.RemoveHandler(_copiedKey, value);
    }

    [Category("Behavior")]
    public event EventHandler Copying
    {
      add => this.Events.AddHandler(_copyingKey, value);
      remove => this.Events.RemoveHandler(_copyingKey, value);
    }

    [Category("Property Changed")]
    public event EventHandler LoggerChanged
    {
      add => this.Events.AddHandler(_loggerChangedKey, value);
      remove => this.Events.RemoveHandler(_loggerChangedKey, value);
    }

    [Category("Behavior")]
    public event EventHandler<FileOperationExceptionEventArgs> OperationException
    {
      add => this.Events.AddHandler(_operationExceptionKey, value);
      remove => this.Events.RemoveHandler(_operationExceptionKey, value);
    }

    [Category("Behavior")]
    public event EventHandler<FileOperationProgressEventArgs> Processed
    {
      add => this.Events.AddHandler(_processedKey, value);
      remove => this.Events.RemoveHandler(_processedKey, value);
    }

    [Category("Behavior")]
    public event EventHandler<FileOperationCancelEventArgs> Processing
    {
      add => this.Events.AddHandler(_processingKey, value);
      remove => this.Events.RemoveHandler(_processingKey, value);
    }

    [Category("Behavior")]
    public event EventHandler<FileOperationCancelEventArgs> SharingViolation
    {
      add => this.Events.AddHandler(_sharingViolationKey, value);
      remove => this.Events.RemoveHandler(_sharingViolationKey, value);
    }

    #endregion

    #region Constructors

    public ProfileRunner()
      : this(DefaultMaximumMemoryFileSize)
    {
    }

    /// <summary>
    /// The threshold is stored as given, and a value of zero or less turns off the in-memory path
    /// for files with positive sizes.
    /// </summary>
    public ProfileRunner(int maximumMemoryFileSize) => this._maximumMemoryFileSize = maximumMemoryFileSize;

    #endregion

    #region Properties

    public CompareService CompareService
    {
      get => this._compareService;
      set
      {
        this.ThrowIfBusy();

        this._compareService = value;
      }
    }

    public IFileSystem DestinationFileSystem => this._destinationFileSystem;

    public FileOperationResultCollection Errors => this._errors;

    public ExecuteProgramService ExecuteProgramService
    {
      get => this._executeProgramService;
      set
      {
        this.ThrowIfBusy();

        this._executeProgramService = value;
      }
    }

    public ICopyToolsAppSettings GlobalSettings
    {
      get => this._globalSettings;
      set
      {
        this.ThrowIfBusy();

        this._globalSettings = value;
      }
    }

    public bool IsBusy => this._isBusy;

    [Browsable(false)]
    // ReSharper disable once ConvertToAutoProperty
    public bool IsDisposed { get => this._disposed; private set => this._disposed = value; }

    public ILog Logger
    {
      get => this._log;
      set
      {
        this.ThrowIfBusy();

        this._log = value;
        this.OnLoggerChanged(EventArgs.Empty);
      }
    }

    public Profile Profile
    {
      get => this._proifle;
      set
      {
        this.ThrowIfBusy();

        this._proifle = value;
      }
    }

    public QueueReason Reason
    {
      get => this._queueReason;
      set
      {
        this.ThrowIfBusy();

        this._queueReason = value;
      }
    }

    public IFileSystem SourceFileSystem => this._sourceFileSystem;

    public TokenServiceManager TokenServices
    {
      get => this._tokenServices;
      // Unlike the other configurable properties, this setter does not call ThrowIfBusy. Run
      // creates a manager when none is set and resets it on every run.
      set => this._tokenServices = value;
    }

    /// <summary>
    /// The list is created on first access, which happens only through event add and remove. The On
    /// methods read the field directly, so raising an event with no subscribers allocates nothing.
    /// </summary>
    protected EventHandlerList Events => this._eventHandlers ?? (this._eventHandlers = new EventHandlerList());

    #endregion

    #region Methods

    public ProfileRunResult Run()
    {
      return this.Run(CancellationToken.None);
    }

    /// <summary>
    /// Throws InvalidOperationException before touching any state if a run is already in progress
    /// or no profile is set. Exceptions inside the main try are recorded as errors against
    /// FileOperation.Empty and logged rather than propagated, so callers learn of failure through
    /// CompletedWithErrors.
    /// </summary>
    public ProfileRunResult Run(CancellationToken token)
    {
      ProfileRunResult result = default;

      if (this._isBusy)
      {
        throw new InvalidOperationException(Resources.Text.ProfileRunnerAlreadyBusyException);
      }

      if (this._proifle == null)
      {
        throw new InvalidOperationException(Resources.Text.ProfileNotConfiguredException);
      }

      this._isBusy = true;

      // Created before the try so the catch and finally blocks have a non-null logger; a NullLog
      // is used when the log service supplies none.
      this.CreateLoggerIfRequired();

      try
      {
        if (this._globalSettings != null && this._globalSettings.PreventSystemSleep)
        {
          Win32Interop.PreventSystemSleep();
        }

        this._proifle.Status = ProfileStatus.InProgress;

        // Counters and error collections are replaced at the start of each run, so the runner can
        // be reused and Errors reflects only the latest run.
        this._token = token;
        this._errors = new FileOperationResultCollection();
        this._errorSources = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        this._batchBytesCopied = 0L;
        this._filesCopied = 0L;
        this._filesDeleted = 0L;
        this._operations = 0;

        this.CreateTokenServiceManager();
        this.CreateEndPoints();

        // A missing source stops the run. A destination is optional, and it is an error only when
        // a configuration exists but yields no file system.
        if (this._sourceFileSystem == null)
        {
          throw new InvalidOperationException(Resources.Text.SourceFileSystemNotConfigured);
        }

        if (this._destinationConfiguration != null && this._destinationFileSystem == null)
        {
          throw new InvalidOperationException(Resources.Text.DestinationFileSystemNotConfigured);
        }

        this.CreateDefaultServices();
        this.CreateFileSystemOptions();
        this.LogOverview();

        // RunBefore runs before analysis, so its RunOnlyIfNoErrors check sees the error list that
        // was just emptied.
        this.RunPrologue(this._proifle.RunBefore);

        FileOperationCollection operations;

        try
        {
          this.OnAnalyzing(EventArgs.Empty);

          operations = this.AnalyzeOperations();
        }
        finally
        {
          // Analyzed is raised even when AnalyzeOperations throws, and the exception then
          // continues to the outer catch.
          this.OnAnalyzed(EventArgs.Empty);
        }

        // With no operations, ProcessOperations is skipped entirely, so no Copying event is raised
        // and no progress statistics are computed.
        if (operations.Count != 0)
        {
          this.ProcessOperations(operations);
        }
      }
      catch (Exception ex)
      {
        this._errors.Add(new FileOperationResult(FileOperation.Empty, ex));
        this._log.WriteException(ex);
      }
      finally
      {
        // Each cleanup step goes through ExecuteAction, so a commit failure does not stop disposal
        // or the RunAfter program, and each failure is added to the errors.
        this.ExecuteAction(this.CommitFileSystems);
        this.ExecuteAction(this.DisposeFileSystems);
        this.ExecuteAction(this.RunEpilogue);

        this._log.WriteLine(LogType.Summary, string.Format(Resources.Text.RunSummary, this._proifle.Name, this._filesCopied, this._filesDeleted, this._errors.Count));

        this._isBusy = false;

        // Evaluated after the cleanup steps, so failures in commit, dispose or the epilogue also
        // mark the run as completed with errors.
        var completedWithErrors = this._errors.Count != 0;

        result = new ProfileRunResult(this._filesCopied, this._filesDeleted, this._batchBytesCopied, completedWithErrors);

        this._proifle.Errors = this._errors;
        this._proifle.LastResult = result;
        this._proifle.CompletedWithErrors = completedWithErrors;
        // Cancellation takes precedence: a cancelled run is reported as Cancelled even when it
        // also recorded errors.
        this._proifle.Status = token.IsCancellationRequested ? ProfileStatus.Cancelled : completedWithErrors ? ProfileStatus.CompletedWithErrors : ProfileStatus.Completed;
        this._proifle.LastRun = SystemTime.Now;

        // Manual and cancelled runs leave NextRun unchanged; otherwise the schedule computes the
        // next time from this run's LastRun.
        if (this._queueReason != QueueReason.Manual && !token.IsCancellationRequested)
        {
          this._proifle.NextRun = this._proifle.Schedule.GetNextTime(this._proifle.LastRun);
        }

        // Called whether or not PreventSystemSleep was requested at the start.
        Win32Interop.AllowSleep();
        this.OnCopied(EventArgs.Empty);
      }

      return result;
    }

    protected virtual void Dispose(bool disposing)
    {
      if (!this.IsDisposed)
      {
        if (disposing)
        {
          this._sourceFileSystem?.Dispose();
          this._destinationFileSystem?.Dispose();

          if (this._isLoggerAllocated)
          {
            this._log?.Dispose();
          }

          this._operationStream?.Dispose();
        }

        this.IsDisposed = true;
      }
    }

    protected virtual void OnAnalyzed(EventArgs e)
    {
      EventHandler handler = (EventHandler)this._eventHandlers?[_analyzedKey];
      handler?.Invoke(this, e);
    }

    protected virtual void OnAnalyzing(EventArgs e)
    {
      EventHandler handler = (EventHandler)this._eventHandlers?[_analyzingKey];
      handler?.Invoke(this, e);
    }

    protected virtual void OnCopied(EventArgs e)
    {
      EventHandler handler = (EventHandler)this._eventHandlers?[_copiedKey];
      handler?.Invoke(this, e);
    }

    protected virtual void OnCopying(EventArgs e)
    {
      EventHandler handler = (EventHandler)this._eventHandlers?[_copyingKey];
      handler?.Invoke(this, e);
    }

    protected virtual void OnLoggerChanged(EventArgs e)
    {
      EventHandler handler = (EventHandler)this._eventHandlers?[_loggerChangedKey];
      handler?.Invoke(this, e);
    }

    protected virtual void OnOperationException(FileOperationExceptionEventArgs e)
    {
      EventHandler<FileOperationExceptionEventArgs> handler = (EventHandler<FileOperationExceptionEventArgs>)this._eventHandlers?[_operationExceptionKey];
      handler?.Invoke(this, e);
    }

    protected virtual void OnProcessed(FileOperationProgressEventArgs e)
    {
      EventHandler<FileOperationProgressEventArgs> handler = (EventHandler<FileOperationProgressEventArgs>)this._eventHandlers?[_processedKey];
      handler?.Invoke(this, e);
    }

    protected virtual void OnProcessing(FileOperationCancelEventArgs e)
    {
      EventHandler<FileOperationCancelEventArgs> handler = (EventHandler<FileOperationCancelEventArgs>)this._eventHandlers?[_processingKey];
      handler?.Invoke(this, e);
    }

    /// <summary>
    /// These checks let PerformOperation skip building event-argument objects when no handler is
    /// attached.
    /// </summary>
    private bool IsOperationCancelEventHooked()
    {
      return this._eventHandlers != null && this._eventHandlers[_processingKey] != null;
    }

    private bool IsProgressEventHooked()
    {
      return this._eventHandlers != null && this._eventHandlers[_processedKey] != null;
    }

    private bool IsSharingViolationEventHooked()
    {
      return this._eventHandlers != null && this._eventHandlers[_sharingViolationKey] != null;
    }

    protected virtual void OnSharingViolation(FileOperationCancelEventArgs e)
    {
      EventHandler<FileOperationCancelEventArgs> handler = (EventHandler<FileOperationCancelEventArgs>)this._eventHandlers?[_sharingViolationKey];
      handler?.Invoke(this, e);
    }

    /// <summary>
    /// Returns true as soon as one location still contains tokens according to the token services,
    /// and false for an empty collection.
    /// </summary>
    private bool CheckUnmatchedTokens(LocationCollection locations)
    {
      var result = false;

      for (var i = 0; i < locations.Count; i++)
      {
        if (this._tokenServices.ContainsTokens(locations[i]))
        {
          result = true;
          break;
        }
      }

      return result;
    }

    /// <summary>
    /// The source is committed unless its Realtime flag was set, and the destination unless it is
    /// realtime or absent. Called at the end of Run and before verification in Compare.
    /// </summary>
    private void CommitFileSystems()
    {
      if (!this._sourceFileSystemIsVirtual)
      {
        this._sourceFileSystem.Commit(this._token);
      }

      if (!this._destinationFileSystemRealtime)
      {
        this._destinationFileSystem?.Commit(this._token);
      }
    }

    /// <summary>
    /// ActionBuilder receives the resolved configurations rather than the profile's originals, so
    /// token replacement done in CreateEndPoints applies to the analysis.
    /// </summary>
    private FileOperationCollection AnalyzeOperations()
    {
      ActionBuilder builder;

      builder = new ActionBuilder
      {
        Profile = this._proifle,
        SourceFileSystem = this._sourceFileSystem,
        SourceConfiguration = this._sourceConfiguration,
        DestinationFileSystem = this._destinationFileSystem,
        DestinationConfiguration = this._destinationConfiguration,
        GlobalSettings = this._globalSettings,
        TokenServices = this._tokenServices
      };

      return builder.Build(this._token);
    }

    private bool CheckForErrorSource(string source)
    {
      return this._errorSources != null && this._errorSources.Contains(source);
    }

    private EndPointConfiguration CloneAndReplaceUnsupportedTokens(EndPointConfiguration configuration)
    {
      EndPointConfiguration clone;

      // A clone is made only when the definition uses locations and at least one location still
      // holds tokens; otherwise the original configuration, or null, is returned as is.
      if (configuration != null &&
          (configuration.Definition.Options & EndPointDefinitionOptions.Locations) != 0 &&
          this.CheckUnmatchedTokens(configuration.Locations))
      {
        // at least one token replacement failed
        // clone configuration
        clone = configuration.Clone();
        LocationCollection cloneLocations;

        cloneLocations = clone.Locations;

        for (var i = 0; i < cloneLocations.Count; i++)
        {
          // Replaced values are written into the clone's location collection, not into
          // configuration.Locations.
          cloneLocations[i] = this._tokenServices.Replace(cloneLocations[i], this._proifle);
        }
      }
      else
      {
        clone = configuration;
      }

      return clone;
    }

    private void CreateEndPoints()
    {
      this._sourceConfiguration = this.CloneAndReplaceUnsupportedTokens(this._proifle.Source);
      this._sourceFileSystem = this._sourceConfiguration?.Definition?.CreateFileSystem(this._sourceConfiguration);

      this._destinationConfiguration = this.CloneAndReplaceUnsupportedTokens(this._proifle.Destination);
      this._destinationFileSystem = this._destinationConfiguration?.Definition?.CreateFileSystem(this._destinationConfiguration);

      // Direct copy needs both file systems and the source's agreement, so it stays false for a
      // profile that has only a source.
      this._useDirectCopy = this._sourceFileSystem != null && this._destinationFileSystem != null && this._sourceFileSystem.CanUseDirectOperations(this._sourceConfiguration, this._destinationConfiguration, this._destinationFileSystem);

      if (this._destinationConfiguration?.Definition != null)
      {
        this._destinationIsIsLocal = (this._destinationConfiguration.Definition.Options & EndPointDefinitionOptions.Local) != 0;
      }

      if (this._sourceFileSystem != null)
      {
        this._sourceFileSystemRawAccess = (this._sourceFileSystem.Flags & FileSystemFlags.RawAccess) != 0;
        this._sourceFileSystemIsVirtual = (this._sourceFileSystem.Flags & FileSystemFlags.Realtime) != 0;
      }
      if (this._destinationFileSystem != null)
      {
        this._destinationFileSystemRawAccess = (this._destinationFileSystem.Flags & FileSystemFlags.RawAccess) != 0;
        this._destinationFileSystemRealtime = (this._destinationFileSystem.Flags & FileSystemFlags.Realtime) != 0;
      }
    }

    private void CreateFileSystemOptions()
    {
      this._fileSystemOptions = new FileSystemOptions
      {
        SourceFileSystem = this._sourceFileSystem,
        DestinationFileSystem = this._destinationFileSystem,
        Flags = this._proifle.CopyFlags
      };

      // Only ErrorAction.Continue keeps the run going after a general failure; any other value
      // makes PerformOperation return Halt.
      this._continueOnError = this._proifle.ErrorAction == ErrorAction.Continue;
      this._resetArchive = (this._proifle.CopyFlags & CopyFlags.ResetArchive) != 0;
      this._verifyCopy = (this._proifle.CopyFlags & CopyFlags.Compare) != 0;
      this._retryAction = this._proifle.RetryAction;
      this._retryDelay = this._proifle.RetryDelay;
      // Delays under one second, including zero or negative ones, are replaced by
      // Profile.DefaultRetryInterval. For example, 500 ms becomes the default.
      if (this._retryDelay.TotalSeconds < 1)
      {
        this._retryDelay = Profile.DefaultRetryInterval;
      }
    }

    private void CreateLoggerIfRequired()
    {
      if (this._log == null)
      {
        this._isLoggerAllocated = true;
        // The log service may return null, in which case a NullLog keeps later WriteLine calls
        // valid.
        this._log = LogService.Default.GetLog(this._proifle, this._globalSettings);
        if (this._log == null)
        {
          this._log = new NullLog();
        }
      }

      // Read on every run, even when the logger was supplied from outside.
      this._logOnlyErrorsAndSummaries = (this._proifle.CopyFlags & CopyFlags.LogOnlyErrorsAndSummaries) != 0;
    }

    private void CreateOperationStatistics(FileOperationCollection operations)
    {
      this._currentProgress = 0;
      this._totalBytes = 0;

      for (var i = 0; i < operations.Count; i++)
      {
        this._totalBytes += operations[i].Size;
      }

      // calculate the maximum amount of data we are expecting
      // we use this along with the amount copied to calculate a percentage complete
      long totalData;

      // Each operation counts as one extra unit, so zero-byte operations still move progress. For
      // sizes 100 and 300, totalData is 402 and each unit is worth 100 / 402, about 0.249 percent.
      totalData = this._totalBytes + operations.Count;
      this._operationProgress = totalData != 0
        ? 100.0 / (double)totalData
        : 0;

      if (double.IsInfinity(this._operationProgress) || double.IsNaN(this._operationProgress))
      {
        // special case
        this._errors.Add(new FileOperationResult(FileOperation.Empty, new Exception(Resources.Text.ActionsEmptyError)));
        this._operationProgress = 0;
      }
    }

    private void CreateDefaultServices()
    {
      // A default is filled in only when the caller assigned no service, and the chosen default
      // stays in the field for later runs.
      this._compareService = this._compareService ?? CompareService.Default;
      this._executeProgramService = this._executeProgramService ?? ExecuteProgramService.Default;
    }

    private void CreateTokenServiceManager()
    {
      if (this._tokenServices == null)
      {
        this._tokenServices = TokenReplacementServiceManager.CreateManager();
      }

      // Reset runs on every Run, including when the caller supplied the manager.
      this._tokenServices.Reset();
    }

    private void DisposeFileSystems()
    {
      this._sourceFileSystem?.Dispose();
      this._destinationFileSystem?.Dispose();
    }

    private void LogAdvancedOption(FileOperation operation)
    {
      this._log.WriteLine(LogType.Info, $"\t+ {operation}");
    }

    private void LogEndPointConfiguration(string[] locations, string title)
    {
      foreach (var location in locations)
      {
        this._log.WriteLine(LogType.Overview, $"\t* {location} {title}");
      }
    }

    private void LogFilters(FilterCollection filters, bool useGlobal, string[] globalPatterns, string title, string filterType)
    {
      // Nothing is logged when there are no profile patterns and global patterns are off, null or
      // empty. A pattern that appears in both lists is printed once.
      if (filters.Any() || (useGlobal && globalPatterns != null && globalPatterns.Any()))
      {
        var patterns = new List<string>(filters);

        if (useGlobal && globalPatterns != null)
        {
          patterns.AddRange(globalPatterns);
        }

        this._log.WriteLine(LogType.Overview, title);

        foreach (var pattern in patterns.Distinct())
        {
          this._log.WriteLine(LogType.Overview, $"\t* {pattern} ({filterType})");
        }
      }
    }

    private void LogOverview()
    {
      this._log.WriteLine(LogType.Summary, string.Format(Resources.Text.ProfileKickoff, this._proifle.Name));

      this._log.WriteLine(LogType.Overview, Resources.Text.ProfileSummary);

      // Run has already thrown if no source file system was created, so the source configuration
      // exists here.
      this.LogEndPointConfiguration(this._sourceConfiguration.Definition.GetLocations(this._sourceConfiguration), Resources.Text.ProfileSource);
      if (this._destinationConfiguration != null)
      {
        this._log.WriteLine(LogType.Overview, Resources.Text.ProfileDestination);
        this.LogEndPointConfiguration(this._destinationConfiguration.Definition.GetLocations(this._destinationConfiguration), Resources.Text.ProfileDestinationDescription);
      }

      this.LogFilters(this._proifle.InclusionFilters, this._proifle.UseGlobalInclusionFilters, this._globalSettings?.InclusionFilters, Resources.Text.ProfileFilterInclusions, Resources.Text.ProfileSource);
      this.LogFilters(this._proifle.ExclusionFilters, this._proifle.UseGlobalExclusionFilters, this._globalSettings?.ExclusionFilters, Resources.Text.ProfileFilterExclusions, Resources.Text.ProfileFilterDestinationDescription);
    }

    /// <summary>
    /// In errors-and-summaries mode the operation was not logged before it ran, so it is logged
    /// here to give the exception context. The source is recorded so that later CheckSourceErrors
    /// operations from the same path are refused.
    /// </summary>
    private void LogOperationError(FileOperation operation, Exception ex)
    {
      if (this._logOnlyErrorsAndSummaries)
      {
        this.LogAdvancedOption(operation);
      }

      this._log.WriteException(ex);

      this._errors.Add(new FileOperationResult(operation, ex));

      if (!string.IsNullOrEmpty(operation.Source))
      {
        this._errorSources.Add(operation.Source);
      }

      this.OnOperationException(new FileOperationExceptionEventArgs(operation, ex));
    }

    private void CopyFile(FileOperation operation)
    {
      // With the Reverse flag the two file systems swap roles while the paths are used as given,
      // so data flows from the destination side back to the source side.
      var reverse = (operation.Flags & FileOperationFlags.Reverse) != 0;
      var source = operation.Source;
      var destination = operation.Destination;
      var move = operation.Operation == Operation.Move;
      IFileSystem sourceFileSystem;
      IFileSystem destinationFileSystem;

      if (reverse)
      {
        sourceFileSystem = this._destinationFileSystem;
        destinationFileSystem = this._sourceFileSystem;
      }
      else
      {
        sourceFileSystem = this._sourceFileSystem;
        destinationFileSystem = this._destinationFileSystem;
      }

      // A direct move counts as one copy and one deletion, the same counts the staged path
      // produces through TransferFile.
      if (this._useDirectCopy)
      {
        if (move)
        {
          destinationFileSystem.Move(source, destination, this._fileSystemOptions, this._token);
          this._filesDeleted++;
        }
        else
        {
          destinationFileSystem.Copy(source, destination, this._fileSystemOptions, this._token);
        }

        this._filesCopied++;
      }
      else if (operation.Size != 0 && operation.Size < this._maximumMemoryFileSize)
      {
        // use a memory stream as an interim location
        if (this._operationStream == null)
        {
          // The stream is created once and then truncated before each reuse. With the default
          // threshold, a 500 KB file takes this path, while empty files and files of 1 MiB or more
          // use a temporary file.
          this._operationStream = new MemoryStream();
        }
        else
        {
          this._operationStream.Position = 0;
          this._operationStream.SetLength(0);
        }

        this.TransferFile(this._operationStream, sourceFileSystem, source, destinationFileSystem, destination, move);
      }
      else
      {
        // For a local destination, the temp file sits in the destination file's directory under a
        // random name; otherwise Path.GetTempFileName supplies a path in the system temp folder.
        var tempPath = this._destinationIsIsLocal
          ? this._destinationFileSystem.CombinePath(this._destinationFileSystem.GetDirectoryName(destination), System.IO.Path.GetRandomFileName())
          : System.IO.Path.GetTempFileName();

        using (var tempFile = new TempFile(tempPath))
        {
          // The 64 KB-buffered stream is opened exclusively for both writing and reading back, and
          // it is disposed before the TempFile scope ends.
          using (var stream = new FileStream(tempFile.FileName, FileMode.Create, FileAccess.ReadWrite, FileShare.None, 65536))
          {
            this.TransferFile(stream, sourceFileSystem, source, destinationFileSystem, destination, move);
          }
        }
      }

      // Archive reset and verification apply only to copies, because after a move the source no
      // longer exists. Both use the file systems as possibly swapped by Reverse.
      if (!move)
      {
        if (this._resetArchive)
        {
          this.ResetArchiveFlag(source, sourceFileSystem);
        }

        if (this._verifyCopy)
        {
          this.Compare(source, sourceFileSystem, destination, destinationFileSystem);
        }
      }
    }

    private void CreateDirectory(FileOperation operation)
    {
      var reverse = (operation.Flags & FileOperationFlags.Reverse) != 0;
      var source = operation.Source;
      var destination = operation.Destination;
      IFileSystem sourceFileSystem;
      IFileSystem destinationFileSystem;

      if (reverse)
      {
        sourceFileSystem = this._destinationFileSystem;
        destinationFileSystem = this._sourceFileSystem;
      }
      else
      {
        sourceFileSystem = this._sourceFileSystem;
        destinationFileSystem = this._destinationFileSystem;
      }

      // Either path may be empty, so one operation can create a folder on one side or on both.
      if (!string.IsNullOrEmpty(source))
      {
        sourceFileSystem.CreateDirectory(source, this._fileSystemOptions, this._token);
      }
      if (!string.IsNullOrEmpty(destination))
      {
        destinationFileSystem.CreateDirectory(destination, this._fileSystemOptions, this._token);
      }
    }

    private void DeleteFileOrDirectory(FileOperation operation)
    {
      var reverse = (operation.Flags & FileOperationFlags.Reverse) != 0;
      var source = operation.Source;
      var destination = operation.Destination;
      IFileSystem sourceFileSystem;
      IFileSystem destinationFileSystem;

      if (reverse)
      {
        sourceFileSystem = this._destinationFileSystem;
        destinationFileSystem = this._sourceFileSystem;
      }
      else
      {
        sourceFileSystem = this._sourceFileSystem;
        destinationFileSystem = this._destinationFileSystem;
      }

      // Every successful delete adds one to _filesDeleted, directories included, and an operation
      // that names both sides counts twice. Other object types throw, and PerformOperation records
      // that as a general error.
      switch (operation.Type)
      {
        case FileSystemObjectType.File:
          if (!string.IsNullOrEmpty(source))
          {
            sourceFileSystem.DeleteFile(source, this._fileSystemOptions, this._token);
            this._filesDeleted++;
          }
          if (!string.IsNullOrEmpty(destination))
          {
            destinationFileSystem.DeleteFile(destination, this._fileSystemOptions, this._token);
            this._filesDeleted++;
          }
          break;

        case FileSystemObjectType.Directory:
          if (!string.IsNullOrEmpty(source))
          {
            sourceFileSystem.DeleteDirectory(source, this._fileSystemOptions, this._token);
            this._filesDeleted++;
          }
          if (!string.IsNullOrEmpty(destination))
          {
            destinationFileSystem.DeleteDirectory(destination, this._fileSystemOptions, this._token);
            this._filesDeleted++;
          }
          break;

        default:
          throw new ArgumentOutOfRangeException();
      }
    }

    /// <summary>
    /// Stages the file: the source writes into the stream, the position is rewound so the
    /// destination reads from the start, and for a move the source is deleted only after the
    /// destination copy has returned.
    /// </summary>
    private void TransferFile(Stream stream, IFileSystem sourceFileSystem, string source, IFileSystem destinationFileSystem, string destination, bool move)
    {
      sourceFileSystem.Copy(source, stream, this._fileSystemOptions, this._token);
      stream.Position = 0;
      destinationFileSystem.Copy(stream, destination, this._fileSystemOptions, this._token);

      if (move)
      {
        sourceFileSystem.DeleteFile(source, this._fileSystemOptions, this._token);
        this._filesDeleted++;
      }

      this._filesCopied++;
    }

    /// <summary>
    /// Returns Continue on success, when a Processing handler cancels, and on ordinary failures
    /// when errors are allowed to continue. It returns Halt on other failures and on HResult 112 or
    /// 53, and Retry or DeferredRetry only in the sharing case. A false allowRetry turns
    /// DeferredRetry into Retry.
    /// </summary>
    private OperationResult PerformOperation(FileOperation operation, bool allowRetry)
    {
      OperationResult result;
      Operation action = operation.Operation;

      this._operations++;

      result = OperationResult.Continue;
      try
      {
        bool proceed;

        if (!this.IsOperationCancelEventHooked())
        {
          proceed = true;
        }
        else
        {
          var eventArgs = new FileOperationCancelEventArgs(operation);
          this.OnProcessing(eventArgs);
          proceed = !eventArgs.Cancel;
        }

        if (proceed)
        {
          if (!this._logOnlyErrorsAndSummaries)
          {
            this.LogAdvancedOption(operation);
          }

          // A source that failed earlier is rejected with a CopyToolsException, which the general
          // catch below records like any other failure.
          if ((operation.Flags & FileOperationFlags.CheckSourceErrors) != 0 &&
              this.CheckForErrorSource(operation.Source))
          {
            throw new CopyToolsException(Resources.Text.OperationErrorSource);
          }

          // Operation values other than Copy, Move, Create and Delete do nothing and end as
          // Continue.
          if (action == Operation.Copy || action == Operation.Move)
          {
            this.CopyFile(operation);
          }
          else if (action == Operation.Create)
          {
            this.CreateDirectory(operation);
          }
          else if (action == Operation.Delete)
          {
            this.DeleteFileOrDirectory(operation);
          }
        }
      }
      catch (IOException ex) when (ex.HResult == 32)
      {
        // file sharing error
        this.LogOperationError(operation, ex);

        bool retry;

        // Without a SharingViolation subscriber the operation is always eligible for retry; a
        // handler can veto the retry by setting Cancel.
        if (!this.IsSharingViolationEventHooked())
        {
          retry = true;
        }
        else
        {
          var eventArgs = new FileOperationCancelEventArgs(operation);
          this.OnSharingViolation(eventArgs);
          retry = !eventArgs.Cancel;
        }

        // RetryAction.Continue never retries. With RetryAction.Retry the result is Retry; with any
        // other action it is DeferredRetry on a first attempt and Retry when allowRetry is false.
        if (retry && this._retryAction != RetryAction.Continue)
        {
          result = this._retryAction == RetryAction.Retry || !allowRetry
            ? OperationResult.Retry
            : OperationResult.DeferredRetry;
        }
      }
      catch (IOException ex) when (ex.HResult == 112 || ex.HResult == 53)
      {
        // no space left on device or network path not found
        this.LogOperationError(operation, ex);
        result = OperationResult.Halt;
      }
      catch (Exception ex)
      {
        this.LogOperationError(operation, ex);

        if (!this._continueOnError)
        {
          result = OperationResult.Halt;
        }
      }
      finally
      {
        // Bytes are counted only for final outcomes, so a retried file adds its size when a later
        // attempt ends in Continue or Halt. Example with sizes 100 and 300: after the first
        // operation, progress is (int)(0.249 * 101) = 25, and after the second it is about 100.
        if (result == OperationResult.Continue || result == OperationResult.Halt)
        {
          this._batchBytesCopied += operation.Size;
          this._currentProgress = (int)(this._operationProgress * (this._batchBytesCopied + this._operations));
        }

        // Processed is raised for every attempt, including attempts that end in a retry.
        if (this.IsProgressEventHooked())
        {
          this.OnProcessed(new FileOperationProgressEventArgs(operation, this._totalBytes, this._batchBytesCopied, this._currentProgress));
        }
      }

      return result;
    }

    private void ProcessOperations(FileOperationCollection operations)
    {
      // A run cancelled before processing raises no Copying event and performs no operations.
      if (!this._token.IsCancellationRequested)
      {
        this.OnCopying(EventArgs.Empty);

        Queue<FileOperation> delayedRetry = null;

        // calculate the statistics we require
        this.CreateOperationStatistics(operations);

        // now perform all the operations
        FileOperation item;
        OperationResult result;

        for (var i = 0; i < operations.Count; i++)
        {
          item = operations[i];
          result = this.PerformOperation(item, true);

          // Halt or cancellation ends the main loop. After a Halt without cancellation, the queued
          // deferred retries are still attempted below.
          if (result == OperationResult.Halt || this._token.IsCancellationRequested)
          {
            this._log.WriteLine(LogType.Error, Resources.Text.ProfileAborted);
            break;
          }

          if (result == OperationResult.DeferredRetry)
          {
            if (delayedRetry == null)
            {
              delayedRetry = new Queue<FileOperation>();
            }

            delayedRetry.Enqueue(item);
          }
          else if (result == OperationResult.Retry)
          {
            // An immediate retry blocks the calling thread for the retry delay and then tries once
            // more with allowRetry false; the result of that attempt is not examined.
            Thread.Sleep(this._retryDelay);
            _ = this.PerformOperation(item, false);
          }
        }

        // Deferred items are retried in queue order after all other operations, each with
        // allowRetry false and with no delay between them.
        if (!this._token.IsCancellationRequested && delayedRetry != null)
        {
          // retry the problem files
          do
          {
            item = delayedRetry.Dequeue();
            result = this.PerformOperation(item, false);

            if (result == OperationResult.Halt || this._token.IsCancellationRequested)
            {
              this._log.WriteLine(LogType.Error, Resources.Text.ProfileAborted);
              break;
            }
          } while (delayedRetry.Count != 0);
        }
      }
    }

    private void ResetArchiveFlag(string path, IFileSystem fileSystem)
    {
      var attributes = fileSystem.GetAttributes(path, this._fileSystemOptions, this._token);

      if ((attributes & FileAttributes.Archive) != 0)
      {
        // XOR clears the Archive bit because the check above guarantees it is set, and the other
        // attributes are written back unchanged.
        fileSystem.SetAttributes(path, attributes ^ FileAttributes.Archive, this._fileSystemOptions, this._token);
      }
    }

    /// <summary>
    /// Runs one cleanup step and records any exception as an error, so the remaining steps in Run's
    /// finally block still run.
    /// </summary>
    private void ExecuteAction(Action action)
    {
      try
      {
        action();
      }
      catch (Exception ex)
      {
        this._errors.Add(new FileOperationResult(FileOperation.Empty, ex));
        this._log.WriteException(ex);
      }
    }

    /// <summary>
    /// Used for both RunBefore and RunAfter. A missing program skips it, and so does any recorded
    /// error when RunOnlyIfNoErrors is set. The ProgramInfo is cloned before token replacement, so
    /// the profile's own copy keeps its tokens.
    /// </summary>
    private void RunPrologue(ProgramInfo prologue)
    {
      if (!string.IsNullOrEmpty(prologue?.Program) && (!prologue.RunOnlyIfNoErrors || this._errors.Count == 0))
      {
        // clone and replace any remaining tokens
        prologue = prologue.Clone();
        prologue.Program = this._tokenServices.Replace(prologue.Program, this._proifle);

        this._log.WriteLine(LogType.Info, string.Format(Resources.Text.DispatchPrologue, prologue.Program));

        this._executeProgramService.RunProgram(this._proifle, prologue, this._log);
      }
    }

    private void RunEpilogue()
    {
      this.RunPrologue(this._proifle.RunAfter);
    }

    private void ThrowIfBusy()
    {
      if (this._isBusy)
      {
        throw new InvalidOperationException(Resources.Text.ProfileRunnerIsBusy);
      }
    }

    private void Compare(string path, IFileSystem pathFileSystem, string otherPath, IFileSystem otherFileSystem)
    {
      // Verification needs raw access on both file systems; otherwise an error line is logged and
      // the copy still counts as successful. Pending changes are committed first unless both
      // realtime flags are set.
      if (this._sourceFileSystemRawAccess && this._destinationFileSystemRawAccess)
      {
        if (!this._sourceFileSystemIsVirtual || !this._destinationFileSystemRealtime)
        {
          this.CommitFileSystems();
        }

        if (!this._compareService.Compare(path, pathFileSystem, otherPath, otherFileSystem, this._fileSystemOptions, this._token))
        {
          // A mismatch throws, and PerformOperation records that as a failure of the copy
          // operation.
          throw new CopyToolsException(Resources.Text.VerifyErrorComparing);
        }
      }
      else
      {
        this._log.WriteLine(LogType.Error, Resources.Text.VerifyCannotCompare);
      }
    }

    #endregion

    #region IDisposable Support

    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }

    #endregion

    #region  Instance Fields

    /// <summary>
    /// Static keys identify each event in the EventHandlerList, one object per event, shared by all
    /// instances.
    /// </summary>
    private static readonly object _analyzedKey = new object();

    private static readonly object _analyzingKey = new object();

    private static readonly object _copiedKey = new object();

    private static readonly object _copyingKey = new object();

    private static readonly object _loggerChangedKey = new object();

    private static readonly object _operationExceptionKey = new object();

    private static readonly object _processedKey = new object();

    private static readonly object _processingKey = new object();

    private static readonly object _sharingViolationKey = new object();

    #endregion

    #region  Types

    /// <summary>
    /// Tells ProcessOperations what to do next: carry on, stop the run, retry now after the delay,
    /// or queue the operation for a pass after all the others.
    /// </summary>
    private enum OperationResult : byte
    {
      Continue,

      Halt,

      Retry,

      DeferredRetry
    }

    #endregion
  }
}
