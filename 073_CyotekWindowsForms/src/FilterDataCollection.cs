using System.Collections.ObjectModel;

namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// The column filters of a ListView, looked up by column index.
  /// </summary>
  public class FilterDataCollection : Collection<FilterData>
  {
    #region Methods

    public FilterData Find(int column)
    {
      for (int i = 0; i < this.Count; i++)
      {
        if (this[i].Index == column)
        {
          return this[i];
        }
      }

      return null;
    }

    public void Remove(int column)
    {
      FilterData filter;

      filter = this.Find(column);

      if (filter != null)
      {
        this.Remove(filter);
      }
    }

    #endregion Methods
  }
}
