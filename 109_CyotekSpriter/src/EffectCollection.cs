/*
 * Holds an observable list of effects that can also be looked up by Guid, and keeps each effect's
 * Project in step with the collection. Inserting or replacing an item sets its Project, and
 * removing an item clears it. Assigning the collection's Project later does not update effects it
 * already holds. EffectImages is a separate image collection that allows duplicate file names.
 */
using Cyotek.Collections;
using System;
using System.Linq;

namespace Cyotek.Spriter
{
  public class EffectCollection : ObservableCollection<Effect>
  {
    private SpriteImageCollection _effectImages;
    private SpriterProject _project;

    public EffectCollection()
    {
      this.EffectImages = new SpriteImageCollection { AllowDuplicateFileNames = true };
    }

    public SpriteImageCollection EffectImages
    {
      get { return this._effectImages; }
      set { this._effectImages = value; }
    }

    public SpriterProject Project
    {
      get { return this._project; }
      set { this._project = value; }
    }

    public Effect this[Guid id]
    {
      // Single throws when no effect, or more than one effect, has this id.
      get { return this.Single(e => e.Id == id); }
    }

    public bool ContainsKey(Guid id)
    {
      return this.Any(e => e.Id == id);
    }

    public int IndexOf(Guid id)
    {
      // Because this goes through the Guid indexer, an unknown id throws instead of returning -1.
      return this.IndexOf(this[id]);
    }

    protected override void InsertItem(int index, Effect item)
    {
      // Adding an effect the list already contains is rejected.
      if (this.Contains(item))
      {
        throw new ArgumentException("Item already exists in list.");
      }
      else
      {
        item.Project = this.Project;
        base.InsertItem(index, item);
      }
    }

    protected override void RemoveItem(int index)
    {
      // The effect is detached from the project before the base class removes it.
      this.Items[index].Project = null;
      base.RemoveItem(index);
    }

    protected override void SetItem(int index, Effect item)
    {
      item.Project = this.Project;
      base.SetItem(index, item);
    }
  }
}
