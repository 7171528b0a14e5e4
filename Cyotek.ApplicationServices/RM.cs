// Message texts the generation A services look up by name (the class is missing from the parts).
using System.Collections.Generic;

namespace Cyotek.ApplicationServices
{
  internal static class RM
  {
    #region Fields

    private static readonly Dictionary<string, string> _strings = new Dictionary<string, string>
    {
      { "CommandManager_AddTwoCommandsWithSameName", "Cannot add command '{0}' ({1}): a command with this name ({2}) is already registered." },
      { "CommandManager_CommandTypeMustBeUnique", "Only one command of type '{0}' can be registered." }
    };

    #endregion

    #region Methods

    public static string GetString(string name)
    {
      return _strings.TryGetValue(name, out string value) ? value : name;
    }

    #endregion
  }
}
