namespace Cyotek.Collections
{
  /// <summary>
  /// Base for the library's item collections.
  /// </summary>
  public class Collection<T> : System.Collections.ObjectModel.Collection<T>
  {
    public void AddRange(System.Collections.Generic.IEnumerable<T> items)
    {
      foreach (T item in items)
      {
        this.Add(item);
      }
    }
  }
}
