/*
 * Generic IDataObject helpers that use the type argument as the data format. GetData casts the
 * stored object to T.
 */
using System.Windows.Forms;

namespace Cyotek.Windows.Forms
{
  public static class DataObjectExtensions
  {
    #region  Methods

    public static T GetData<T>(this IDataObject value)
    {
      return (T)value.GetData(typeof(T));
    }

    public static bool GetDataPresent<T>(this IDataObject value)
    {
      return value.GetDataPresent(typeof(T));
    }

    #endregion
  }
}
