namespace Cyotek.CopyTools.EndPoint.Local
{
  /// <summary>
  /// Texts of the local end point (the resource class is missing from the part).
  /// </summary>
  internal static class Strings
  {
    #region Constants

    public const string LocalEndPointDescription = "Folders on this computer or on the network.";

    public const string LocalEndPointName = "Local or Network Folder";

    public const string Project_AtLeastOneLocationMessage = "At least one location must be supplied.";

    public const string Project_InvalidPath = "One or more locations are not valid paths.";

    public const string Project_SelectLocation = "Select a location";

    #endregion
  }

  internal static class HelpTopics
  {
    #region Constants

    public const string LocalEndPoint = "ENDPOINT_LOCAL";

    #endregion
  }
}
