/*
 * A serializable three-value holder that extends Pair with a third settable item. ToString writes
 * the items in brackets, separated by the base class's delimiter. A null item writes nothing, but
 * its delimiters stay, so a null middle item gives two adjacent delimiters.
 */
using System;
using System.Text;

namespace Cyotek.Collections
{
  [Serializable]
  public class Triple<T, T2, T3> : Pair<T, T2>
  {
    #region Fields

    private T3 _item3;

    #endregion

    #region Constructors

    public Triple(T item1, T2 item2, T3 item3)
      : base(item1, item2)
    {
      this.Item3 = item3;
    }

    public Triple()
    { }

    #endregion

    #region Properties

    public T3 Item3
    {
      get { return _item3; }
      set { _item3 = value; }
    }

    #endregion

    #region Overrides of Pair<T,T2>

    public override string ToString()
    {
      StringBuilder sb;

      sb = StringBuilderCache.Acquire();

      sb.Append('[');
      if (this.Item1 != null)
      {
        sb.Append(this.Item1);
      }

      sb.Append(_itemDelimiter);

      if (this.Item2 != null)
      {
        sb.Append(this.Item2);
      }

      sb.Append(_itemDelimiter);

      if (this.Item3 != null)
      {
        sb.Append(this.Item3);
      }

      sb.Append(']');

      return StringBuilderCache.GetStringAndRelease(sb);
    }

    #endregion
  }
}
