// Names of the WebCopy commands other assemblies place menu items after (MapClean: 077 ClearLinkMapCommand).
namespace Cyotek.WebCopy
{
  public static class CommandIds
  {
    #region Constants

    public const string MapClean = "ClearLinkMapCommand.NameOverride";

    #endregion
  }
}
