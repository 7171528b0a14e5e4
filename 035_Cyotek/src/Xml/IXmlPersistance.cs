using System.Xml;

namespace Cyotek.Xml
{
  /// <summary>
  /// An object that reads itself from an XML node and writes itself to an XML writer; fileName is
  /// the document's file, for resolving relative paths.
  /// </summary>
  public interface IXmlPersistance
  {
    #region Methods

    void Read(string fileName, XmlNode reader);

    void Write(string fileName, XmlWriter writer);

    #endregion
  }
}
