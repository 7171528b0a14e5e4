/*
 * Base for folders, profiles and bookmarks, giving each a Guid identity and a name stored as id
 * and name attributes. XML reading and writing are exposed only through IXmlPersistance, which
 * forwards to the protected virtual methods that subclasses extend.
 */
using System;
using System.Xml;
using Cyotek.Xml;

namespace Cyotek.Net.Ftp.Profiles
{
  public abstract class FtpProfileItem : PropertyNotificationObject, IXmlPersistance
  {
    #region Fields

    private Guid _id;

    private string _name;

    #endregion

    #region Constructors

    protected FtpProfileItem()
    {
      _id = Guid.NewGuid();
    }

    #endregion

    #region Properties

    public Guid Id
    {
      get { return _id; }
      protected set { _id = value; }
    }

    public string Name
    {
      get { return _name; }
      set { this.UpdateAssignment(ref _name, value); }
    }

    public abstract FtpProfileItemType Type { get; }

    #endregion

    #region Overridden Methods

    protected virtual void Read(string fileName, XmlNode reader)
    {
      _id = reader.AttributeAsGuid("id");
      // An item saved without an id, or with an empty one, gets a fresh Guid on every load, so its
      // Id differs between loads.
      if (_id == Guid.Empty)
      {
        _id = Guid.NewGuid();
      }

      _name = reader.AttributeAsString("name");
    }

    protected virtual void Write(string fileName, XmlWriter writer)
    {
      writer.WriteAttributeString("id", _id);
      writer.WriteAttributeString("name", _name);
    }

    #endregion

    #region Interface IXmlPersistance

    void IXmlPersistance.Read(string fileName, XmlNode reader)
    {
      this.Read(fileName, reader);
    }

    void IXmlPersistance.Write(string fileName, XmlWriter writer)
    {
      this.Write(fileName, writer);
    }

    #endregion
  }
}
