namespace Cyotek.Xml
{
  /// <summary>
  /// How binary data is written as element text.
  /// </summary>
  public enum XmlEncodingScheme
  {
    Base64,

    Ascii85
  }
}
