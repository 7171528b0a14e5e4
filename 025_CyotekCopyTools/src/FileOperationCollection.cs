/*
 * Keeps an ordered list of file operations and decides how to sort it. The list members forward to
 * an inner List, but Add also watches for directory deletions. Once one has been added, Sort
 * orders by kind and then by path, which moves directory deletions to the end with deeper paths
 * ahead of their parents. Otherwise Sort orders by path alone. TryAdd skips items that are already
 * present.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cyotek.Collections;

namespace Cyotek.CopyTools
{
  public class FileOperationCollection : IList<FileOperation>
  {
    /// <summary>
    /// The kind comparer decides first, and the path comparer only breaks its ties. For example, a
    /// delete of directory C:\a ranks after any file, while two items that are not directory
    /// deletes compare equal on kind and fall through to path order.
    /// </summary>
    private static readonly IComparer<FileOperation> _processorComparer = ChainComparer<FileOperation>.Create().AddComparer(FileOperationKindComparer.Instance).AddComparer(FileOperationPathComparer.Instance);

    private static readonly IComparer<FileOperation> _simpleComparer = FileOperationPathComparer.Instance;

    private readonly List<FileOperation> _items;

    /// <summary>
    /// Add sets this when a directory deletion is added, and Sort reads it. Insert and the indexer
    /// setter store items without setting it.
    /// </summary>
    private bool _statisticsRequired;

    #region Constructors

    public FileOperationCollection()
    {
      _items = new List<FileOperation>();
    }

    #endregion
    #region Methods

    public void Sort()
    {
      _items.Sort(_statisticsRequired ? _processorComparer : _simpleComparer);
    }

    public void Sort(Comparison<FileOperation> comparison)
    {
      _items.Sort(comparison);
    }

    /// <summary>
    /// Returns false and leaves the list unchanged when Contains finds an equal item, which the
    /// inner list judges by FileOperation's default equality.
    /// </summary>
    public bool TryAdd(FileOperation item)
    {
      bool result;

      result = !this.Contains(item);
      if (result)
      {
        this.Add(item);
      }

      return result;
    }

    #region IList<FileOperation> Members

    public FileOperation this[int index]
    {
      get { return _items[index]; }
      set { _items[index] = value; }
    }

    public void Add(FileOperation item)
    {
      _items.Add(item);

      if (item.Operation == Operation.Delete && item.Type == FileSystemObjectType.Directory)
      {
        _statisticsRequired = true;
      }
    }

    public void Clear()
    {
      _items.Clear();
    }

    public bool Contains(FileOperation item)
    {
      return _items.Contains(item);
    }

    public void CopyTo(FileOperation[] array, int arrayIndex)
    {
      _items.CopyTo(array, arrayIndex);
    }

    public IEnumerator<FileOperation> GetEnumerator()
    {
      return _items.GetEnumerator();
    }

    public int IndexOf(FileOperation item)
    {
      return _items.IndexOf(item);
    }

    public void Insert(int index, FileOperation item)
    {
      _items.Insert(index, item);
    }

    public bool Remove(FileOperation item)
    {
      return _items.Remove(item);
    }

    public void RemoveAt(int index)
    {
      _items.RemoveAt(index);
    }

    #endregion

    #endregion

    #region IEnumerable Members

    IEnumerator IEnumerable.GetEnumerator()
    {
      return this.GetEnumerator();
    }

    #endregion

    #region ICollection<FileOperation> Members

    public int Count
    {
      get { return _items.Count; }
    }

    bool ICollection<FileOperation>.IsReadOnly
    {
      get { return false; }
    }

    #endregion
  }
}
