/*
 * Keeps a list of TempFile objects together with a folder in which new temporary files are named,
 * and disposes and deletes them as a group. Public list members validate their arguments, then
 * pass through the protected virtual InsertItem, RemoveItem, SetItem and ClearItems, through which
 * adding, removing, replacing and clearing go, so a subclass can hook those changes. The
 * non-generic IList members accept only TempFile instances and forward to the typed members.
 * Disposing, or the finalizer, disposes each file not yet disposed and then clears the collection,
 * which also calls Delete on every file.
 */
using Cyotek.IO;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Path = Cyotek.IO.Path;
using Directory = System.IO.Directory;

namespace Cyotek.Collections
{
  public class TempFileCollection : IList<TempFile>, IList, IReadOnlyList<TempFile>, IDisposable
  {
    #region Fields

    /// <summary>
    /// Always a List&lt;TempFile&gt;, created in the parameterless constructor that every other
    /// constructor chains to; the Sort methods rely on that cast.
    /// </summary>
    private readonly IList<TempFile> _files;

    /// <summary>
    /// Folder used by the parameterless Add; starts as Path.TemporaryPath and can be replaced by
    /// the constructor or the TempPath setter.
    /// </summary>
    private string _tempPath;

    #endregion

    #region Constructors

    public TempFileCollection()
    {
      _files = new List<TempFile>();
      // Sets the default folder only when none is set yet.
      this.InitializeTempPath();
    }

    public TempFileCollection(IEnumerable<TempFile> items)
      : this()
    {
      // Items are added one at a time through Add, so a null in the sequence throws
      // ArgumentNullException.
      this.AddRange(items);
    }

    public TempFileCollection(string tempPath)
      : this()
    {
      // this() has already set the default folder; it is overwritten only after the given path is
      // checked to be non-empty and to be an existing directory.
      if (string.IsNullOrEmpty(tempPath))
      {
        throw new ArgumentNullException("tempPath");
      }

      if (!Directory.Exists(tempPath))
      {
        throw new DirectoryNotFoundException(string.Format("Path {0} does not exist or cannot be accessed", tempPath));
      }

      _tempPath = tempPath;
    }

    ~TempFileCollection()
    {
      this.Dispose(false);
    }

    #endregion

    #region Instance Properties

    public string TempPath
    {
      get { return _tempPath; }
      // No validation here; a null or empty value is handled later by the parameterless Add, which
      // falls back to Path.TemporaryPath.
      set { _tempPath = value; }
    }

    #endregion

    #region Instance Methods

    public TempFile Add(string tempPath)
    {
      TempFile temp;

      if (string.IsNullOrEmpty(tempPath))
      {
        throw new ArgumentNullException("tempPath");
      }

      // The new TempFile is named by Path.GetRandomFileName for the given folder and is added to
      // the collection before it is returned.
      temp = new TempFile(Path.GetRandomFileName(tempPath));

      this.Add(temp);

      return temp;
    }

    public TempFile Add()
    {
      if (string.IsNullOrEmpty(_tempPath))
      {
        _tempPath = Path.TemporaryPath;
      }

      return this.Add(_tempPath);
    }

    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }

    public void Remove(string fileName)
    {
      List<TempFile> toRemove;

      toRemove = new List<TempFile>();

      for (int i = 0; i < _files.Count; i++)
      {
        TempFile temp;

        temp = _files[i];

        // Matches are compared case-insensitively on FileName and collected first, because
        // removing inside this loop would shift indexes while it walks _files.
        if (string.Equals(temp.FileName, fileName, StringComparison.OrdinalIgnoreCase))
        {
          toRemove.Add(temp);
        }
      }

      for (int i = 0; i < toRemove.Count; i++)
      {
        TempFile temp;

        temp = toRemove[i];

        // Unlike Remove(TempFile), this overload also disposes each match before removing it.
        if (!temp.IsDisposed)
        {
          temp.Dispose();
        }

        this.Remove(temp);
      }
    }

    protected virtual void Dispose(bool disposing)
    {
      if (disposing)
      {
        GC.SuppressFinalize(this);
      }

      // Files are disposed first; then Clear runs ClearItems, which calls Delete on each file
      // before emptying the list.
      for (int i = 0; i < _files.Count; i++)
      {
        TempFile file;

        file = _files[i];

        if (!file.IsDisposed)
        {
          file.Dispose();
        }
      }

      this.Clear();
    }

    #endregion

    #region Properties

    /// <summary>
    /// Exposes the live inner list to subclasses; changes made through it bypass the virtual hooks.
    /// </summary>
    protected IList<TempFile> Items
    {
      get { return _files; }
    }

