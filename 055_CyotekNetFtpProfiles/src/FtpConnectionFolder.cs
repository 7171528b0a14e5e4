/*
 * Folder node of the profile tree: each folder holds child folders and connection profiles, both
 * created lazily on first access. Reading and writing recurse through the tree, writing the base
 * id and name attributes first, then a folders element and a profiles element, each left out when
 * empty. Loading replaces both collections and leaves them null when the XML has none.
 */
using System.Xml;
using Cyotek.Xml;

namespace Cyotek.Net.Ftp.Profiles
{
  public class FtpConnectionFolder : FtpProfileItem
  {
    #region Fields

    private FtpConnectionFolderCollection _folders;

    private FtpConnectionProfileCollection _profiles;

    #endregion

    #region Properties

    public FtpConnectionFolderCollection Folders
    {
      // A null collection, including one cleared by loading, is replaced with an empty one on
      // first get, so callers of the getter never see null.
      get { return _folders ?? (_folders = new FtpConnectionFolderCollection()); }
      set { _folders = value; }
    }

    public FtpConnectionProfileCollection Profiles
    {
      get { return _profiles ?? (_profiles = new FtpConnectionProfileCollection()); }
      set { _profiles = value; }
    }

    public override FtpProfileItemType Type
    {
      get { return FtpProfileItemType.Folder; }
    }

    #endregion

    #region Public Methods

    public FtpConnectionFolder Clone()
    {
      FtpConnectionFolder result;

      // MemberwiseClone carries the _folders reference over, so the clone shares the original's
      // child folder collection; only the profiles are copied below, each with a new Id.
      result = (FtpConnectionFolder)this.MemberwiseClone();
      result.Id = System.Guid.NewGuid();

      if (_profiles != null)
      {
        FtpConnectionProfileCollection profiles;

        profiles = new FtpConnectionProfileCollection();

        foreach (FtpConnectionProfile profile in _profiles)
        {
          profiles.Add(profile.Clone());
        }

        result.Profiles = profiles;
      }

      return result;
    }

    #endregion

    #region Overridden Methods

    protected override void Read(string fileName, XmlNode reader)
    {
      base.Read(fileName, reader);
      this.LoadFolders(fileName, reader);
      this.LoadProfiles(fileName, reader);
    }

    protected override void Write(string fileName, XmlWriter writer)
    {
      base.Write(fileName, writer);

      // base.Write must run first because it writes the id and name attributes, and XmlWriter
      // accepts attributes only before any child element.
      if (_folders != null && _folders.Count != 0)
      {
        writer.WriteStartElement("folders");

        for (int i = 0; i < _folders.Count; i++)
        {
          writer.WriteStartElement("folder");
          _folders[i].Write(fileName, writer);
          writer.WriteEndElement();
        }

        writer.WriteEndElement();
      }

      if (_profiles != null && _profiles.Count != 0)
      {
        writer.WriteStartElement("profiles");

        // Profiles are written through IXmlPersistance because C# does not allow this class to
        // call the protected Write of FtpProfileItem through an FtpConnectionProfile reference.
        for (int i = 0; i < _profiles.Count; i++)
        {
          writer.WriteStartElement("profile");
          ((IXmlPersistance)_profiles[i]).Write(fileName, writer);
          writer.WriteEndElement();
        }

        writer.WriteEndElement();
      }
    }

    #endregion

    #region Private Methods

    private void LoadFolders(string fileName, XmlNode reader)
    {
      XmlNodeList folders;

      // Every child of folders is read as a folder, whatever its element name; a missing folders
      // element yields null and takes the else branch.
      folders = reader.SelectSingleNode("folders")?.ChildNodes;

      if (folders != null && folders.Count != 0)
      {
        FtpConnectionFolderCollection folders2;

        folders2 = new FtpConnectionFolderCollection();

        for (int i = 0; i < folders.Count; i++)
        {
          FtpConnectionFolder folder;

          folder = new FtpConnectionFolder();
          folder.Read(fileName, folders[i]);

          folders2.Add(folder);
        }

        this.Folders = folders2;
      }
      else
      {
        // A second Read therefore fully replaces the previous subfolders rather than merging with
        // them.
        this.Folders = null;
      }
    }

    private void LoadProfiles(string fileName, XmlNode reader)
    {
      XmlNodeList items;

      items = reader.SelectSingleNode("profiles")?.ChildNodes;

      if (items != null && items.Count != 0)
      {
        FtpConnectionProfileCollection profiles;

        profiles = new FtpConnectionProfileCollection();

        for (int i = 0; i < items.Count; i++)
        {
          FtpConnectionProfile item;

          item = new FtpConnectionProfile();
          ((IXmlPersistance)item).Read(fileName, items[i]);

          profiles.Add(item);
        }

        this.Profiles = profiles;
      }
      else
      {
        this.Profiles = null;
      }
    }

    #endregion
  }
}
