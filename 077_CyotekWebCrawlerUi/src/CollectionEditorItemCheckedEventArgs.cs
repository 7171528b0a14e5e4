/*
 * Carries one item and its checked state to handlers of an item-checked event; the item is fixed
 * at construction, but Checked has a setter, so a handler can change it.
 */
using System;

namespace Cyotek.Web.Crawler.Ui
{
  public class CollectionEditorItemCheckedEventArgs<TItem> : EventArgs
  {
    #region Instance Fields

    private readonly TItem _item;

    private bool _checked;

    #endregion

    #region Constructors

    public CollectionEditorItemCheckedEventArgs(TItem item, bool @checked)
    {
      _item = item;
      _checked = @checked;
    }

    #endregion

    #region Properties

    public bool Checked
    {
      get => _checked;
      set => _checked = value;
    }

    public TItem Item => _item;

    #endregion
  }
}
