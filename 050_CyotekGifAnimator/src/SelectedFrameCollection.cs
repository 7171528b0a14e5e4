/*
 * Holds the selected animation frames as an observable collection that ignores duplicate frames.
 */
using Cyotek.Collections;
using Cyotek.Drawing;

namespace Cyotek.GifAnimator
{
  public class SelectedFrameCollection : ObservableCollection<IAnimationFrame>
  {
    #region Methods

    protected override void InsertItem(int index, IAnimationFrame item)
    {
      // A frame already present is skipped without error, so inserting a duplicate leaves the
      // collection unchanged.
      if (!this.Contains(item))
      {
        base.InsertItem(index, item);
      }
    }

    #endregion Methods
  }
}
