/*
 * Supplies the project file format version, which is fixed at 2.
 */
namespace Cyotek.Spriter
{
  internal static class ProjectFileFormat
  {
    #region Static Properties

    public static int Version
    {
      get { return 2; }
    }

    #endregion Static Properties
  }
}
