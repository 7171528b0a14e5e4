/*
 * Keeps a named collection of resource items loaded from disk and writes changes back. Items live
 * in a list, and a dictionary that ignores case maps each name to its list position; Add, Remove,
 * Clear and the rename handler keep the two in step. The constructor loads files from the
 * application path as system items, then from the user path, under a group folder and an optional
 * category subfolder. Save writes only modified non-system items to the user folder and deletes
 * files there whose names no longer match an item.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using Cyotek.Text;

namespace Cyotek.ApplicationServices.ResourceManager
{
  public abstract partial class ResourceManager<T> : IEnumerable<T>, IEnumerable where T : ResourceItem
  {
    private readonly string category;
    /// <summary>
    /// Maps each item name, ignoring case, to its position in items; after every change each entry
    /// must point at the matching list slot.
    /// </summary>
    private readonly IDictionary<string, int> indexes;
    private readonly string group;
    private readonly IList<T> items;

    protected ResourceManager(string group)
      : this(group, (string) null)
    {
    }

    protected ResourceManager(string group, string category)
    {
      // A null or empty group throws, while the category may be null, which leaves out the
      // category subfolder.
      if (string.IsNullOrEmpty(group))
        throw new ArgumentNullException(nameof (group));
      this.indexes = (IDictionary<string, int>) new Dictionary<string, int>((IEqualityComparer<string>) StringComparer.OrdinalIgnoreCase);
      this.items = (IList<T>) new List<T>();
      this.group = group;
      this.category = category;
      // Loading runs inside the base constructor, before any derived constructor body, so whatever
      // Extension reads must not depend on work done there.
      this.LoadItems();
    }

    public string Category
    {
      get
      {
        return this.category;
      }
    }

    public int Count
    {
      get
      {
        return this.items.Count;
      }
    }

    public T this[string key]
    {
      get
      {
        int index;
        // Lookup ignores case, so "Foo" and "foo" find the same item.
        if (!this.indexes.TryGetValue(key, out index))
          throw new KeyNotFoundException(string.Format("The resource \"{0}\" was not found in the collection.", (object) key));
        return this.items[index];
      }
    }

    public T this[int index]
    {
      get
      {
        return this.items[index];
      }
    }

    public void Add(T item)
    {
      if ((object) item == null)
        throw new ArgumentNullException(nameof (item));
      string name = item.Name;
      if (string.IsNullOrWhiteSpace(name))
        throw new ArgumentException("Item name cannot be null or an empty string.", nameof (item));
      // Names are compared ignoring case, so a second item that differs only in case is rejected.
      if (this.indexes.ContainsKey(name))
        throw new ArgumentException(string.Format("An item with the name {0} already exists.", (object) name), nameof (item));
      this.items.Add(item);
      item.PropertyChanged += new PropertyChangedEventHandler(this.ItemPropertyChangedHandler);
      // The new item is last in the list, so its index is Count - 1; the third item added gets
      // index 2.
      this.indexes.Add(name, this.items.Count - 1);
    }

    public void Clear()
    {
      // Handlers are detached first so cleared items no longer update this manager's index when
      // renamed.
      for (int index = 0; index < this.items.Count; ++index)
        this.items[index].PropertyChanged -= new PropertyChangedEventHandler(this.ItemPropertyChangedHandler);
      this.items.Clear();
      this.indexes.Clear();
    }

    public bool ContainsKey(string key)
    {
      return this.indexes.ContainsKey(key);
    }

    public IEnumerator<T> GetEnumerator()
    {
      return this.items.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return this.GetEnumerator();
    }

    public T LoadFrom(string fileName)
    {
      // The name comes from the file name, not the contents: a file named Report with any
      // extension gives the name Report.
      T obj = Cyotek.Text.Json.ParseFile<T>(fileName, JsonOptions.ResultToLowerCase);
      obj.Name = Path.GetFileNameWithoutExtension(fileName);
      obj.FileName = fileName;
      // A freshly loaded item starts with IsModified false, so Save does not write it back unless it
      // changes later.
      obj.IsModified = false;
      return obj;
    }

    public bool Remove(T item)
    {
      // Looks up by the item's current name and returns false when no entry has that name.
      return this.Remove(item.Name);
    }

    public bool Remove(string key)
    {
      int index1;
      if (this.indexes.TryGetValue(key, out index1))
      {
        this.items[index1].PropertyChanged -= new PropertyChangedEventHandler(this.ItemPropertyChangedHandler);
        this.items.RemoveAt(index1);
        this.indexes.Remove(key);
        // Later items shift down one place, so their stored indexes drop by one: with a, b, c at
        // 0, 1, 2, removing b leaves c at 1. The keys are copied to a list first because
        // dictionary values change inside the loop.
        foreach (string name in new List<string>((IEnumerable<string>) this.indexes.Keys))
        {
          if (this.indexes[name] > index1)
            this.indexes[name]--;
        }
      }
      else
        index1 = -1;
      return index1 != -1;
    }

    public void Save()
    {
      string path = this.GetPath(ResourceManager.UserPath);
      List<string> stringList = new List<string>();
      // Obsolete files are gathered before any item is written, so only files already present can
      // be listed; a newly created folder has none.
      if (Directory.Exists(path))
        this.FindObsoleteFiles((ICollection<string>) stringList, path);
      else
        Directory.CreateDirectory(path);
      int index = 0;
      while (index < this.items.Count)
      {
        T obj = this.items[index];
        // System items come from the application path and are never written to the user folder.
        if (!obj.IsSystem && obj.IsModified)
          this.SaveItem(obj, path);
        ++index;
      }
      // Deleting after saving means a renamed item's new file exists before its old file, whose
      // name is no longer a key, is removed.
      this.DeleteFiles((IReadOnlyList<string>) stringList);
    }

    public bool TryGetValue(string key, out T value)
    {
      int index;
      bool flag = this.indexes.TryGetValue(key, out index);
      if (flag)
        value = this.items[index];
      else
        value = default (T);
      return flag;
    }

    private void ItemPropertyChangedHandler(object sender, PropertyChangedEventArgs e)
    {
      // Only renames matter, because the index is keyed by name.
      if (!string.Equals(e.PropertyName, "Name", StringComparison.OrdinalIgnoreCase))
        return;
      T obj = sender as T;
      if ((object) obj == null)
        return;
      int num1 = this.items.IndexOf(obj);
      if (num1 == -1)
        return;
      // The entry holding the item's position still carries the old name and is swapped for the
      // new one; the loop stops right after changing the dictionary. Add throws if another item
      // already uses the new name, ignoring case.
      foreach (KeyValuePair<string, int> keyValuePair in (IEnumerable<KeyValuePair<string, int>>) this.indexes)
      {
        if (keyValuePair.Value == num1)
        {
          this.indexes.Remove(keyValuePair.Key);
          this.indexes.Add(obj.Name, num1);
          break;
        }
      }
    }

    private void DeleteFiles(IReadOnlyList<string> filesToDelete)
    {
      for (int index = 0; index < filesToDelete.Count; ++index)
      {
        string str = filesToDelete[index];
        // Clearing attributes first lets File.Delete remove read-only files, which it would
        // otherwise refuse.
        File.SetAttributes(str, FileAttributes.Normal);
        File.Delete(str);
      }
    }

    private void FindObsoleteFiles(ICollection<string> fileNames, string path)
    {
      string[] files = Directory.GetFiles(path);
      int index = 0;
      while (index < files.Length)
      {
        string str = files[index];
        // Every file in the folder is checked, whatever its extension, against the current names,
        // ignoring case.
        if (!this.indexes.ContainsKey(Path.GetFileNameWithoutExtension(str)))
          fileNames.Add(str);
        ++index;
      }
    }

    private string GetPath(string basePath)
    {
      // With base U and group g, no category gives U\g and category c gives U\g\c.
      if (string.IsNullOrEmpty(this.category))
        return Path.Combine(basePath, this.group);
      return Path.Combine(basePath, this.group, this.category);
    }

    private void LoadItems()
    {
      // System items load first, so a user file named like a system item hits the duplicate check
      // in Add and throws; an empty path skips that source.
      this.LoadItems(ResourceManager.ApplicationPath, true);
      this.LoadItems(ResourceManager.UserPath, false);
    }

    private void LoadItems(string directory, bool isSystem)
    {
      if (string.IsNullOrEmpty(directory))
        return;
      string path2 = this.GetPath(directory);
      if (!Directory.Exists(path2))
        return;
      string searchPattern = "*" + this.Extension;
      string[] files = Directory.GetFiles(path2, searchPattern);
      int index = 0;
      while (index < files.Length)
      {
        T obj = this.LoadFrom(files[index]);
        obj.IsSystem = isSystem;
        this.Add(obj);
        ++index;
      }
    }

    private void SaveItem(T item, string path)
    {
      // The file is named from the item's current name plus Extension inside the given folder.
      string fileName = Path.Combine(path, item.Name + this.Extension);
      item.IsModified = false;
      item.Save(fileName);
    }
  }
}
