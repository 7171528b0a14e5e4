/*
 * Holds a named script that is stored in a .js file in the owning collection's directory. Reading
 * Script loads that file on first access, as long as the macro has an owner. Assigning a different
 * value marks the macro dirty, and Save writes only dirty macros whose script is not null.
 */
using System.IO;

namespace Cyotek.ApplicationServices.Scripting
{
  public class Macro
  {
    #region Fields

    private bool _isDirty;
    private string _name;
    private MacroCollection _owner;
    private string _script;

    #endregion

    #region Properties

    public bool IsDirty => _isDirty;

    public string Name
    {
      get { return _name; }
      set 
      {
        //we don't mark Name as being dirty because it impacts on disk file management and we need to do that immediately
        _name = value;
      }
    }

    public MacroCollection Owner
    {
      get { return _owner; }
      internal set { _owner = value; }
    }

    public string Script
    {
      get
      {
        // If the file does not exist, _script stays null, so every later read checks the disk
        // again.
        if (_script == null && _owner != null)
        {
          string fileName;

          fileName = this.FilePath;
          if (File.Exists(fileName))
          {
            _script = File.ReadAllText(fileName);
          }
        }

        return _script;
      }
      set
      {
        // Assigning the same text does not mark the macro dirty, so Save will not rewrite an
        // unchanged file.
        if (!string.Equals(value, _script))
        {
          _script = value;
          _isDirty = true;
        }
      }
    }

    /// <summary>
    /// This needs an owner, or it throws. For example, Name "Build" in directory D gives the path
    /// D/Build.js.
    /// </summary>
    internal string FilePath => Path.Combine(_owner.DirectoryName, _name + ".js");

    #endregion

    #region Methods

    public void Save()
    {
      if (_isDirty && _script != null)
      {
        File.WriteAllText(this.FilePath, _script);
      }
    }

    #endregion
  }
}