    #endregion

    #region Private Methods

    private void InitializeTempPath()
    {
      if (_tempPath == null)
      {
        _tempPath = Path.TemporaryPath;
      }
    }

    private void RemoveLockedFiles()
    {
      // Calls Delete on every file, disposed or not, in list order.
      foreach (TempFile file in this)
      {
        file.Delete();
      }
    }

    #endregion

    #region ICollection<TempFile> Interface

    public void Add(TempFile item)
    {
      // Add checks read-only before null, while Insert checks null first, so the exception raised
      // when both apply differs between them.
      if (_files.IsReadOnly)
      {
        throw new NotSupportedException("Cannot add TempFile to a readonly collection");
      }

      if (item == null)
      {
        throw new ArgumentNullException("item");
      }

      this.InsertItem(_files.Count, item);
    }

    public void Clear()
    {
      if (_files.IsReadOnly)
      {
        throw new NotSupportedException("Cannot add TempFile to a readonly collection");
      }

      this.ClearItems();
    }

    public bool Contains(TempFile item)
    {
      return _files.Contains(item);
    }

    public void CopyTo(TempFile[] array, int index)
    {
      _files.CopyTo(array, index);
    }

    public IEnumerator<TempFile> GetEnumerator()
    {
      return _files.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return _files.GetEnumerator();
    }

    public int IndexOf(TempFile item)
    {
      return _files.IndexOf(item);
    }

    public void Insert(int index, TempFile item)
    {
      if (item == null)
      {
        throw new ArgumentNullException("item");
      }

      if (_files.IsReadOnly)
      {
        throw new NotSupportedException("Cannot add TempFile to a readonly collection");
      }

      // Insert allows index == Count to append, unlike RemoveAt and the setter, which require
      // index < Count.
      if (index < 0 || index > _files.Count)
      {
        throw new ArgumentOutOfRangeException("index", index, "Index is not valid");
      }

      this.InsertItem(index, item);
    }

    public bool Remove(TempFile item)
    {
      int index;
      bool result;

      if (_files.IsReadOnly)
      {
        throw new NotSupportedException("Cannot remove TempFile from a readonly collection");
      }

      // Finds the first equal entry only; the file itself is not disposed or deleted.
      index = _files.IndexOf(item);

      result = index != -1;
      if (result)
      {
        RemoveItem(index);
      }

      return result;
    }

    public void RemoveAt(int index)
    {
      if (_files.IsReadOnly)
      {
        throw new NotSupportedException("Cannot remove TempFile from a readonly collection");
      }

      if (index < 0 || index >= _files.Count)
      {
        throw new ArgumentOutOfRangeException("index", index, "Index is not valid");
      }

      this.RemoveItem(index);
    }

    protected virtual void ClearItems()
    {
      this.RemoveLockedFiles();
      _files.Clear();
    }

    protected virtual void InsertItem(int index, TempFile item)
    {
      _files.Insert(index, item);
    }

    protected virtual void RemoveItem(int index)
    {
      _files.RemoveAt(index);
    }

    protected virtual void SetItem(int index, TempFile item)
    {
      _files[index] = item;
    }

    #endregion

    #region IList Interface

    int IList.Add(object value)
    {
      TempFile temp;
      int result;

      temp = value as TempFile;

      if (temp != null)
      {
        this.Add(temp);
        // Returns the first index of temp, so a file added twice reports its earlier position, for
        // example 0 rather than 1.
        result = this.IndexOf(temp);
      }
      else
      {
        throw new ArgumentException("Only TempFile instances can be added", "value");
      }

      return result;
    }

    bool IList.Contains(object value)
    {
      TempFile temp;

      temp = value as TempFile;

      // Non-TempFile values, including null, are reported as absent rather than throwing.
      return temp != null && this.Contains(temp);
    }

    int IList.IndexOf(object value)
    {
      TempFile temp;
      int result;

      temp = value as TempFile;

      result = temp == null ? -1 : this.IndexOf(temp);

      return result;
    }

    void IList.Insert(int index, object value)
    {
      TempFile temp;

      temp = value as TempFile;

      if (temp != null)
      {
        this.Insert(index, temp);
      }
      else
      {
        throw new ArgumentException("Only TempFile instances can be inserted", "value");
      }
    }

    void IList.Remove(object value)
    {
      TempFile temp;

      temp = value as TempFile;

      if (temp != null)
      {
        this.Remove(temp);
      }
      else
      {
        throw new ArgumentException("Only TempFile instances can be removed", "value");
      }
    }

    #endregion

    #region ICollection Interface

