/*
 * Event data typed for colour entries. The public constructor sets Index and Item through the base
 * class's protected setters.
 */
namespace Cyotek.Drawing
{
  public class ColorEntryCollectionChangedEventArgs : CollectionChangedEventArgs<ColorEntry>
  {
    #region Protected Constructors

    protected ColorEntryCollectionChangedEventArgs()
    {
    }

    public ColorEntryCollectionChangedEventArgs(int index, ColorEntry item)
    {
      this.Index = index;
      this.Item = item;
    }

    #endregion Protected Constructors
  }
}
