/*
 * Holds one static string, Value, set once from ae.re(27663).
 */
namespace Cyotek.Spriter
{
  internal static class SR
  {
    #region Static Fields

    public static string Value = ae.re(27663);

    #endregion
  }
}
