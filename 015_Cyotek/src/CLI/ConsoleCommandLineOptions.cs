namespace Cyotek.CLI;

/// <summary>
///   Acts as the base class for console applications which accept command line arguments.
/// </summary>
public class ConsoleCommandLineOptions : CommandLineOptions
{
  #region Constants

  /// <summary>
  /// Switch names tested directly on the tokenizer by <see cref="ConsoleRunner"/>.
  /// </summary>
  public const string EDIT = "edit";
  public const string LOG = "logappend";
  public const string LOG_FILE_NAME = "log";
  public const string NO_EXCEPTION_SERVICE = "nocrashreport";
  public const string PAUSE = "pause";
  public const string QUIET = "quiet";
  public const string SHOW_GENERAL_HELP = "?";
  public const string SHOW_HEADER = "nologo";
  public const string SHOW_HELP = "help";
  public const string SHOW_HELP_ALIAS = "h";
  public const string SHOW_PARAMETERS = "list-arguments";
  public const string SHOW_VERSION = "version";
  public const string WANT_STATS = "statistics";

  #endregion Constants

  #region Fields

  /// <summary>
  /// Each property is exposed as a command-line switch by the name in its attribute, for example
  /// "logappend" and "nocrashreport".
  /// </summary>
  private bool _appendToLog;
  private bool _disableExceptionService;
  private bool _disableLogo;
  private string _logFileName;
  /// <summary>
  /// The value is nullable so that "pause" can be left unset, which is distinct from being
  /// explicitly set to true or false.
  /// </summary>
  private bool? _pause;
  private bool _listArguments;
  private bool _quiet;
  private bool _showStatistics;
  private bool _showVersion;

  #endregion Fields

  #region Constructors

  /// <summary>
  ///   Initializes a new instance of the <see cref="ConsoleCommandLineOptions"/> class.
  /// </summary>
  public ConsoleCommandLineOptions()
  {
  }

  /// <summary>
  ///   Initializes a new instance of the <see cref="ConsoleCommandLineOptions"/> class.
  /// </summary>
  /// <param name="tokenizer">The tokenizer used to retrieve the command line arguments.</param>
  public ConsoleCommandLineOptions(CommandLineTokenizer tokenizer)
    : base(tokenizer)
  {
  }

  #endregion Constructors

  #region Properties

  /// <summary>
  ///   Gets or sets a value indicating whether the log file should be appended or overwritten.
  /// </summary>
  [CommandLineArgument(Name = "logappend")]
  public bool AppendToLog
  {
    get { return _appendToLog; }
    set { _appendToLog = value; }
  }

  /// <summary>
  ///   Gets or sets a value indicating whether the crash report service should be disabled.
  /// </summary>
  [CommandLineArgument(Name = "nocrashreport")]
  public bool DisableExceptionService
  {
    get { return _disableExceptionService; }
    set { _disableExceptionService = value; }
  }

  /// <summary>
  ///   Gets or sets a value indicating whether the program logo should not be displayed.
  /// </summary>
  [CommandLineArgument(Name = "nologo")]
  public bool DisableLogo
  {
    get { return _disableLogo; }
    set { _disableLogo = value; }
  }

  /// <summary>
  ///   Gets or sets the name of the log file.
  /// </summary>
  [CommandLineArgument(Name = "log")]
  public string LogFileName
  {
    get { return _logFileName; }
    set { _logFileName = value; }
  }

  /// <summary>
  ///   Gets or sets a value indicating whether the program should pause at the conclusion of execution.
  /// </summary>
  [CommandLineArgument(Name = "pause")]
  public bool? Pause
  {
    get { return _pause; }
    set { _pause = value; }
  }

  /// <summary>
  /// Gets or sets a value indicating whether the ListArguments parameter was provided from the command line.
  /// </summary>
  [CommandLineArgument(Name = "list-arguments")]
  public bool ListArguments
  {
    get { return _listArguments; }
    set { _listArguments = value; }
  }

  /// <summary>
  ///   Gets or sets a value indicating whether the program should generate no output.
  /// </summary>
  [CommandLineArgument(Name = "quiet")]
  public bool Quiet
  {
    get { return _quiet; }
    set { _quiet = value; }
  }

  /// <summary>
  ///   Gets or sets a value indicating whether statistics should be displayed when the program has completed.
  /// </summary>
  [CommandLineArgument(Name = "statistics")]
  public bool ShowStatistics
  {
    get { return _showStatistics; }
    set { _showStatistics = value; }
  }

  /// <summary>
  ///   Gets or sets a value indicating whether to display version information.
  /// </summary>
  [CommandLineArgument(Name = "version")]
  public bool ShowVersion
  {
    get { return _showVersion; }
    set { _showVersion = value; }
  }

  #endregion Properties
}
