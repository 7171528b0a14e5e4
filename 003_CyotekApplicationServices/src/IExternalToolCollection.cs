/*
 * An ordered, cloneable list of external tools, loaded from and saved to FileName. It holds
 * separate variable dictionaries for arguments and for initial directories, plus an
 * ExpandStringCallback.
 */
using System;
using System.Collections.Generic;

namespace Cyotek.ApplicationServices
{
  public interface IExternalToolCollection : ICollection<IExternalTool>, ICloneable, IApplicationComponent
  {
    #region  Properties

    IDictionary<string, string> ArgumentVariables { get; set; }

    string FileName { get; set; }

    IDictionary<string, string> InitialDirectoryVariables { get; set; }

    IExternalTool this[int index] { get; }

    ExpandStringCallback ExpandStringCallback { get; set; }
    #endregion

    #region  Methods

    int IndexOf(IExternalTool tool);

    void Insert(int index, IExternalTool tool);

    void Load();

    void RemoveAt(int index);

    void Save();
    #endregion
  }
}
