// Names the generation A services use (the class is missing from the parts).
namespace Cyotek.ApplicationServices
{
  internal static class Constants
  {
    #region Constants

    public const string ManifestFileName = "addin.manifest";

    #endregion
  }
}
