/*
 * Keyed collection of macros, looked up by name, that mirrors a directory of .js files. Load
 * clears the collection and adds one name-only macro per file, so scripts are read lazily later.
 * Save creates the directory, saves each macro, then deletes any .js file whose name is no longer
 * a key. The overridden insert, set, remove and clear methods keep each macro's Owner pointing at
 * this collection, which Macro needs to find its file.
 */
using System;
using System.IO;
using Cyotek.Collections;

namespace Cyotek.ApplicationServices.Scripting
{
  public class MacroCollection : KeyedCollection<string, Macro>
  {
    #region Fields
    
    private string _directoryName;

    #endregion

    #region Constructors

    /// <summary>
    /// Names are matched without regard to case, so "Build" and "build" are the same key.
    /// </summary>
    public MacroCollection()
      : base(StringComparer.OrdinalIgnoreCase)
    {
    }

    /// <summary>
    /// Unlike the parameterless constructor, this one passes no comparer to the base. It loads
    /// immediately, so an empty directoryName throws from Load.
    /// </summary>
    public MacroCollection(string directoryName)
    {
      if (directoryName == null)
      {
        throw new ArgumentNullException(nameof(directoryName));
      }

      _directoryName = directoryName;
      this.Load();
    }

    #endregion

    #region Properties

    public string DirectoryName
    {
      get { return _directoryName; }
      set { _directoryName = value; }
    }

    #endregion

    #region Methods

    public Macro Add()
    {
      return this.Add(string.Empty);
    }

    public Macro Add(string name)
    {
      return this.Add(name, "// todo");
    }

    public Macro Add(string name, string script)
    {
      Macro result;

      // Checks for a duplicate first, so the caller gets a message that names the clashing macro.
      if (this.ContainsKey(name))
      {
        throw new ArgumentException($"A macro with the name {name} already exists.", nameof(name));
      }

      result = new Macro
      {
        Name = name,
        Script = script
      };

      // Resolves to the base Add(Macro), which goes through InsertItem and so sets the macro's
      // Owner.
      this.Add(result);

      return result;
    }

    public void Load()
    {
      if (string.IsNullOrEmpty(_directoryName))
      {
        throw new InvalidOperationException("No directory specified.");
      }

      // Clearing detaches the previous macros from this collection before they are replaced.
      this.Clear();

      // A directory that does not exist leaves the collection empty rather than failing.
      if (Directory.Exists(_directoryName))
      {
        foreach (string fileName in Directory.EnumerateFiles(_directoryName, "*.js"))
        {
          this.Add(new Macro
          {
            Name = Path.GetFileNameWithoutExtension(fileName)
          });
        }
      }
    }

    public void Save()
    {
      if (string.IsNullOrEmpty(_directoryName))
      {
        throw new InvalidOperationException("No directory specified.");
      }

      Directory.CreateDirectory(_directoryName);

      foreach (Macro macro in this)
      {
        macro.Save();
      }

      // remove any old macros

      foreach (string fileName in Directory.EnumerateFiles(_directoryName, "*.js"))
      {
        // The key lookup uses the collection's comparer, so it follows the same case rule as the
        // keys.
        if (!this.ContainsKey(Path.GetFileNameWithoutExtension(fileName)))
        {
          File.Delete(fileName);
        }
      }
    }

    /// <summary>
    /// A valid name is non-blank, starts with a letter, contains only letters or digits, and is not
    /// already a key. For example, "a1" is valid, while "1a" and "a-b" are not.
    /// </summary>
    public bool ValidateName(string name)
    {
      bool result;

      if (!string.IsNullOrWhiteSpace(name))
      {
        result = char.IsLetter(name[0]);

        for (int i = 0; i < name.Length; i++)
        {
          if (!char.IsLetterOrDigit(name[i]))
          {
            result = false;
          }
        }

        if (result)
        {
          result = !this.ContainsKey(name);
        }
      }
      else
      {
        result = false;
      }

      return result;
    }

    protected override void ClearItems()
    {
      for (int i = 0; i < this.Count; i++)
      {
        this[i].Owner = null;
      }

      base.ClearItems();
    }

    protected override string GetKeyForItem(Macro item)
    {
      return item.Name;
    }

    protected override void InsertItem(int index, Macro item)
    {
      base.InsertItem(index, item);
      // Owner is set only after the base insert succeeds, so an item rejected for a duplicate key
      // stays unowned.
      item.Owner = this;
    }

    protected override void RemoveItem(int index)
    {
      this[index].Owner = null;
      base.RemoveItem(index);
    }

    protected override void SetItem(int index, Macro item)
    {
      // The item being replaced is detached before the new one takes its slot.
      this[index].Owner = null;
      base.SetItem(index, item);
      item.Owner = this;
    }

    #endregion
  }
}
