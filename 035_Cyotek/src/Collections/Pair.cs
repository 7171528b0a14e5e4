/*
 * A mutable, serializable pair of two values of any types. ToString renders it as "[Item1, Item2]"
 * and writes nothing for a null item, so Pair(1, null) gives "[1, ]".
 */
using System;
using System.Text;

namespace Cyotek.Collections
{
  [Serializable]
  public class Pair<T, T2>
  {
    protected const string _itemDelimiter = ", ";

    #region Instance Fields

    private T item1;

    private T2 item2;

    #endregion

    #region Constructors

    public Pair(T item1, T2 item2)
      : this()
    {
      this.Item1 = item1;
      this.Item2 = item2;
    }

    public Pair()
    {
    }

    #endregion

    #region Properties

    public T Item1
    {
      get { return item1; }
      set { item1 = value; }
    }

    public T2 Item2
    {
      get { return item2; }
      set { item2 = value; }
    }

    #endregion

    #region Methods

    public override string ToString()
    {
      // The builder comes from StringBuilderCache, and the text is read back through
      // GetStringAndRelease.
      StringBuilder sb = StringBuilderCache.Acquire(16);

      sb.Append('[');

      // Null items are skipped so that ToString never throws on them. The brackets and separator
      // are always written.
      if (this.Item1 != null)
      {
        sb.Append(this.Item1);
      }

      sb.Append(", ");

      if (this.Item2 != null)
      {
        sb.Append(this.Item2);
      }

      sb.Append(']');

      return StringBuilderCache.GetStringAndRelease(sb);
    }

    #endregion
  }
}
