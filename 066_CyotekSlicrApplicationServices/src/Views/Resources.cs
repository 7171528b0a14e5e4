namespace Cyotek.Slicr.ApplicationServices.Views
{
  /// <summary>
  /// Texts of the Slicr views.
  /// </summary>
  internal static class Resources
  {
    #region Constants

    public const string ProjectProperties_Name = "Project Properties";

    #endregion
  }
}
