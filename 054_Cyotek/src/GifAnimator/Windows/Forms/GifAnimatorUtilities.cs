/*
 * Provides text for the import helpers through properties that return their own names. Each value
 * is exactly the identifier, taken with nameof.
 */
namespace Cyotek.GifAnimator.Windows.Forms
{
  /// <summary>
  /// Hidden string lookups of the import helpers: each returns its key as text.
  /// </summary>
  internal static class GifAnimatorUtilities
  {
    #region Static Properties

    /// <summary>
    /// nameof yields the identifier text at compile time, so renaming the property also changes the
    /// returned string.
    /// </summary>
    public static string Anonymous_571edd72abe04fe9860eb0cb0bdbd228 => nameof(Anonymous_571edd72abe04fe9860eb0cb0bdbd228);

    public static string Anonymous_5fc4c369cd9d49368da702083a8aaf3f => nameof(Anonymous_5fc4c369cd9d49368da702083a8aaf3f);

    public static string Anonymous_958e6cbdb7bd4a2a9d6598172db568cb => nameof(Anonymous_958e6cbdb7bd4a2a9d6598172db568cb);

    public static string Anonymous_b2d13672ead9428f8022cc636995adca => nameof(Anonymous_b2d13672ead9428f8022cc636995adca);

    public static string Anonymous_b566489d1ba04c35af2bf6766ea32652 => nameof(Anonymous_b566489d1ba04c35af2bf6766ea32652);

    #endregion
  }
}
