/*
 * Exposes the tokenizer inherited from Cyotek.CommandLineTokenizer through ICommandLineArguments;
 * every interface member below forwards to the same-named base member, so all parsing stays in the
 * base class.
 */
using System.Collections.Generic;

namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Represents a command line tokenizer.
  /// </summary>
  public sealed class CommandLineTokenizer : Cyotek.CommandLineTokenizer, ICommandLineArguments
  {
    public CommandLineTokenizer()
      : base() { }

    public CommandLineTokenizer(IEnumerable<string> args)
      : base(args) { }
    #region ICommandLineArguments Members


    /// <summary>
    /// These explicit implementations are reached only through an ICommandLineArguments reference;
    /// direct calls bind to the base members.
    /// </summary>
    IList<string> ICommandLineArguments.Files
    {
      get
      {
        return this.Files;
      }
    }

    string ICommandLineArguments.this[string key]
    {
      get
      {
        return this[key];
      }
    }

    bool ICommandLineArguments.ContainsKey(string key)
    {
      return this.ContainsKey(key);
    }

    bool ICommandLineArguments.HasValue(string key)
    {
      return this.HasValue(key);
    }

    bool ICommandLineArguments.IsFlagSet(string value)
    {
      return this.IsFlagSet(value);
    }

    #endregion
  }
}
