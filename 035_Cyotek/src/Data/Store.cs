/*
 * Keeps an in-memory table of records and a cursor over them, and exposes the current record
 * through IDataRecord getters and typed setters. Each record is a case-insensitive dictionary, and
 * the separate StoreSchema maps column names to ordinals and types. A change made through SetValue
 * or Clear marks the store dirty and saves it at once through SaveStore, unless a batch is open or
 * no file name is set. SaveStore hands the work to the abstract WriteStore through
 * TempFile.SaveFile, and LoadStore calls the abstract ReadStore with batching switched on. The
 * static helpers build per-user or shared file paths and open an XmlStore there, falling back to a
 * supplied schema.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using Cyotek.IO;
using Directory = System.IO.Directory;
using File = System.IO.File;
using Path = System.IO.Path;

namespace Cyotek.Data
{
  public abstract class Store : IDataRecord, IDirty
  {
    #region Constants

    /// <summary>
    /// Returned by the schema's GetOrdinal when no column matches; SetValue treats it as an unknown
    /// column.
    /// </summary>
    public const int InvalidOrdinal = -1;
    /// <summary>
    /// Cursor value meaning no record is selected; set by the constructor, by Clear and after
    /// loading.
    /// </summary>
    public const int InvalidPosition = -1;

    #endregion

    #region Static Fields

    /// <summary>
    /// Keys into the EventHandlerList; only their object identity matters.
    /// </summary>
    private static readonly object DataChangedKey = new object();
    private static readonly object PositionChangedKey = new object();

    #endregion

    #region Fields

    /// <summary>
    /// One dictionary per record; AddNew creates each one with InvariantCultureIgnoreCase, so field
    /// lookups ignore case.
    /// </summary>
    private readonly List<IDictionary<string, object>> _data;
    private int _currentPosition;
    /// <summary>
    /// While set, OnDataChanged still marks the store dirty but does not save, and SaveStore
    /// refuses to run; StartBatch and LoadStore set it, CommitBatch and the end of LoadStore clear
    /// it.
    /// </summary>
    private bool _isBatch;
    private EventHandlerList _eventHandlers;
    private string _fileName;
    private bool _isDirty;
    private StoreSchema _schema;
    private string _storeKey;

    #endregion

    #region Constructors

    protected Store()
    {
      _data = new List<IDictionary<string, object>>();
      _currentPosition = InvalidPosition;
      _schema = new StoreSchema();
    }

    protected Store(StoreSchema schema)
      : this()
    {
      _schema = schema;
    }

    /// <summary>
    /// Loads the file at once if it exists; otherwise the store starts empty but keeps the name, so
    /// the first SetValue saves to that path and creates the file.
    /// </summary>
    protected Store(string fileName)
      : this()
    {
      if (string.IsNullOrEmpty(fileName))
        throw new ArgumentNullException(nameof(fileName));

      _fileName = fileName;
      if (File.Exists(_fileName))
        this.LoadStore(_fileName);
    }

    #endregion

    #region Events

    [Category("Data")]
    public event EventHandler DataChanged
    {
      // Adding goes through Events, which creates the handler list on demand; removing uses the
      // field directly, so removing before any add does nothing.
      add
      {
        this.Events.AddHandler(Store.DataChangedKey, value);
      }
      remove
      {
        this._eventHandlers?.RemoveHandler(Store.DataChangedKey, value);
      }
    }

    [Category("Data")]
    public event EventHandler PositionChanged
    {
      add
      {
        this.Events.AddHandler(Store.PositionChangedKey, value);
      }
      remove
      {
        this._eventHandlers?.RemoveHandler(Store.PositionChangedKey, value);
      }
    }

    #endregion

    #region Properties

    public bool Bof
    {
      get
      {
        // False on an empty store even though the cursor may read 0.
        return this.HasRecords && this._currentPosition == 0;
      }
    }

    public int CurrentPosition
    {
      get
      {
        return this._currentPosition;
      }
      protected set
      {
        this._currentPosition = value;
      }
    }

    public bool Eof
    {
      get
      {
        // True only when the cursor sits one past the last record; an empty store is never Eof.
        return this.HasRecords && this._currentPosition == this.RecordCount;
      }
    }

    public string FileName
    {
      get
      {
        return this._fileName;
      }
      set
      {
        this._fileName = value;
      }
    }

    public bool HasRecords
    {
      get
      {
        return this._data.Count != 0;
      }
    }

    public bool IsDirty
    {
      get
      {
        return this._isDirty;
      }
      protected set
      {
        this._isDirty = value;
      }
    }

    public int RecordCount
    {
      get
      {
        return this._data.Count;
      }
    }

    public StoreSchema Schema
    {
      get
      {
        return this._schema;
      }
      set
      {
        this._schema = value;
      }
    }

    public string StoreKey
    {
      get
      {
        return this._storeKey;
      }
      set
      {
        this._storeKey = value;
      }
    }

    protected List<IDictionary<string, object>> Data
    {
      get
      {
        return this._data;
      }
    }

    /// <summary>
    /// Created on first use so a store with no subscribers never allocates a handler list.
    /// </summary>
    protected EventHandlerList Events
    {
      get
      {
        if (this._eventHandlers == null)
          this._eventHandlers = new EventHandlerList();

        return this._eventHandlers;
      }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Throws ArgumentException when the built path has no directory part.
    /// </summary>
    public static Store GetApplicationStore(string name, Func<StoreSchema> defaultSchema)
    {
      string fileName;

      fileName = Store.GetApplicationStoreFileName(name);
      if (string.IsNullOrEmpty(Path.GetDirectoryName(fileName)))
        throw new ArgumentException();

      return Store.InternalGetStore(fileName, defaultSchema);
    }

    public static string GetApplicationStoreFileName(string name)
    {
      // For example, name "settings" becomes "settings.xml" inside the user settings folder; any
      // existing extension on name is replaced.
      return Path.Combine(ApplicationEnvironment.UserSettingsFolder, Path.ChangeExtension(name, "xml"));
    }

    public static Store GetSharedStore(string name, Func<StoreSchema> defaultSchema)
    {
      string fileName;

      fileName = Store.GetSharedStoreFileName(name);
      if (string.IsNullOrEmpty(Path.GetDirectoryName(fileName)))
        throw new ArgumentException();

      return Store.InternalGetStore(fileName, defaultSchema);
    }

    /// <summary>
    /// For example, "prefs" becomes ApplicationData\Shared\prefs.dat; throws IOException when the
    /// ApplicationData folder cannot be resolved.
    /// </summary>
    public static string GetSharedStoreFileName(string name)
    {
      string folder;

      folder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
      if (string.IsNullOrEmpty(folder))
        throw new IOException("");

      return Path.Combine(Path.Combine(folder, "Shared"), Path.ChangeExtension(name, "dat"));
    }

    /// <summary>
    /// Always opens an XmlStore, whatever the extension, and calls defaultSchema only when the file
    /// was missing or yielded neither columns nor rows.
    /// </summary>
    private static Store InternalGetStore(string fileName, Func<StoreSchema> defaultSchema)
    {
      Store result;

      result = new XmlStore(fileName);
      if (result.Schema.FieldCount == 0 && result.Data.Count == 0)
        result.Schema = defaultSchema.Invoke();
      return result;
    }

    /// <summary>
    /// Appends an empty record and moves the cursor onto it through SeekLast, which raises
    /// PositionChanged; it does not raise DataChanged, so adding a record alone triggers no save.
    /// </summary>
    public void AddNew()
    {
      this._data.Add(new Dictionary<string, object>(StringComparer.InvariantCultureIgnoreCase));
      this.SeekLast();
    }

    public void Clear()
    {
      this._data.Clear();
      this._currentPosition = InvalidPosition;
      this.OnDataChanged(EventArgs.Empty);
    }

    /// <summary>
    /// Saves only if something changed during the batch; SaveStore then needs a file name or it
    /// throws InvalidOperationException.
    /// </summary>
    public void CommitBatch()
    {
      this._isBatch = false;
      if (this._isDirty)
        this.SaveStore();
    }

    public int Find<T>(string columName, T value)
      where T : IEquatable<T>
    {
      return this.Find(columName, value, false);
    }

    /// <summary>
    /// Linear scan that returns the index of the first row whose column equals value, or
    /// InvalidPosition. Every row scanned must hold the column, or the dictionary throws
    /// KeyNotFoundException. The stored object must be exactly a T, so an Int32 value searched with
    /// Find&lt;long&gt; throws InvalidCastException.
    /// </summary>
    public int Find<T>(string columName, T value, bool autoSeek)
      where T : IEquatable<T>
    {
      int result;

      result = Store.InvalidPosition;
      for (int i = 0; i < this.RecordCount; i++)
      {
        IDictionary<string, object> row;
        T test;

        row = this._data[i];
        test = (T)row[columName];
        if (test.Equals(value))
        {
          result = i;

          if (autoSeek)
            this.Seek(i);

          break;
        }
      }

      return result;
    }

    public void LoadStore(string fileName)
    {
      if (string.IsNullOrEmpty(fileName))
        throw new ArgumentNullException(nameof(fileName));
      if (!File.Exists(fileName))
        throw new FileNotFoundException();

      // Batching stops the reader's own AddNew and SetValue calls from saving back over the file
      // being read; the finally block clears the flag even when reading throws, leaving FileName
      // unchanged.
      this._isBatch = true;
      try
      {
        this.ReadStore(fileName);

        this.FileName = fileName;
        // The reader leaves the cursor on the last row it added, so it is reset here and the dirty
        // flag raised during reading is cleared.
        this._currentPosition = InvalidPosition;
        this._isDirty = false;
      }
      finally
      {
        this._isBatch = false;
      }
    }

    public void LoadStore()
    {
      if (string.IsNullOrEmpty(this._fileName))
        throw new InvalidOperationException();

      this.LoadStore(this._fileName);
    }

    /// <summary>
    /// Throws while a batch is open and creates the target directory if needed. TempFile.SaveFile
    /// passes a path to the callback and WriteStore writes to it; FileName and the dirty flag
    /// change only after WriteStore returns.
    /// </summary>
    public void SaveStore(string fileName)
    {
      if (string.IsNullOrEmpty(fileName))
        throw new InvalidOperationException();
      if (this._isBatch)
        throw new InvalidOperationException();

      string path;

      path = Path.GetDirectoryName(fileName);
      if (string.IsNullOrEmpty(path))
        throw new ArgumentException();

      if (!Directory.Exists(path))
        Directory.CreateDirectory(path);

      TempFile.SaveFile(fileName,
                        d =>
                        {
                          this.WriteStore(d);

                          this.FileName = fileName;
                          this._isDirty = false;
                        });
    }

    public void SaveStore()
    {
      if (string.IsNullOrEmpty(this._fileName))
        throw new InvalidOperationException();

      this.SaveStore(this._fileName);
    }

    /// <summary>
    /// Valid positions run from 0 to RecordCount - 1, so an empty store rejects every position;
    /// PositionChanged is raised even when the position does not change.
    /// </summary>
    public void Seek(int position)
    {
      if (position < 0 || position > this.RecordCount - 1)
        throw new ArgumentOutOfRangeException();

      this._currentPosition = position;
      this.OnPositionChanged(EventArgs.Empty);
    }

    public bool SeekFirst()
    {
      bool result;

      result = this.HasRecords;
      if (result)
        this.Seek(0);

      return result;
    }

    public bool SeekLast()
    {
      bool result;

      result = this.HasRecords;
      if (result)
        this.Seek(this.RecordCount - 1);

      return result;
    }

    /// <summary>
    /// From InvalidPosition (-1) with 3 records, -1 &lt; 2 so the cursor moves to 0; at position 2
    /// it returns false and stays put.
    /// </summary>
    public bool SeekNext()
    {
      bool result;

      result = this.HasRecords && this._currentPosition < this.RecordCount - 1;
      if (result)
        this.Seek(this._currentPosition + 1);

      return result;
    }

    /// <summary>
    /// Returns false at position 0 and at InvalidPosition, since neither is greater than 0.
    /// </summary>
    public bool SeekPrevios()
    {
      bool result;

      result = this.HasRecords && this._currentPosition > 0;
      if (result)
        Seek(this._currentPosition - 1);

      return result;
    }

    /// <summary>
    /// Reads and writes the current record directly: a set skips SetValue, so there is no schema
    /// check, no dirty flag, no save and no event. Getting a name absent from the record throws
    /// KeyNotFoundException, and with no record selected the list index throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public object this[string name]
    {
      get
      {
        return this._data[this._currentPosition][name];
      }
      set
      {
        this._data[this._currentPosition][name] = value;
      }
    }

    /// <summary>
    /// Maps the ordinal to a column name through the schema, then goes through the name indexer.
    /// </summary>
    public object this[int i]
    {
      get
      {
        return this[this.GetName(i)];
      }
      set
      {
        this[this.GetName(i)] = value;
      }
    }

    /// <summary>
    /// Each typed setter goes through SetValue, so schema checks, change detection and auto-save
    /// apply.
    /// </summary>
    public void SetBoolean(string name, bool value)
    {
      this.SetValue(name, value);
    }

    public void SetByte(string name, byte value)
    {
      this.SetValue(name, value);
    }

    public void SetChar(string name, char value)
    {
      this.SetValue(name, value);
    }

    public void SetDateTime(string name, DateTime value)
    {
      this.SetValue(name, value);
    }

    public void SetDecimal(string name, decimal value)
    {
      this.SetValue(name, value);
    }

    public void SetDouble(string name, double value)
    {
      this.SetValue(name, value);
    }

    public void SetFloat(string name, float value)
    {
      this.SetValue(name, value);
    }

    public void SetGuid(string name, Guid value)
    {
      this.SetValue(name, value);
    }

    public void SetInt16(string name, int value)
    {
      this.SetValue(name, value);
    }

    public void SetInt32(string name, int value)
    {
      this.SetValue(name, value);
    }

    public void SetInt64(string name, long value)
    {
      this.SetValue(name, value);
    }

    public void SetString(string name, string value)
    {
      // Null is stored as an empty string.
      this.SetValue(name, value ?? string.Empty);
    }

    public void StartBatch()
    {
      this._isBatch = true;
    }

    /// <summary>
    /// The store is marked dirty before the save, and SaveStore clears the flag; handlers therefore
    /// run after the file is written whenever a file name is set and no batch is open.
    /// </summary>
    protected virtual void OnDataChanged(EventArgs e)
    {
      this._isDirty = true;

      if (!this._isBatch && !string.IsNullOrEmpty(this._fileName))
        this.SaveStore(this._fileName);

      if (this._eventHandlers != null)
      {
        ((EventHandler)this._eventHandlers[Store.DataChangedKey])?.Invoke(this, e);
      }
    }

    protected virtual void OnPositionChanged(EventArgs e)
    {
      if (this._eventHandlers != null)
      {
        ((EventHandler)this._eventHandlers[Store.PositionChangedKey])?.Invoke(this, e);
      }
    }

    protected abstract void ReadStore(string fileName);

    /// <summary>
    /// Requires a selected record and a name the schema knows. The value is stored, and DataChanged
    /// raised, only when the field is new to the record or its current value is not equal, so
    /// assigning the same value twice saves once.
    /// </summary>
    protected void SetValue(string name, object value)
    {
      if (string.IsNullOrEmpty(name))
        throw new ArgumentNullException(nameof(name));
      if (this._currentPosition == InvalidPosition)
        throw new InvalidOperationException();

      // Schema names are stored lowercase, so keys written here are lowercase too, and that is how
      // WriteStore names the elements.
      name = name.ToLowerInvariant();

      if (this.GetOrdinal(name) == Store.InvalidOrdinal)
        throw new KeyNotFoundException();

      if (!this._data[this._currentPosition].ContainsKey(name) || !value.Equals(this._data[this._currentPosition][name]))
      {
        this._data[this._currentPosition][name] = value;
        this.OnDataChanged(EventArgs.Empty);
      }
    }

    protected abstract void WriteStore(string fileName);

    #endregion

    #region IDataRecord Members

    public bool GetBoolean(int i)
    {
      throw new NotImplementedException();
    }
    /// <summary>
    /// The getters convert with Convert, so a stored string such as "12" still reads back as a
    /// number.
    /// </summary>
    public byte GetByte(int i)
    {
      return Convert.ToByte(this[i]);
    }
    public long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length)
    {
      throw new NotImplementedException();
    }
    public char GetChar(int i)
    {
      return Convert.ToChar(this[i]);
    }
    public long GetChars(int i, long fieldoffset, char[] buffer, int bufferoffset, int length)
    {
      throw new NotImplementedException();
    }
    public IDataReader GetData(int i)
    {
      throw new NotImplementedException();
    }
    /// <summary>
    /// Reports the runtime type of the stored value, not the schema's column type.
    /// </summary>
    public string GetDataTypeName(int i)
    {
      return this[i].GetType().FullName;
    }
    public DateTime GetDateTime(int i)
    {
      return Convert.ToDateTime(this[i]);
    }
    public decimal GetDecimal(int i)
    {
      return Convert.ToDecimal(this[i]);
    }
    public double GetDouble(int i)
    {
      return Convert.ToDouble(this[i]);
    }
    public Type GetFieldType(int i)
    {
      return this[i].GetType();
    }
    public float GetFloat(int i)
    {
      return Convert.ToSingle(this[i]);
    }
    /// <summary>
    /// Parses the value's string form, so it accepts a stored Guid or a Guid string.
    /// </summary>
    public Guid GetGuid(int i)
    {
      return new Guid(this.GetString(i));
    }
    public short GetInt16(int i)
    {
      return Convert.ToInt16(this[i]);
    }
    public int GetInt32(int i)
    {
      return Convert.ToInt32(this[i]);
    }
    public long GetInt64(int i)
    {
      return Convert.ToInt64(this[i]);
    }
    public string GetName(int i)
    {
      return this._schema.GetName(i);
    }
    public int GetOrdinal(string name)
    {
      return this._schema.GetOrdinal(name);
    }
    public string GetString(int i)
    {
      return this[i].ToString();
    }
    public object GetValue(int i)
    {
      return this[i];
    }

    public int GetValues(object[] values)
    {
      throw new NotImplementedException();
    }

    public bool IsDBNull(int i)
    {
      throw new NotImplementedException();
    }

    /// <summary>
    /// Counts schema columns, not the keys present in the current record.
    /// </summary>
    public int FieldCount
    {
      get
      {
        return this._schema.FieldCount;
      }
    }

    #endregion

    #region IDirty Members

    /// <summary>
    /// Explicit interface form that forwards to the public IsDirty, whose setter is otherwise
    /// protected.
    /// </summary>
    bool IDirty.IsDirty
    {
      get
      {
        return this.IsDirty;
      }
      set
      {
        this.IsDirty = value;
      }
    }

    #endregion
  }
}
