using System;
using System.Collections.ObjectModel;

namespace Cyotek.Ini
{
  /// <summary>
  /// Ordered child tokens of a section or document; names are matched ignoring case, as Windows
  /// does for INI files.
  /// </summary>
  public class IniTokenCollection : Collection<IniToken>
  {
    #region Methods

    public bool Remove(string name)
    {
      IniToken token;

      return this.TryGetValue(name, out token) && this.Remove(token);
    }

    public bool TryGetValue(string name, out IniToken value)
    {
      value = null;

      foreach (IniToken token in this.Items)
      {
        if ((token.Type == IniTokenType.Value || token.Type == IniTokenType.Section) && string.Equals(token.Name, name, StringComparison.OrdinalIgnoreCase))
        {
          value = token;
          break;
        }
      }

      return value != null;
    }

    #endregion
  }
}
