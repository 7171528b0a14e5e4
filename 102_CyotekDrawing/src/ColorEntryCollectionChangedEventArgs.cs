/*
 * Event data naming the index and ColorEntry a collection change affected; the protected
 * constructor leaves both unset for subclasses.
 */
using System;

namespace Cyotek.Drawing
{
  public class ColorEntryCollectionChangedEventArgs : CollectionChangedEventArgs<ColorEntry>
  {
    #region Constructors

    public ColorEntryCollectionChangedEventArgs(int index, ColorEntry item)
    {
      this.Index = index;
      this.Item = item;
    }

    protected ColorEntryCollectionChangedEventArgs()
    {
    }

    #endregion
  }  
}
