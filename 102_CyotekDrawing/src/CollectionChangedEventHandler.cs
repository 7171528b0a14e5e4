/*
 * Delegate for collection-change events whose arguments carry reference-type items of TItem.
 */
namespace Cyotek.Drawing
{
  public delegate void CollectionChangedEventHandler<TItem>(object sender, CollectionChangedEventArgs<TItem> e)
    where TItem : class;
}
