namespace Cyotek.Collections
{
  /// <summary>
  /// Base for the library's item collections.
  /// </summary>
  public class Collection<T> : System.Collections.ObjectModel.Collection<T>
  {
  }
}
