/*
 * Declares the handler signature for collection change events, limited to reference types.
 */
namespace Cyotek.Drawing
{
  public delegate void CollectionChangedEventHandler<TItem>(object sender, CollectionChangedEventArgs<TItem> e)
    where TItem : class;
}
