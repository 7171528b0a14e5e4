/*
 * Creates PairedKey instances through a generic helper, so both type arguments can be inferred
 * from the values passed.
 */
namespace Cyotek.Collections
{
  public static class PairedKey
  {
    #region Methods

    public static PairedKey<T1, T2> Create<T1, T2>(T1 head, T2 tail)
    {
      return new PairedKey<T1, T2>(head, tail);
    }

    #endregion
  }
}
