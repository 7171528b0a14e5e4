namespace Cyotek.Xml
{
  /// <summary>
  /// Attribute names used when geometry and encoded values are written as XML.
  /// </summary>
  internal static class AttributeNames
  {
    #region Constants

    public const string DesignHeight = "designHeight";

    public const string DesignWidth = "designWidth";

    public const string Height = "height";

    public const string Scheme = "scheme";

    public const string Width = "width";

    public const string X = "x";

    public const string Y = "y";

    #endregion
  }

  /// <summary>
  /// Names of the edges of a padding value.
  /// </summary>
  internal static class ElementNames
  {
    #region Constants

    public const string Bottom = "bottom";

    public const string Left = "left";

    public const string Right = "right";

    public const string Top = "top";

    #endregion
  }
}
