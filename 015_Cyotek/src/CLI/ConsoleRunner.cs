/*
 * Provides the shared base for console programs: it parses the command line, runs a fixed startup
 * sequence, and routes all output both to the console and to an optional log file. RunMainAsync
 * writes the header and then picks exactly one outcome: help, version, parameter dump, or
 * PreMainAsync followed by MainAsync. Finally it closes the log. The Write family checks quiet
 * mode before writing to the console, but still sends text to the log, which is opened lazily on
 * first use. Actions are shown as a "label… result" pair on one line, and unhandled errors can be
 * sent to an online error service whose response is formatted for the user.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Cyotek.Collections;
using Cyotek.ErrorVault.Client;
using Cyotek.ErrorVault.Client.Serialization;
using Cyotek.IO;
using Cyotek.Web;
using Debugger = System.Diagnostics.Debugger;
using Path = Cyotek.IO.Path;
using File = System.IO.File;

namespace Cyotek.CLI
{
  public abstract partial class ConsoleRunner
  {
    #region Constants

    /// <summary>
    /// Prefix removed from returned event and occurrence URIs, so the printed reference is only the
    /// part after it.
    /// </summary>
    private const string ErrorVaultProjectsUrl = @"https://errors.example/projects/";

    #endregion

    #region Fields

    /// <summary>
    /// Source of every flag, parameter and positional file name read by this class.
    /// </summary>
    private readonly CommandLineTokenizer tokenizer;

    /// <summary>
    /// A positional argument containing either character is treated as a search pattern rather than
    /// a single file.
    /// </summary>
    private readonly char[] wildcardChars = ['*', '?'];

    private bool appendToLog;

    /// <summary>
    /// Cleared by WindowWidth if reading the console width ever throws, so later calls go straight
    /// to the fallback.
    /// </summary>
    private bool isConsoleAttached;

    private string executablePath;

    private int exitCode;

    private DateTime finished;

    private bool disableExceptionHandlers;

    private string logFileName;

    private Stream logStream;

    private TextWriter logWriter;

    private bool quietMode;

    private DateTime started;

    private string startupPath;

    private bool supportsZeroArguments;

    private bool useExceptionService;

    /// <summary>
    /// Gates WriteToLog and WriteLogLine; when false no log file is ever opened.
    /// </summary>
    private bool hasLogFile;

    /// <summary>
    /// Created on first report and reused afterwards.
    /// </summary>
    private ErrorVaultClient errorReporter;

    #endregion

    #region Constructors

    protected ConsoleRunner(IEnumerable<string> args)
    {
      tokenizer = new CommandLineTokenizer(args);

      // GetConsoleWindow returns a zero handle when the process has no console window, e.g. when
      // output is fully redirected.
      isConsoleAttached = NativeMethods.GetConsoleWindow() != IntPtr.Zero;

      // Defaults to true under a debugger; subclasses can change it through the protected setter.
      disableExceptionHandlers = Debugger.IsAttached;
      useExceptionService = true;
    }

    #endregion

    #region Properties

    public bool AppendToLog
    {
      get => appendToLog;
      set => appendToLog = value;
    }

    public CommandLineTokenizer CommandLine => tokenizer;

    public bool DisableExceptionHandlers
    {
      get => disableExceptionHandlers;
      protected set => disableExceptionHandlers = value;
    }

    /// <summary>
    /// A Finished still at DateTime.MinValue means the run hasn't ended, so the current time stands
    /// in and the duration keeps growing.
    /// </summary>
    public TimeSpan Duration => (finished == DateTime.MinValue ? DateTime.UtcNow : finished) - started;

    public string ExecutablePath
    {
      get => executablePath;
      protected set => executablePath = value;
    }

    public int ExitCode
    {
      get => exitCode;
      protected set => exitCode = value;
    }

    public DateTime Finished
    {
      get => finished;
      protected set => finished = value;
    }

    public bool IsConsoleAttached
    {
      get => isConsoleAttached;
      protected set => isConsoleAttached = value;
    }

    public string LogFileName
    {
      get => logFileName;

      // The stored name is qualified against the current directory, and any open log is closed so
      // the next write reopens it under the new name.
      set
      {
        if (!string.Equals(logFileName, value))
        {
          logFileName = GetFileName(value);

          CloseLog();

          // Must come after CloseLog, which always clears hasLogFile; setting it first would be
          // overwritten.
          hasLogFile = !string.IsNullOrEmpty(value);
        }
      }
    }

    public bool QuietMode
    {
      get => quietMode;
      protected set => quietMode = value;
    }

    public DateTime Started
    {
      get => started;
      protected set => started = value;
    }

    public string StartupPath
    {
      get => startupPath;
      protected set => startupPath = value;
    }

    public bool SupportsZeroArguments
    {
      get => supportsZeroArguments;
      protected set => supportsZeroArguments = value;
    }

    public bool UseExceptionService
    {
      get => useExceptionService;
      protected set => useExceptionService = value;
    }

    /// <summary>
    /// Falls back to 80 columns when there is no console or the width can't be read.
    /// </summary>
    public int WindowWidth
    {
      get
      {
        int width;

        if (isConsoleAttached)
        {
          try
          {
            // Console.WindowWidth can throw when output isn't attached to a real console window.
            width = Console.WindowWidth;
          }
          catch
          {
            isConsoleAttached = false;

            width = 80;
          }
        }
        else
        {
          width = 80;
        }

        return width;
      }
    }

    #endregion

    #region Methods

    public void BeginAction(string value) => BeginAction(value, ConsoleColor.Gray);

    /// <summary>
    /// Writes the label followed by an ellipsis and no newline, so that EndAction's result word
    /// completes the same line.
    /// </summary>
    public void BeginAction(string value, ConsoleColor color)
    {
      Write(value, color);
      Write("… ", color);
    }

    /// <summary>
    /// Writer is closed before the stream it wraps, and both are nulled so OpenLog can create fresh
    /// ones later.
    /// </summary>
    public void CloseLog()
    {
      if (logWriter != null)
      {
        logWriter.Close();

        logWriter = null;
      }

      if (logStream != null)
      {
        logStream.Close();

        logStream = null;
      }

      // Closing also disables logging until LogFileName or LoadArguments sets hasLogFile again.
      hasLogFile = false;
    }

    public ConfirmResult Confirm(string value, ConfirmMode mode)
    {
      ConfirmResult result;
      ConsoleKeyInfo key;
      // "A" is only offered and only accepted when the mode is YesNoAll.
      bool allow = mode == ConfirmMode.YesNoAll;
      string message = "Are you sure you want to " + value + " (Y/N" + (allow ? "/A" : string.Empty) + ")? ";

      // The prompt goes through the markup console, so it ignores quiet mode and isn't logged.
      Echo(message);

      do
      {
        // Any key other than Y, N or (when allowed) A is ignored and another is read.
        key = Console.IsInputRedirected ? ReadRedirectedKey() : Console.ReadKey(true);
      } while (key.Key != ConsoleKey.Y &&
               key.Key != ConsoleKey.N &&
               !(allow && key.Key == ConsoleKey.A));

      // Ends the prompt line even in quiet mode, because the prompt itself was shown regardless.
      WriteLine(true);

      if (key.Key == ConsoleKey.Y)
      {
        result = ConfirmResult.Yes;
      }
      else if (key.Key == ConsoleKey.A)
      {
        result = ConfirmResult.All;
      }
      else
      {
        result = ConfirmResult.No;
      }

      return result;
    }

    public bool Confirm(string value) => Confirm(value, ConfirmMode.YesNo) == ConfirmResult.Yes;

    /// <summary>
    /// Keys can't be read from redirected input, so its next character is taken as the key; the
    /// end of the input answers N.
    /// </summary>
    private static ConsoleKeyInfo ReadRedirectedKey()
    {
      int value;

      value = Console.In.Read();

      // The upper-cased character is cast straight to ConsoleKey, whose letter members equal their
      // uppercase character codes; e.g. 'y' becomes 'Y' (89), which is ConsoleKey.Y.
      return value == -1 ? new ConsoleKeyInfo('n', ConsoleKey.N, false, false, false) : new ConsoleKeyInfo((char)value, (ConsoleKey)char.ToUpperInvariant((char)value), false, false, false);
    }

    /// <summary>
    /// Writes the string representation of a specified value to standard output.
    /// </summary>
    /// <param name="value">The value to write.</param>
    public void Echo(string value) => MarkupConsole.Write(value);

    /// <summary>
    /// Writes the specified value, followed by the current line terminator, to standard output.
    /// </summary>
    public void EchoLine(string value) => MarkupConsole.WriteLine(value);

    public void EndAction(ActionResultInfo result) => EndAction(result.Result, result.Message);

    public void EndAction(ActionResult result) => EndAction(result, null);

    /// <summary>
    /// Prints a one-word result in the matching colour, then an optional message in parentheses as
    /// a warning line.
    /// </summary>
    public void EndAction(ActionResult result, string value)
    {
      switch (result)
      {
        case ActionResult.Success:
          WriteSuccess("Yes", false);
          break;
        case ActionResult.Skipped:
          WriteWarning("Skip", false);
          break;
        // Failed and Error both display "No".
        case ActionResult.Failed:
          WriteError("No", false);
          break;
        case ActionResult.Error:
          WriteError("No", false);
          break;
        default:
          throw new ArgumentOutOfRangeException(nameof(result), result, null);
      }

      if (!string.IsNullOrEmpty(value))
      {
        WriteWarning(string.Format("({0})", value));
      }
    }

    /// <summary>
    /// baseText is a composite format string with a {0} slot; variableText is shortened so the
    /// whole line fits the console width.
    /// </summary>
    public string FitString(string baseText, string variableText)
    {
      int size;

      // Example: with an 80-column window and baseText "Copying {0}" (11 chars), size is 80 - 12 =
      // 68, so a 100-character name is truncated to 68 with a "..." marker. The placeholder's own
      // three characters count toward the base length.
      size = WindowWidth - (baseText.Length + 1);

      // A non-positive size, from a base text as wide as the window, leaves the text untouched.
      if (size > 0)
      {
        if (variableText.Length > size)
        {
          variableText = variableText.Truncate(size, "...");
        }
      }

      return string.Format(baseText, variableText);
    }

    public string GetFileName(int index) => GetFileName(index, true);

    /// <summary>
    /// Returns null when there is no positional argument at this index. Otherwise it returns the
    /// raw argument, or, with qualify, the argument resolved against the current directory.
    /// </summary>
    public string GetFileName(int index, bool qualify)
    {
      if (tokenizer.Files.Count <= index)
      {
        return null;
      }

      return qualify ? GetFileName(tokenizer.Files[index]) : tokenizer.Files[index];
    }

    /// <summary>
    /// Null or empty input is returned unchanged; anything else is made absolute relative to the
    /// current directory.
    /// </summary>
    public string GetFileName(string fileName)
    {
      if (!string.IsNullOrEmpty(fileName))
      {
        fileName = Path.GetAbsoluteFileName(Environment.CurrentDirectory, fileName);
      }

      return fileName;
    }

    public string[] GetFileNames(int index) => GetFileNames(index, false);

    /// <summary>
    /// Expands one positional argument into full file names. It never returns null; a missing or
    /// empty argument gives an empty array.
    /// </summary>
    public string[] GetFileNames(int index, bool includeSubFolders)
    {
      string[] files;

      if (tokenizer.Files.Count > index)
      {
        string path;

        path = tokenizer.Files[index];

        if (!string.IsNullOrEmpty(path))
        {
          if (path.IndexOfAny(wildcardChars) == -1)
          {
            // Re-reads by index so the path is qualified against the current directory.
            path = GetFileName(index);

            if (!string.IsNullOrEmpty(path))
            {
              files = [path];
            }
            else
            {
              files = EmptyArray<string>.Empty;
            }
          }
          else
          {
            DirectoryListerOptions fileOptions;
            DirectoryLister list;

            // Only files are listed; subfolders are searched only when requested.
            fileOptions = DirectoryListerOptions.Files;

            if (includeSubFolders)
            {
              fileOptions |= DirectoryListerOptions.SubFolders;
            }

            // The pattern is matched starting from the current directory.
            list = new DirectoryLister
            {
              Pattern = path,
              Options = fileOptions,
              Path = Environment.CurrentDirectory
            };

            list.Find();

            // The array is sized from TotalFiles and filled in the order of Results.
            files = list.TotalFiles <= 0 ? EmptyArray<string>.Empty : new string[list.TotalFiles];

            int i;
            i = 0;

            foreach (FileData fileData in list.Results)
            {
              files[i] = fileData.FullName;

              i++;
            }
          }
        }
        else
        {
          files = EmptyArray<string>.Empty;
        }
      }
      else
      {
        files = EmptyArray<string>.Empty;
      }

      return files;
    }

    public string GetPathName(int index) => GetPathName(index, true);

    public string GetPathName(int index, bool qualify)
    {
      if (tokenizer.Files.Count <= index)
      {
        return null;
      }

      return qualify ? GetPathName(tokenizer.Files[index]) : tokenizer.Files[index];
    }

    /// <summary>
    /// An empty argument means the current directory itself.
    /// </summary>
    public string GetPathName(string fileName)
    {
      string result;

      result = string.IsNullOrEmpty(fileName) ? Environment.CurrentDirectory : Path.GetAbsolutePath(Environment.CurrentDirectory, fileName);
      return result;
    }

    public ActionResultInfo PerformAction(Func<ActionResultInfo> action, string value) => PerformAction(action, value, ConsoleColor.Gray);

    public Task<ActionResultInfo> PerformActionAsync(Func<Task<ActionResultInfo>> action, string value) => PerformActionAsync(action, value, ConsoleColor.Gray);

    /// <summary>
    /// BeginAction prints the label before the work starts, so the user sees what is running while
    /// it is awaited; EndAction then completes the line with the outcome.
    /// </summary>
    public async Task<ActionResultInfo> PerformActionAsync(Func<Task<ActionResultInfo>> action, string value, ConsoleColor color)
    {
      ActionResultInfo result;

      BeginAction(value, color);

      result = await action();

      EndAction(result);

      return result;
    }

    /// <summary>
    /// Exit codes chosen here are 1 for help or failed argument loading, 0 for version, 2 for the
    /// parameter dump, otherwise the value from PreMainAsync or MainAsync.
    /// </summary>
    private async Task<int> RunMainAsync()
    {
      int result;

      try
      {
        // WriteHeader runs only when the tokenizer reports the SHOW_HEADER flag as not set.
        if (!tokenizer.IsFlagSet(ConsoleCommandLineOptions.SHOW_HEADER))
        {
          WriteHeader();
        }

        // Help is checked before version, so a help request wins when both are given.
        if (ShouldShowHelp())
        {
          WriteHelp();
          result = 1;
        }
        else if (tokenizer.IsFlagSet(ConsoleCommandLineOptions.SHOW_VERSION))
        {
          WriteVersion();
          result = 0;
        }
        else if (LoadArguments())
        {
          if (ShouldShowParameters())
          {
            WriteParameters();
            result = 2;
          }
          else
          {
            int preResult;

            preResult = await PreMainAsync();

            // A non-zero PreMainAsync result skips MainAsync and becomes the exit code.
            result = preResult == 0 ? await MainAsync() : preResult;
          }
        }
        else
        {
          result = 1;
        }
      }
      finally
      {
        // Runs even if a step throws, so buffered log text is written out and the file handle
        // released.
        CloseLog();
      }

      return result;
    }

    public void Write(string value) => Write(value, false);

    public void Write(char value) => Write(value, false);

    public void Write(char value, bool ignoreQuietMode) => Write(value.ToString(), ignoreQuietMode);

    public void Write(string value, ConsoleColor consoleColor) => Write(value, consoleColor, false);

    /// <summary>
    /// In quiet mode the console write is skipped, but the text still reaches the log unless
    /// ignoreQuietMode overrides.
    /// </summary>
    public void Write(string value, ConsoleColor color, bool ignoreQuietMode)
    {
      if (ignoreQuietMode || !quietMode)
      {
        ConsoleWindow.Write(value, color);
      }

      WriteToLog(value);
    }

    public void Write(string value, bool ignoreQuietMode)
    {
      if (ignoreQuietMode || !quietMode)
      {
        Console.Write(value);
      }

      WriteToLog(value);
    }

    public void WriteError(Exception ex) => WriteError(ex, false);

    /// <summary>
    /// The innermost exception's message is shown; ignoreQuietMode is passed as true because quiet
    /// mode was already checked here. In quiet mode nothing is written, not even to the log.
    /// </summary>
    public void WriteError(Exception ex, bool ignoreQuietMode)
    {
      if (ignoreQuietMode || !quietMode)
      {
        WriteError(ex.GetBaseException().Message, true);
      }
    }

    public void WriteError(string value, bool ignoreQuietMode)
    {
      if (ignoreQuietMode || !quietMode)
      {
        ConsoleWindow.WriteLine(value, ConsoleColor.Red);
      }

      // The log gets an "Error: " prefix; success and warning lines use "OK: " and "Warn: ".
      WriteLogLine("Error: " + value);
    }

    public void WriteError(string value) => WriteError(value, false);

    public void WriteHeader()
    {
      Assembly assembly;

      assembly = Assembly.GetEntryAssembly();

      WriteLine(AssemblyHelpers.GetAssemblyTitle(assembly), ConsoleColor.White);
      // Prefers the product version and falls back to the file version when it is null.
      WriteLine((AssemblyHelpers.GetProductVersion(assembly) ?? AssemblyHelpers.GetFileVersion(assembly)).ToString(), ConsoleColor.White);
      WriteLine(AssemblyHelpers.GetCopyright(assembly));
      WriteLine();
    }

    public void WriteHelp(string resourceName)
    {
      int pageIndex;
      string currentLine;
      string[] lines;

      // Any failure to load the embedded resource is replaced by a single fallback line instead of
      // ending the run.
      try
      {
        ResourceCache cache;

        cache = new ResourceCache(GetType());

        lines = cache.GetStringLines(resourceName).ToArray();
      }
      catch
      {
        lines =
        [
          "Help not available"
        ];
      }

      pageIndex = 0;

      while (pageIndex < lines.Length)
      {
        currentLine = lines[pageIndex];
        WriteLine(currentLine);
        pageIndex++;
      }
    }

    public virtual void WriteHelp() => WriteHelp(GetHelpResourceName());

    public void WriteLine() => WriteLine(false);

    /// <summary>
    /// Unlike the string overloads, in quiet mode this writes nothing at all, so the log gets no
    /// newline either.
    /// </summary>
    public void WriteLine(bool ignoreQuietMode)
    {
      if (ignoreQuietMode || !quietMode)
      {
        // Passes true because quiet mode has already been checked; Write also copies the newline
        // to the log.
        Write(Environment.NewLine, true);
      }
    }

    public void WriteLine(string value) => WriteLine(value, false);

    public void WriteLine(string value, bool ignoreQuietMode)
    {
      if (ignoreQuietMode || !quietMode)
      {
        Console.WriteLine(value);
      }

      WriteLogLine(value);
    }

    public void WriteLine(string value, ConsoleColor color) => WriteLine(value, color, false);

    public void WriteLine(string value, ConsoleColor color, bool ignoreQuietMode)
    {
      if (ignoreQuietMode || !quietMode)
      {
        ConsoleWindow.WriteLine(value, color);
      }

      WriteLogLine(value);
    }

    public void WriteSuccess(string value) => WriteSuccess(value, false);

    public void WriteSuccess(string value, bool ignoreQuietMode)
    {
      if (ignoreQuietMode || !quietMode)
      {
        ConsoleWindow.WriteLine(value, ConsoleColor.Green);
      }

      WriteLogLine("OK: " + value);
    }

    public void WriteVersion() => Write(AssemblyHelpers.GetBestMatchingVersion(Assembly.GetEntryAssembly()).ToString());

    public void WriteWarning(string value, bool ignoreQuietMode)
    {
      if (ignoreQuietMode || !quietMode)
      {
        ConsoleWindow.WriteLine(value, ConsoleColor.Yellow);
      }

      WriteLogLine("Warn: " + value);
    }

    public void WriteWarning(string value) => WriteWarning(value, false);

    protected virtual string GetHelpResourceName() => "Cyotek.CLI.Help.Default.txt";

    /// <summary>
    /// Default bridges to the synchronous Main, so subclasses can override either form.
    /// </summary>
    protected virtual Task<int> MainAsync() => Task.FromResult(this.Main());

    /// <summary>
    /// Reads the common switches. It always returns true here; an override that returns false makes
    /// RunMainAsync exit with 1.
    /// </summary>
    protected virtual bool LoadArguments()
    {
      quietMode = tokenizer.IsFlagSet(ConsoleCommandLineOptions.QUIET);

      appendToLog = tokenizer.IsFlagSet(ConsoleCommandLineOptions.LOG);

      logFileName = !tokenizer.IsFlagSet(ConsoleCommandLineOptions.LOG_FILE_NAME) ? GetFileName(tokenizer.GetString(ConsoleCommandLineOptions.LOG_FILE_NAME)) : System.IO.Path.ChangeExtension(executablePath, ".log");

      // hasLogFile follows whichever name was picked; a null or empty name disables logging.
      hasLogFile = logFileName?.Length > 0;

      // The switch can only turn the error service off; absent, the constructor's default of true
      // stands.
      if (tokenizer.IsFlagSet(ConsoleCommandLineOptions.NO_EXCEPTION_SERVICE))
      {
        useExceptionService = false;
      }

      return true;
    }

    protected virtual void OnExit()
    {
    }

    protected void Pause()
    {
      // && binds tighter than ||, so this pauses when PAUSE is set, or when a debugger is attached
      // and EDIT isn't set.
      if (tokenizer.IsFlagSet(ConsoleCommandLineOptions.PAUSE) || !tokenizer.IsFlagSet(ConsoleCommandLineOptions.EDIT) && Debugger.IsAttached)
      {
        Console.WriteLine("Press any key to continue...");
        Console.ReadKey(true);
      }
    }

    protected virtual Task<int> PreMainAsync() => Task.FromResult(0);

    /// <summary>
    /// &amp;&amp; binds tighter than ||: help is shown when there are no arguments at all and the
    /// runner doesn't accept that, or when any of the three help options is present.
    /// </summary>
    protected virtual bool ShouldShowHelp() => !supportsZeroArguments && tokenizer.Count == 0 && tokenizer.Files.Count == 0 || tokenizer.HasValue(ConsoleCommandLineOptions.SHOW_HELP) || tokenizer.HasValue(ConsoleCommandLineOptions.SHOW_GENERAL_HELP) || tokenizer.HasValue(ConsoleCommandLineOptions.SHOW_HELP_ALIAS);

    protected virtual bool ShouldShowParameters() => tokenizer.HasValue(ConsoleCommandLineOptions.SHOW_PARAMETERS);

    protected void ShowStatistics()
    {
      // Shown under a debugger even without the flag, and always ignores quiet mode.
      if (tokenizer.IsFlagSet(ConsoleCommandLineOptions.WANT_STATS) || Debugger.IsAttached)
      {
        WriteLine(true);

        WriteLine("Statistics:", true);

        WriteLine(string.Format("Started: {0}", started.ToString(CultureInfo.InvariantCulture)), true);
        WriteLine(string.Format("Finished: {0}", finished.ToString(CultureInfo.InvariantCulture)), true);
        WriteLine(string.Format("Duration (ms): {0}", Duration.ToUnitString()), true);

        WriteLine(string.Format("Result code: {0}", exitCode.ToString(CultureInfo.InvariantCulture)), true);
      }
    }

    /// <summary>
    /// Writes one "key=value" line per parameter, even in quiet mode.
    /// </summary>
    protected virtual void WriteParameter(string key) => WriteLine(key + "=" + tokenizer[key], true);

    protected virtual void WriteParameters()
    {
      foreach (string key in tokenizer.Parameters.Keys)
      {
        WriteParameter(key);
      }

      WriteLine(true);
    }

    private ErrorVaultClient GetOrCreateErrorVaultClient() => errorReporter ??= new ErrorVaultClient(new ErrorVaultConfiguration
    {
      AllowLocalReports = true,
      ServerUri = CyotekUri.GetErrorVaultSubmissionUri()
    });

    /// <summary>
    /// Prefers the occurrence URI over the event URI, strips the projects prefix without regard to
    /// case, and returns null when neither is set.
    /// </summary>
    private string GetEventName(EventActionResult eventResult)
    {
      string result;

      if (!string.IsNullOrEmpty(eventResult.OccurrenceUri))
      {
        result = eventResult.OccurrenceUri.StartsWith(ErrorVaultProjectsUrl, StringComparison.OrdinalIgnoreCase) ? eventResult.OccurrenceUri.Substring(ErrorVaultProjectsUrl.Length) : eventResult.OccurrenceUri;
      }
      else if (!string.IsNullOrEmpty(eventResult.EventUri))
      {
        result = eventResult.EventUri.StartsWith(ErrorVaultProjectsUrl, StringComparison.OrdinalIgnoreCase) ? eventResult.EventUri.Substring(ErrorVaultProjectsUrl.Length) : eventResult.EventUri;
      }
      else
      {
        result = null;
      }

      return result;
    }

    /// <summary>
    /// Does nothing when the error service is disabled. The response is captured by the lambda
    /// because PerformAction only reports success or failure.
    /// </summary>
    private void ReportException(Exception ex)
    {
      if (useExceptionService)
      {
        EventActionResult result;

        result = null;

        PerformAction(() =>
        {
          result = GetOrCreateErrorVaultClient().Send(ex);

          return result != null ? ActionResultInfo.Success : ActionResultInfo.Failed;
        }, "Reporting the error online");

        // A null reply has already been shown as "No" by PerformAction, so no report is written.
        if (result != null)
        {
          WriteErrorReport(result);
        }
      }
    }

    private void WriteErrorReport(EventActionResult response)
    {
      TextFormatter formatter;
      IList<EventAction> actions;

      actions = response.Actions;

      // One column narrower than the window, so lines don't wrap at the console edge.
      formatter = new TextFormatter(WindowWidth - 1);

      formatter.AddFormatted("Your Reported Error", TextFormatter.FormatOptions.Header);

      // The resolved notice appears before any suggested actions.
      if (response.Resolved)
      {
        formatter.FlushPending();
        formatter.AppendLine("This error has been resolved");
        formatter.AppendBlankLine();
        formatter.AppendLine("Error resolved in version " + response.DateResolved.ToFullString());
        formatter.Flush();
      }

      if (actions is { Count: > 0 })
      {
        formatter.FlushPending();

        for (int i = 0; i < actions.Count; i++)
        {
          EventAction action;

          action = actions[i];
          formatter.AppendLine(action.Description);
          // RunCommand actions also print the command itself on the line after the description.
          if (string.Equals(action.Type, "RunCommand"))
          {
            formatter.AppendLine(action.Command);
          }

          // Blank lines go between actions only, never after the last.
          if (i < actions.Count - 1)
          {
            formatter.AppendBlankLine();
          }
        }

        formatter.Flush();
      }
      else
      {
        formatter.AddText("No actions available for issue yet");
      }

      formatter.FlushPending();
      formatter.AppendLine("If you need further help with this error,");
      formatter.AppendLine("please quote the reference below.");
      formatter.Flush();

      formatter.AddText("Reference: " + GetEventName(response));

      // The whole report is written as one red error line, shown even in quiet mode and logged
      // with the error prefix.
      WriteError(formatter.ToString(), true);
    }

    /// <summary>
    /// Opens the log only once per writer. It appends only when the file already exists and
    /// appending was asked for, and otherwise replaces the file. FileShare.Read lets other programs
    /// read the log while it is open.
    /// </summary>
    private void OpenLog()
    {
      if (logWriter == null)
      {
        FileMode mode;

        mode = File.Exists(logFileName) && appendToLog ? FileMode.Append : FileMode.Create;

        logStream = new FileStream(logFileName, mode, FileAccess.Write, FileShare.Read);
        logWriter = new StreamWriter(logStream, Encoding.UTF8);

        // A blank line separates this run's output from earlier content in an appended log.
        if (mode == FileMode.Append)
        {
          logWriter.WriteLine();
        }
      }
    }

    /// <summary>
    /// Raw text is written with no timestamp, so partial lines from Write calls join the current
    /// log line.
    /// </summary>
    private void WriteToLog(string value)
    {
      if (hasLogFile)
      {
        OpenLog();

        logWriter.Write(value);
      }
    }

    private void WriteLogLine(string value)
    {
      if (hasLogFile)
      {
        OpenLog();

        // Empty values produce a bare blank line with no timestamp; others get a millisecond local
        // timestamp and a tab.
        if (!string.IsNullOrEmpty(value))
        {
          logWriter.Write(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"));
          logWriter.Write('\t');
        }

        logWriter.WriteLine(value);
      }
    }
    #endregion
  }
}
