/*
 * Exposes command-line input as a list of file names plus named switches. Switches are read
 * through the name indexer or tested for presence, value and flag state.
 */
using System.Collections.Generic;

namespace Cyotek.ApplicationServices
{
  public interface ICommandLineArguments
  {
    #region  Properties

    IList<string> Files { get; }

    string this[string name] { get; }
    #endregion

    #region  Methods

    bool ContainsKey(string name);

    bool HasValue(string name);

    bool IsFlagSet(string name);
    #endregion
  }
}
