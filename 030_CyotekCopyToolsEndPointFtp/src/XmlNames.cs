namespace Cyotek.CopyTools.Xml.Serialization
{
  /// <summary>
  /// Element names of the persisted FTP end point.
  /// </summary>
  internal static class XmlNodeNames
  {
    #region Constants

    public const string Connection = "Connection";

    #endregion
  }

  /// <summary>
  /// Attribute names of the persisted FTP end point.
  /// </summary>
  internal static class XmlAttributeNames
  {
    #region Constants

    public const string ProfileId = "profileId";

    #endregion
  }
}
