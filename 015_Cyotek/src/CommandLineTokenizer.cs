using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Cyotek
{
  /// <summary>
  /// Splits command line arguments into switches and loose (file) arguments. A switch starts with
  /// "-", "--" or "/" (a "/" name holding another path separator is a file, for rooted Unix paths)
  /// and takes a value after ":" or "=", as in /log:run.log or --mode=full; a bare switch has an
  /// empty value. Switch names ignore case and a repeated switch keeps its last value.
  /// </summary>
  public class CommandLineTokenizer
  {
    #region Fields

    private readonly List<string> _files;

    private readonly Dictionary<string, string> _parameters;

    #endregion

    #region Constructors

    public CommandLineTokenizer()
      : this(DefaultArguments)
    {
    }

    public CommandLineTokenizer(IEnumerable<string> args)
    {
      _files = new List<string>();
      _parameters = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

      this.LoadArguments(args);
    }

    #endregion

    #region Properties

    /// <summary>
    /// The arguments of the current process, without the program name.
    /// </summary>
    public static string[] DefaultArguments => Environment.GetCommandLineArgs().Skip(1).ToArray();

    public int Count => _parameters.Count;

    public List<string> Files => _files;

    public IDictionary<string, string> Parameters => _parameters;

    #endregion

    #region Indexers

    public string this[string key] => this.GetString(key);

    #endregion

    #region Methods

    public bool ContainsKey(string key) => _parameters.ContainsKey(key);

    /// <summary>
    /// A bare switch counts as true; a switch with a value is parsed, so /pause:false is false.
    /// </summary>
    public bool GetBoolean(string key, bool defaultValue)
    {
      return _parameters.TryGetValue(key, out string value) ? value.Length == 0 || ParseBoolean(value) : defaultValue;
    }

    public bool GetBoolean(string key) => this.GetBoolean(key, false);

    public T GetEnum<T>(string key, T defaultValue)
      where T : struct
    {
      return _parameters.TryGetValue(key, out string value) && Enum.TryParse(value, true, out T result) ? result : defaultValue;
    }

    public int GetInteger(string key, int defaultValue)
    {
      return _parameters.TryGetValue(key, out string value) && int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int result) ? result : defaultValue;
    }

    public int GetInteger(string key) => this.GetInteger(key, 0);

    public string GetString(string key) => _parameters.TryGetValue(key, out string value) ? value : null;

    /// <summary>
    /// True when the switch was given, with or without a value.
    /// </summary>
    public bool HasValue(string key) => _parameters.TryGetValue(key, out string value) && value != null;

    /// <summary>
    /// True for a bare switch or one whose value reads as true (true, yes, on, 1, +).
    /// </summary>
    public bool IsFlagSet(string key) => _parameters.TryGetValue(key, out string value) && (value.Length == 0 || ParseBoolean(value));

    /// <summary>
    /// Adds the arguments held in a text (for example a response file), split on white space
    /// outside double quotes.
    /// </summary>
    public void LoadArguments(string text)
    {
      List<string> args;
      StringBuilder current;
      bool quoted;
      bool any;

      args = new List<string>();
      current = new StringBuilder();
      quoted = false;
      any = false;

      foreach (char c in text + " ")
      {
        if (c == '"')
        {
          quoted = !quoted;
          any = true;
        }
        else if (!quoted && char.IsWhiteSpace(c))
        {
          if (any)
          {
            args.Add(current.ToString());
            current.Length = 0;
            any = false;
          }
        }
        else
        {
          current.Append(c);
          any = true;
        }
      }

      this.LoadArguments(args);
    }

    public void LoadArguments(IEnumerable<string> args)
    {
      foreach (string arg in args)
      {
        string name;
        int start;
        int separator;

        start = arg.StartsWith("--") ? 2 : arg.Length > 1 && (arg[0] == '-' || arg[0] == '/') ? 1 : 0;
        separator = start == 0 ? -1 : arg.IndexOfAny(new[] { ':', '=' }, start);
        name = start == 0 ? null : separator == -1 ? arg.Substring(start) : arg.Substring(start, separator - start);

        if (string.IsNullOrEmpty(name) || arg[0] == '/' && name.IndexOfAny(new[] { '/', '\\' }) != -1)
        {
          _files.Add(arg);
        }
        else
        {
          _parameters[name] = separator == -1 ? string.Empty : arg.Substring(separator + 1);
        }
      }
    }

    private static bool ParseBoolean(string value)
    {
      return bool.TryParse(value, out bool result) ? result : value == "1" || value == "+" || string.Equals(value, "yes", StringComparison.OrdinalIgnoreCase) || string.Equals(value, "on", StringComparison.OrdinalIgnoreCase);
    }

    #endregion
  }
}