    void ICollection.CopyTo(Array array, int index)
    {
      for (int i = 0; i < _files.Count; i++)
      {
        // SetValue lets this copy into any array whose element type can hold a TempFile, such as
        // object[].
        array.SetValue(_files[i], index + i);
      }
    }

    #endregion

    #region Properties

    public int Count
    {
      get { return _files.Count; }
    }

    public bool IsReadOnly
    {
      get { return _files.IsReadOnly; }
    }

    #endregion

    public TempFile this[int index]
    {
      get { return _files[index]; }
      set
      {
        if (value == null)
        {
          throw new ArgumentNullException("value");
        }

        if (_files.IsReadOnly)
        {
          throw new NotSupportedException("TempFile is readonly and cannot be modified");
        }

        if (index < 0 || index >= _files.Count)
        {
          throw new ArgumentOutOfRangeException("index", index, "Index is not valid");
        }

        this.SetItem(index, value);
      }
    }

    #region IList Interface

    bool IList.IsFixedSize
    {
      get { return false; }
    }

    #endregion

    #region ICollection Interface

    object ICollection.SyncRoot
    {
      // The collection itself is the synchronization object; it does no locking of its own.
      get { return this; }
    }

    bool ICollection.IsSynchronized
    {
      get { return false; }
    }

    #endregion

    #region Instance Methods

    #region IList Interface

    object IList.this[int index]
    {
      get { return this[index]; }
      set
      {
        TempFile temp;

        temp = value as TempFile;

        if (temp != null)
        {
          this[index] = temp;
        }
        else
        {
          throw new ArgumentException("Only TempFile instances can be added", "value");
        }
      }
    }

    #endregion

    #endregion

    #region Instance Methods

    public void AddRange(IEnumerable<TempFile> collection)
    {
      foreach (TempFile temp in collection)
      {
        this.Add(temp);
      }
    }

    public void InsertRange(int index, IEnumerable<TempFile> collection)
    {
      foreach (TempFile item in collection)
      {
        this.Insert(index, item);
        // Advancing the index keeps the inserted items in input order: inserting x, y at 1 into a,
        // b gives a, x, y, b.
        index++;
      }
    }

    public void RemoveRange(IEnumerable<TempFile> collection)
    {
      TempFile[] array;

      // The input is first turned into an array and the loop walks that array, so the collection
      // itself can be passed in without being changed while it is enumerated.
      array = ArrayExtensions.ToArray(collection);

      foreach (TempFile item in array)
      {
        this.Remove(item);
      }
    }

    public void Sort()
    {
      this.Sort(Comparer<TempFile>.Default);
    }

    public void Sort(IComparer<TempFile> comparer)
    {
      this.Sort(0, _files.Count, comparer);
    }

    public void Sort(Comparison<TempFile> comparison)
    {
      List<TempFile> list;

      if (comparison == null)
      {
        throw new ArgumentNullException("comparison");
      }

      if (_files.IsReadOnly)
      {
        throw new NotSupportedException("List is readonly");
      }

      list = _files as List<TempFile>;

      if (_files.Count > 0)
      {
        // An empty list is left alone, so the comparison is never called.
        list.Sort(comparison);
      }
    }

    public void Sort(int index, int count, IComparer<TempFile> comparer)
    {
      List<TempFile> list;

      if (_files.IsReadOnly)
      {
        throw new NotSupportedException("List is readonly");
      }

      if (comparer == null)
      {
        throw new ArgumentNullException("comparer");
      }

      if (index < 0)
      {
        throw new ArgumentException("Argument is out of range", "index");
      }

      if (count < 0)
      {
        throw new ArgumentException("Argument is out of range", "count");
      }

      // The range must fit the list: with 5 files, index 3 and count 3 fails because only 2 items
      // remain from index 3.
      if (_files.Count - index < count)
      {
        throw new ArgumentException("Invalid OffsetAndLength");
      }

      list = _files as List<TempFile>;

      list.Sort(index, count, comparer);
    }

    public TempFile[] ToArray()
    {
      int count = _files.Count;
      TempFile[] result;

      result = new TempFile[count];

      // An empty collection returns a zero-length array without calling CopyTo.
      if (count != 0)
      {
        this.CopyTo(result, 0);
      }

      return result;
    }

    public void TryAddRange(IEnumerable<TempFile> collection)
    {
      foreach (TempFile temp in collection)
      {
        // Items already present by the inner list's equality are skipped; repeats within the input
        // are skipped too, since each Add happens before the next check.
        if (!this.Contains(temp))
        {
          this.Add(temp);
        }
      }
    }

    #endregion
  }
}
