namespace Cyotek.Collections
{
  /// <summary>
  /// Provides helper methods related to pair
  /// </summary>
  public static class Pair
  {
    /// <summary>
    /// Creates a pair
    /// </summary>
    /// <typeparam name="T1">The type of the first object within the pair</typeparam>
    /// <typeparam name="T2">The type of the second object within the pair</typeparam>
    /// <param name="head">The value of the first object in the pair.</param>
    /// <param name="tail">The value of the second object in the pair.</param>
    /// <returns>
    /// A pair instance representing the source values.
    /// </returns>
    public static Pair<T1, T2> Create<T1, T2>(T1 head, T2 tail)
    {
      // Lets the compiler infer both type arguments from the values given, so the call does not
      // have to name them.
      return new Pair<T1, T2>(head, tail);
    }
  }
}
