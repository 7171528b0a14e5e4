/*
 * Hands out Sids 1, 2, 3 and so on, and Interlocked.Increment lets several threads share one
 * factory without getting duplicates.
 */
using System.Threading;

namespace Cyotek
{
  public sealed class SidFactory
  {
    #region Fields

    private int _sid;

    #endregion

    #region Constructors

    public SidFactory()
    {
      _sid = 0;
    }

    #endregion

    #region Methods

    public Sid Next()
    {
      int value;

      value = Interlocked.Increment(ref _sid);

      return new Sid(value);
    }

    #endregion
  }
}
