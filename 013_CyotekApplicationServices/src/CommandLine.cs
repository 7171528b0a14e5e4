/*
 * Forwards named lookups and the Files list to a CommandLineTokenizer built by Parse; the shorter
 * overloads and the indexer pass false, 0 or an empty string as defaults.
 */
using System.Collections.Generic;

namespace Cyotek.ApplicationServices
{
  public sealed class CommandLine : ICommandLineParser
  {
    #region Fields

    /// <summary>
    /// Null until Parse runs, so every getter and Files fail before that call.
    /// </summary>
    private CommandLineTokenizer _tokenizer;

    #endregion

    #region Indexers

    public string this[string name] => this.GetString(name, string.Empty);

    #endregion

    #region Public Properties

    public IList<string> Files => this._tokenizer.Files;

    #endregion

    #region Public Methods

    public bool GetBoolean(string name) => this.GetBoolean(name, false);

    public bool GetBoolean(string name, bool defaultValue) => this._tokenizer.GetBoolean(name, defaultValue);

    public int GetInt32(string name) => this.GetInt32(name, 0);

    public int GetInt32(string name, int defaultValue) => this._tokenizer.GetInteger(name, defaultValue);

    public string GetString(string name) => this.GetString(name, string.Empty);

    public string GetString(string name, string defaultValue) => this._tokenizer.GetString(name);

    /// <summary>
    /// Each call replaces the previous tokenizer.
    /// </summary>
    public void Parse(string[] arguments) => this._tokenizer = new CommandLineTokenizer(arguments);

    #endregion
  }
}
