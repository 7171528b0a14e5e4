/*
 * Holds a sprite sheet's images as an observable list that can be looked up by file name or by Id.
 * Insertion rejects an instance already in the list and, unless AllowDuplicateFileNames is set, a
 * file name already present regardless of case. The collection subscribes to each item's change
 * events while it holds that item and re-raises them as its own property changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using Cyotek.Collections;

namespace Cyotek.Spriter
{
  public class SpriteImageCollection : ObservableCollection<SpriteImage>, ICloneable
  {
    #region Fields

    private bool _allowDuplicateFileNames;
    #endregion

    #region Properties

    public bool AllowDuplicateFileNames
    {
      get { return _allowDuplicateFileNames; }
      set { _allowDuplicateFileNames = value; }
    }

    public SpriteImage this[string fileName]
    {
      // Single throws when no item matches, or when more than one does, which can happen once
      // duplicate file names are allowed.
      get { return this.Single(item => item.FileName.Equals(fileName, StringComparison.InvariantCultureIgnoreCase)); }
    }

    public SpriteImage this[Guid id]
    {
      get { return this.Single(item => item.Id == id); }
    }

    #endregion

    #region Methods

    public SpriteImage Add(string fileName)
    {
      SpriteImage image;

      image = new SpriteImage(fileName);

      this.Add(image);

      return image;
    }

    public virtual SpriteImageCollection Clone()
    {
      SpriteImageCollection collection;

      collection = new SpriteImageCollection
      {
        AllowDuplicateFileNames = this.AllowDuplicateFileNames
      };

      foreach (SpriteImage image in this)
      {
        // Items are shallow clones, so each copy shares its custom field collection with the
        // original item.
        collection.Add(image.Clone());
      }

      return collection;
    }

    public bool ContainsKey(string fileName)
    {
      return this.Any(e => fileName.Equals(e.FileName, StringComparison.InvariantCultureIgnoreCase));
    }

    public bool ContainsKey(Guid id)
    {
      return this.Any(e => e.Id == id);
    }

    public int IndexOf(Guid id)
    {
      // Throws through the Id indexer when the Id is not present.
      return this.IndexOf(this[id]);
    }

    public void Remove(Guid id)
    {
      this.Remove(this[id]);
    }

    public void Remove(string key)
    {
      this.Remove(this[key]);
    }

    public void ResetBounds()
    {
      // Locked sprites keep their bounds; every other sprite is cleared so it can be placed again.
      foreach (SpriteImage file in this.Where(item => !item.IsLocked))
      {
        file.Bounds = Rectangle.Empty;
      }
    }

    #endregion

    #region IClonable Members

    object ICloneable.Clone()
    {
      return this.Clone();
    }

    #endregion

    #region Protected Members

    protected override void InsertItem(int index, SpriteImage item)
    {
      if (!this.Contains(item))
      {
        string fileName = item.FileName;

        // Sprites with a null file name skip the duplicate check.
        if (fileName == null || !this.ContainsKey(item.FileName) || this.AllowDuplicateFileNames)
        {
          item.PropertyChanged += this.HandlePropertyChanged;

          base.InsertItem(index, item);
        }
        else
        {
          throw new ArgumentException(Resources.ERROR_DUPLICATE_SPRITE);
        }
      }
      else
      {
        throw new ArgumentException(Resources.ERROR_DUPLICATE_SPRITE);
      }
    }

    protected override void RemoveItem(int index)
    {
      // The handler is detached before the base removal while the item can still be reached by
      // index.
      this.Items[index].PropertyChanged -= this.HandlePropertyChanged;

      base.RemoveItem(index);
    }

    #endregion

    #region Private Members

    private void HandlePropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // The index is looked up on each event, so it reflects the item's current position in the
      // list.
      this.OnPropertyChanged(new PropertyChangedEventArgs(e.PropertyName + "(" + this.IndexOf((SpriteImage)sender)));
    }

    #endregion
  }
}
