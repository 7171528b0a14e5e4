/*
 * Shared fallback values, read from the string table when the class initialises.
 */
namespace Cyotek.Spriter
{
    internal static class DefaultValues
    {
        #region Static Fields

        public static string DefaultImageMasks = global::StringTable.u(0x4039);

        #endregion
    }
}
