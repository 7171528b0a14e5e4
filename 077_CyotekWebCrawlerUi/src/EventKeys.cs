/*
 * Declares six static read-only object instances that differ only by reference identity, so each
 * one can act as a distinct lookup key.
 */
namespace Cyotek.Web.Crawler.Ui
{
  internal static class EventKeys
  {
    #region Static Fields

    internal static readonly object ObjectKeyOne = new object();

    internal static readonly object ObjectKeyTwo = new object();

    internal static readonly object ObjectKeyThree = new object();

    internal static readonly object ObjectKeyFour = new object();

    internal static readonly object ObjectKeyFive = new object();

    internal static readonly object ObjectKeySix = new object();

    #endregion
  }
}
