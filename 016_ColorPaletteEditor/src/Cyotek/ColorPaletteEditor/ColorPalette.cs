/*
 * Wraps an editable list of color entries with undo recording, dirty tracking, change events and
 * loading and saving through serializers. Every public edit records its inverse operation with the
 * undo manager before changing the list, and multi-step edits are grouped into one transaction.
 * Collection changes reach OnPropertyChanged through a subscription that moves with the current
 * collection, which marks the palette dirty. Loading picks or receives a serializer, flattens
 * grouped containers, and resets the dirty flag and undo history. Saving prefers a pending
 * serializer over the current one.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using Cyotek.ApplicationServices;
using Cyotek.Collections;
using Cyotek.ColorPaletteEditor.Serialization;
using Cyotek.Drawing;
using Cyotek.IO;
using File = System.IO.File;

#endregion

namespace Cyotek.ColorPaletteEditor
{
  public class ColorPalette : PropertyNotificationObject, IDirty, ICloneable
  {
    #region Constants and Fields

    /// <summary>
    /// Handlers are stored in the inherited Events list under these static keys, so an event with
    /// no subscribers costs no delegate field per instance.
    /// </summary>
    private static readonly object _batchCompletedEventKey = new object();

    private static readonly object _batchStartingEventKey = new object();

    private static readonly object _movedColorEventKey = new object();

    /// <summary>
    /// Created disabled in the constructor, so the edits made while a palette is being built are
    /// handled with recording turned off.
    /// </summary>
    private readonly UndoManager _undoManager;

    /// <summary>
    /// True when the loaded container had groups and was flattened into one list; saving writes
    /// only the flat list.
    /// </summary>
    private bool _autoFlattened;

    private string _fileName;

    private ColorCollection _palette;

    private bool _isDirty;

    /// <summary>
    /// When set, Save uses this instead of Serializer, and on success it becomes the Serializer.
    /// </summary>
    private ColorContainerSerializer _pendingSerializer;

    private ColorContainerSerializer _serializer;

    #endregion
    #region Constructors

    public ColorPalette()
    {
      _undoManager = new UndoManager {Enabled = false};
      this.Palette = new ColorCollection();
      // Filling or assigning the palette routes through OnPropertyChanged, which sets the flag, so
      // it is reset after construction.
      this.IsDirty = false;
    }

    public ColorPalette(IEnumerable<Color> colors)
      : this()
    {
      this.AddRange(colors);
      // Reset again because AddRange fires collection changes that mark the palette dirty.
      this.IsDirty = false;
    }

    public ColorPalette(IEnumerable<ColorEntry> colors)
      : this()
    {
      this.AddRange(colors);
      this.IsDirty = false;
    }

    #endregion

    #region Events

    [Category("Action")]
    public event EventHandler BatchCompleted
    {
      add => this.Events.AddHandler(_batchCompletedEventKey, value);
      remove => this.Events.RemoveHandler(_batchCompletedEventKey, value);
    }

    [Category("Action")]
    public event EventHandler BatchStarting
    {
      add => this.Events.AddHandler(_batchStartingEventKey, value);
      remove => this.Events.RemoveHandler(_batchStartingEventKey, value);
    }

    [Category("Property Changed")]
    public event EventHandler<ColorPaletteEventArgs> MovedColor
    {
      add => this.Events.AddHandler(_movedColorEventKey, value);
      remove => this.Events.RemoveHandler(_movedColorEventKey, value);
    }

    #endregion

    #region Public Properties

    public bool AutoFlattened
    {
      get => _autoFlattened;
      set => _autoFlattened = value;
    }

    public int Count => _palette.Count;

    /// <summary>
    /// Recomputed on every call by enumerating the list with the default equality of ColorEntry.
    /// </summary>
    public int DistinctCount => _palette.Distinct().Count();

    /// <summary>
    /// For example, 5 entries with 3 distinct values give 2 duplicates.
    /// </summary>
    public int DuplicateCount => _palette.Count - this.DistinctCount;

    public string FileName
    {
      get => _fileName;
      set => _fileName = value;
    }

    public bool IsDirty
    {
      get => _isDirty;
      set => _isDirty = value;
    }

    public ColorCollection Palette
    {
      get => _palette;
      set
      {
        if (_palette != null)
        {
          // A clone of the outgoing collection is recorded so undo restores its contents; skipped
          // on the first assignment, when the field is still null.
          _undoManager.Add(this.SetPaletteInternal, _palette.Clone(),
                           global::StringLookup.er(25464));
        }

        this.UpdateAssignment(ref _palette, value, global::StringLookup.er(25478),
                              this.OnPaletteAssigned);
      }
    }

    public ColorContainerSerializer PendingSerializer
    {
      get => _pendingSerializer;
      set => _pendingSerializer = value;
    }

    public ColorContainerSerializer Serializer
    {
      get => _serializer;
      set => _serializer = value;
    }

    public UndoManager UndoManager => _undoManager;

    #endregion

    #region Indexers

    public ColorEntry this[int index]
    {
      get => _palette[index];
      set
      {
        // Equal entries are skipped so that assigning the same value records no undo step and
        // raises no event.
        if (_palette[index] != value)
        {
          this.ReplaceColor(index, value, global::StringLookup.er(25577));
        }
      }
    }

    #endregion

    #region Public Methods and Operators

    [Obsolete("Unreliable where multiple types can read the same file")]
    public static ColorPalette Load(string fileName)
    {
      ColorContainerSerializer serializer;

      // The serializer is chosen from the file name alone; a null result makes this overload
      // return null instead of throwing.
      serializer = SerializationManager.GetSerializer(fileName);

      return serializer == null ? null : ColorPalette.Load(fileName, serializer);
    }

    public static ColorPalette Load(string fileName, ColorContainerSerializer serializer)
    {
      ColorPalette result;

      if (string.IsNullOrEmpty(fileName))
      {
        throw new ArgumentNullException(global::StringLookup.er(25117));
      }

      if (serializer == null)
      {
        throw new ArgumentNullException(global::StringLookup.er(25110));
      }

      result = null;

      // Serializers that cannot read are refused before the file is opened.
      if ((serializer.PersistenceOptions & PersistenceOptions.Read) !=
          PersistenceOptions.Read)
      {
        throw new InvalidOperationException(global::StringLookup.er(25091));
      }

      ColorContainer container;

      using (FileStream stream = File.OpenRead(fileName))
      {
        container = serializer.Deserialize(stream);
      }

      if (container != null)
      {
        ColorCollection palette;

        // Grouped containers are flattened into a single list, and AutoFlattened records that this
        // happened.
        palette = container.HasGroups ? container.Flatten() : container.Colors;

        // IsDirty is set last because assigning Palette earlier in the initializer can mark the
        // palette dirty.
        result = new ColorPalette
                 {
                   FileName = fileName,
                   Palette = palette,
                   Serializer = serializer,
                   AutoFlattened = container.HasGroups,
                   IsDirty = false
                 };

        // Discards the entry recorded by the Palette assignment, so a freshly loaded palette
        // starts with no undo history.
        result.UndoManager.Clear();
      }

      return result;
    }

    public void Add(Color color)
    {
      this.Add(new Rgba8Color(color));
    }

    public void Add(ColorEntry color)
    {
      // The undo removes the index the new entry will occupy: with 3 entries it lands at index 3,
      // so undo calls RemoveAt(3).
      _undoManager.Add(this.RemoveAt, this.Count, global::StringLookup.er(25171));
      _palette.Add(color);
    }

    public void AddRange(IEnumerable<ColorEntry> values, bool allowDuplicateColors,
                         string undoAction)
    {
      // BatchStarting fires before updates are locked and BatchCompleted after the lock and
      // transaction end, so handlers see the finished list.
      this.OnBatchStarting(EventArgs.Empty);

      using (this.LockUpdates())
      {
        using (_undoManager.StartTransaction(undoAction))
        {
          foreach (ColorEntry color in values)
          {
            // Contains checks the live list, so when duplicates are not allowed, repeats within
            // values are dropped as well as those already present.
            if (allowDuplicateColors || !_palette.Contains(color))
            {
              this.Add(color);
            }
          }
        }
      }

      this.OnBatchCompleted(EventArgs.Empty);
    }

    public void InsertRange(int index, IEnumerable<ColorEntry> values,
                            bool allowDuplicateColors, string undoAction)
    {
      this.OnBatchStarting(EventArgs.Empty);

      using (this.LockUpdates())
      {
        using (_undoManager.StartTransaction(undoAction))
        {
          foreach (ColorEntry color in values)
          {
            if (allowDuplicateColors || !_palette.Contains(color))
            {
              this.Insert(index, color);
              // Only inserted entries advance the index, keeping their order: inserting A and B at
              // 2 puts A at 2 and B at 3.
              index++;
            }
          }
        }
      }

      this.OnBatchCompleted(EventArgs.Empty);
    }

    public void Clear()
    {
      // Clear is undone by restoring a snapshot. SetPaletteInternal swaps the field directly.
      _undoManager.Add(this.SetPaletteInternal, _palette.Clone(),
                       global::StringLookup.er(25209));
      _palette.Clear();
    }

    public ColorPalette Clone()
    {
      return new ColorPalette
             {
               Palette = _palette.Clone(),
               FileName = _fileName,
               Serializer = this.Serializer
             };
    }

    public void Import(string fileName, bool allowDuplicateColors)
    {
      ColorCollection palette;

      // Duplicates are filtered in the same way as AddRange, as one undoable step.
      palette = SerializationManager.LoadPalette(fileName);

      this.Import(palette, allowDuplicateColors);
    }

    public void Import(ColorCollection imported)
    {
      this.Import(imported, false);
    }

    public void Import(ColorCollection imported, bool allowDuplicateColors)
    {
      this.AddRange(imported, allowDuplicateColors, global::StringLookup.er(25194));
    }

    public void Initialize(int size, Color color)
    {
      // The private AddRange adds straight to the list without undo entries; undoing the Clear
      // snapshot swaps in the old collection, which reverses the fill as well.
      using (_undoManager.StartTransaction(global::StringLookup.er(25240)))
      {
        this.Clear();

        this.AddRange(Enumerable.Repeat(color, size));
      }
    }

    public void Insert(int index, Color color)
    {
      this.Insert(index, new Rgba8Color(color));
    }

    public void Insert(int index, ColorEntry color)
    {
      _undoManager.Add(this.RemoveAt, index, global::StringLookup.er(25227));
      _palette.Insert(index, color);
    }

    public void MoveColor(int index, int newIndex)
    {
      int max;

      max = this.Count - 1;

      // Both indexes must lie within 0 to Count - 1, so on an empty palette every move throws.
      if (!index.Between(0, max))
      {
        throw new ArgumentOutOfRangeException(global::StringLookup.er(25272), index,
                                              string.Format(global::StringLookup.er(24842),
                                                            max, index));
      }

      if (!newIndex.Between(0, max))
      {
        throw new ArgumentOutOfRangeException(global::StringLookup.er(24959), newIndex,
                                              string.Format(global::StringLookup.er(24944),
                                                            max, newIndex));
      }

      using (_undoManager.StartTransaction(global::StringLookup.er(24999)))
      {
        ColorEntry item;

        item = this[index];

        // newIndex is the final position after removal: in A, B, C, D moving 0 to 2 removes A to
        // give B, C, D, then inserts it at 2 to give B, C, A, D.
        this.RemoveAt(index);
        this.Insert(newIndex, item);
        this.OnMovedColor(new ColorPaletteEventArgs(newIndex));
      }
    }

    public void RemoveAt(int index)
    {
      // The undo reinserts the same entry at the same index through Insert, which records a
      // RemoveAt in turn.
      _undoManager.Add(this.InsertSetPaletteInternal,
                       new Pair<int, ColorEntry>(index, this[index]),
                       global::StringLookup.er(25025));
      _palette.RemoveAt(index);
    }

    public void RemoveDuplicates()
    {
      using (_undoManager.StartTransaction(global::StringLookup.er(25073)))
      {
        using (this.LockUpdates())
        {
          // Count is read again on each pass because the inner loop shrinks the list; the first
          // occurrence of each color is kept.
          for (int i = 0; i < this.Count; i++)
          {
            Rgba8Color current;

            current = this[i].ToRgba8Color();

            // Scanning from the end down to i + 1 means a removal never shifts an index still to
            // be checked: red, blue, red, red at i = 0 removes index 3, then 2, keeps 1 and leaves
            // red, blue.
            for (int n = this.Count; n > i + 1; n--)
            {
              Rgba8Color item = this[n - 1].ToRgba8Color();

              // Only red, green and blue are compared, so entries that differ only in alpha count
              // as duplicates.
              if (item.R != current.R)
              {
                continue;
              }
              if (item.B != current.B)
              {
                continue;
              }
              if (item.G != current.G)
              {
                continue;
              }
              this.RemoveAt(n - 1);
            }
          }
        }
      }
    }

    public void ReplaceColor(int index, ColorEntry newValue, string undoAction)
    {
      ColorEntry oldValue;

      oldValue = _palette[index];

      // The old value is recorded so undo writes it back through the indexer.
      _undoManager.Add(this.ReplaceColorInternal, new Pair<int, ColorEntry>(index, oldValue),
                       undoAction);
      _palette[index] = newValue;
      // MovedColor is raised for replacements too, with the index that changed.
      this.OnMovedColor(new ColorPaletteEventArgs(index));
    }

    public void Resize(int size, Color defaultColor)
    {
      this.Resize(size, new Rgba8Color(defaultColor));
    }

    public void Resize(int size, ColorEntry defaultColor)
    {
      using (_undoManager.StartTransaction(global::StringLookup.er(24635)))
      {
        using (this.LockUpdates())
        {
          // Shrinking removes from the end: from 5 entries to size 3 removes index 4, then 3.
          if (this.Count > size)
          {
            for (int i = this.Count; i > size; i--)
            {
              this.RemoveAt(i - 1);
            }
          }
          else if (this.Count < size)
          {
            for (int i = this.Count; i < size; i++)
            {
              this.Add(defaultColor);
            }
          }
        }
      }
    }

    public void Save()
    {
      this.Save(_fileName);
    }

    public void Save(string fileName)
    {
      this.Save(fileName, false, 0);
    }

    public void Save(string fileName, bool createBackups, int maximumBackups)
    {
      ColorContainerSerializer serializer;

      // A pending serializer takes precedence, so a save can switch to another format.
      serializer = this.PendingSerializer ?? Serializer;

      if (serializer == null)
      {
        throw new InvalidOperationException(global::StringLookup.er(24626));
      }

      // Serializers that cannot write are refused before anything is written.
      if ((serializer.PersistenceOptions &
           PersistenceOptions.Write) !=
          PersistenceOptions.Write)
      {
        throw new
          InvalidOperationException(global::StringLookup.er(24651));
      }

      Action<string> save = delegate(string file)
                            {
                              ColorContainer container;

                              // The container wraps the live list with no groups, so a flattened
                              // palette is saved flat.
                              container = new ColorContainer {Colors = _palette};

                              using (FileStream stream = File.OpenWrite(file))
                              {
                                serializer.Serialize(stream, container);
                              }
                            };

      // Backups are requested only when createBackups is true; otherwise zero is passed whatever
      // maximumBackups holds.
      TempFile.SaveFile(fileName, save,
                        createBackups ? maximumBackups : 0);

      // Assigned only after SaveFile returns, so a failed save leaves the current Serializer
      // unchanged.
      Serializer = serializer;
    }

    public void Sort(ColorComparison order)
    {
      using (_undoManager.StartTransaction(global::StringLookup.er(24724)))
      {
        using (this.LockUpdates())
        {
          ColorCollection items;

          // Sorting a clone and writing each position back through ReplaceColor gives every change
          // an undo entry inside one transaction.
          items = _palette.Clone();

          items.Sort(order);

          for (int i = 0; i < _palette.Count; i++)
          {
            this.ReplaceColor(i, items[i], global::StringLookup.er(24740));
          }
        }
      }
    }

    public void Sort(IComparer<ColorEntry> comparer, SortOrder direction)
    {
      using (_undoManager.StartTransaction(global::StringLookup.er(24798)))
      {
        using (this.LockUpdates())
        {
          ColorCollection items;

          items = _palette.Clone();

          items.Sort(comparer);

          if (direction == SortOrder.Ascending)
          {
            for (int i = 0; i < _palette.Count; i++)
            {
              this.ReplaceColor(i, items[i], global::StringLookup.er(24790));
            }
          }
          else
          {
            for (int i = 0; i < _palette.Count; i++)
            {
              // Descending order reads the sorted clone from its end: with 4 entries, index 0
              // takes items[3].
              this.ReplaceColor(i, items[_palette.Count - (i + 1)],
                                global::StringLookup.er(24790));
            }
          }
        }
      }
    }

    #endregion

    #region Explicit Interface Methods

    object ICloneable.Clone()
    {
      return this.Clone();
    }

    #endregion

    #region Methods

    protected virtual void OnBatchCompleted(EventArgs e)
    {
      EventHandler handler;

      handler = (EventHandler) this.Events[_batchCompletedEventKey];

      handler?.Invoke(this, e);
    }

    protected virtual void OnBatchStarting(EventArgs e)
    {
      EventHandler handler;

      handler = (EventHandler) this.Events[_batchStartingEventKey];

      handler?.Invoke(this, e);
    }

    protected virtual void OnMovedColor(ColorPaletteEventArgs e)
    {
      EventHandler<ColorPaletteEventArgs> handler;

      handler = (EventHandler<ColorPaletteEventArgs>) this.Events[_movedColorEventKey];

      handler?.Invoke(this, e);
    }

    /// <summary>
    /// Every property change, including collection changes forwarded from OnCollectionChanged,
    /// marks the palette dirty.
    /// </summary>
    protected override void OnPropertyChanged(PropertyChangedEventArgs e)
    {
      this.IsDirty = true;

      base.OnPropertyChanged(e);
    }

    private void AddRange(IEnumerable<Color> e)
    {
      using (_undoManager.StartTransaction(global::StringLookup.er(24830)))
      {
        foreach (Color color in e)
        {
          // Entries bypass Add here, so no per-entry undo actions are recorded.
          _palette.Add(new Rgba8Color(color));
        }
      }
    }

    private void AddRange(IEnumerable<ColorEntry> e)
    {
      using (_undoManager.StartTransaction(global::StringLookup.er(26394)))
      {
        foreach (ColorEntry color in e)
        {
          // Entries are added as they are, keeping their type and name.
          _palette.Add(color);
        }
      }
    }

    private void InsertSetPaletteInternal(Pair<int, ColorEntry> e)
    {
      // The undo target for RemoveAt; it goes through public Insert, so undoing a removal records
      // its own inverse.
      this.Insert(e.Item1, e.Item2);
    }

    private void OnCollectionChanged(object sender,
                                     CollectionChangedEventArgs<ColorEntry> e)
    {
      // Turns any collection change into a property change so dirty tracking and listeners see
      // edits to the list.
      this.OnPropertyChanged(global::StringLookup.er(26383));
    }

    private void OnPaletteAssigned(ColorCollection oldValue, ColorCollection newValue)
    {
      // Moving the subscription keeps only the current collection wired up, so edits to a replaced
      // collection or a stored snapshot do not mark this palette dirty.
      if (oldValue != null)
      {
        oldValue.CollectionChanged -= this.OnCollectionChanged;
      }

      if (newValue != null)
      {
        newValue.CollectionChanged += this.OnCollectionChanged;
      }
    }

    private void ReplaceColorInternal(Pair<int, ColorEntry> e)
    {
      // Uses the indexer, which calls ReplaceColor only when the value differs, so restoring a
      // value records its inverse.
      this[e.Item1] = e.Item2;
    }

    private void SetPaletteInternal(ColorCollection e)
    {
      // The field is replaced without a property change; the current collection is recorded so the
      // swap can be reversed, and the collection-changed subscription moves to the restored snapshot.
      _undoManager.Add(this.SetPaletteInternal, _palette, global::StringLookup.er(25464));
      this.OnPaletteAssigned(_palette, e);
      _palette = e;
    }

    #endregion
  }
}
