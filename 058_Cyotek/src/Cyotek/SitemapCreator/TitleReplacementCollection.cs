/*
 * Adds a Clone that copies the collection item by item.
 */
using Cyotek.Web.Crawler;

namespace Cyotek.SitemapCreator
{
  public class TitleReplacementCollection : StringTransformCollection
  {
    public TitleReplacementCollection Clone()
    {
      TitleReplacementCollection result;

      result = new TitleReplacementCollection();
      for (int i = 0; i < this.Count; i++)
      {
        // Adds what each item's own Clone returns, keeping index order.
        result.Add(this[i].Clone());
      }

      return result;
    }
  }
}
