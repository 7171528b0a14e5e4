/*
 * Holds the ordered list of columns that Store uses to map names to ordinals and XmlStore uses to
 * convert and write values. Add lowercases each name and refuses duplicates, so a column's ordinal
 * is its insertion index and every name is unique regardless of case.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Cyotek.Data
{
  public sealed class StoreSchema : IEnumerable<StoreColumn>
  {
    #region Fields

    private readonly List<StoreColumn> _columns;

    #endregion

    #region Constructors

    public StoreSchema()
    {
      this._columns = new List<StoreColumn>();
    }

    /// <summary>
    /// Rebuilds each column through Add, so a duplicate name in the array throws ArgumentException.
    /// </summary>
    public StoreSchema(StoreColumn[] columns)
      : this()
    {
      foreach (StoreColumn column in columns)
        this.Add(column.Name, column.Type);
    }

    #endregion

    #region Properties

    public int FieldCount
    {
      get
      {
        return this._columns.Count;
      }
    }

    public StoreColumn this[int index]
    {
      get
      {
        return this._columns[index];
      }
    }

    /// <summary>
    /// An unknown name gives ordinal -1, and the list indexer then throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public StoreColumn this[string name]
    {
      get
      {
        return this[this.GetOrdinal(name)];
      }
    }

    #endregion

    #region Methods

    public StoreColumn Add(string name, Type type)
    {
      if (string.IsNullOrEmpty(name))
        throw new ArgumentNullException(nameof(name));
      if (type == null)
        throw new ArgumentNullException(nameof(type));

      name = name.ToLowerInvariant();

      // Both sides are lowercase, so "Width" and "width" count as the same column.
      if (this.GetOrdinal(name) != -1)
        throw new ArgumentException(@"A column with the specified name already exists.", nameof(name));

      StoreColumn result;

      result = new StoreColumn(name, type);
      this._columns.Add(result);

      return result;
    }

    public string GetName(int i)
    {
      return this._columns[i].Name;
    }

    /// <summary>
    /// Linear scan that lowercases the input first; with columns [a, b], "B" returns 1 and "c"
    /// returns -1.
    /// </summary>
    public int GetOrdinal(string name)
    {
      int result;

      name = name.ToLowerInvariant();
      result = -1;
      
      int i = 0;
      foreach (StoreColumn col in this._columns)
      {
        if (col.Name == name)
        {
          result = i;
          break;
        }
        i++;
      }

      return result;
    }

    #endregion

    #region IEnumerable<StoreColumn> Members

    public IEnumerator<StoreColumn> GetEnumerator()
    {
      foreach (var column in this._columns)
      {
        yield return column;
      }
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return this.GetEnumerator();
    }

    #endregion
  }
}
