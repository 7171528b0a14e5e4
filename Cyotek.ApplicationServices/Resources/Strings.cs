// Message texts of the generation A services (the class is missing from the parts).
namespace Cyotek.ApplicationServices.Resources
{
  internal static class Strings
  {
    #region Constants

    public const string ViewerDuplicateItem = "A viewer named '{0}' ({1}) has already been registered.";

    public const string ViewerTypeMultipleViewsNotAllowed = "Only one viewer of type '{0}' can be registered.";

    #endregion
  }
}
