/*
 * A URI transform list whose Clone copies every transform into a new list, so that editing the
 * copy's transforms leaves the original unchanged.
 */
namespace Cyotek.Web.Crawler
{
  public class UriStringTransformCollection : StringTransformCollection
  {
    #region Public Methods

    public UriStringTransformCollection Clone()
    {
      var result = new UriStringTransformCollection();

      for (int i = 0; i < this.Count; i++)
      {
        result.Add(this[i].Clone());
      }

      return result;
    }

    #endregion
  }
}
