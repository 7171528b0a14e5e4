/*
 * Root of the profile tree: a folder that also loads and saves the whole tree as one XML document
 * and finds items by Id. Loading parses the document, checks the root element name and hands it to
 * the inherited folder Read. Saving writes a versioned root element around the inherited Write,
 * going through a temporary file when given a file name. Find searches breadth-first, checking
 * child folders, profiles and their bookmarks at each level.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Cyotek.IO;
using Cyotek.Xml;
using File = System.IO.File;

namespace Cyotek.Net.Ftp.Profiles
{
  public sealed class FtpConnectionProfileManager : FtpConnectionFolder
  {
    #region Constants

    private const string _rootName = "cyotek.ftpprofiles";

    private const int _version = 1;

    #endregion

    #region Constructors

    public FtpConnectionProfileManager()
    {
      this.Name = "My Profiles";
    }

    #endregion

    #region Public Methods

    public FtpProfileItem Find(Guid id)
    {
      return this.Find(id, out _);
    }

    public FtpProfileItem Find(Guid id, out FtpConnectionFolder owner)
    {
      FtpProfileItem result;

      // The root's own Id is never matched; only its child folders, profiles and their bookmarks
      // are checked here.
      result = this.Find(id, (FtpConnectionFolder)this);
      owner = null;

      if (result == null)
      {
        Queue<FtpConnectionFolder> queue;

        queue = new Queue<FtpConnectionFolder>();
        // Breadth-first: with root → A → B and the item in B, A is checked and fails, B is
        // enqueued, then B matches and becomes the owner.
        queue.EnqueueRange(this.Folders);

        while (queue.Count != 0 && result == null)
        {
          FtpConnectionFolder folder;

          folder = queue.Dequeue();
          result = this.Find(id, folder);

          if (result == null)
          {
            queue.EnqueueRange(folder.Folders);
          }
          else
          {
            // Owner is the folder whose collections held the match, so for a bookmark it is the
            // folder holding its profile, not the profile.
            owner = folder;
          }
        }
      }
      else
      {
        owner = this;
      }

      return result;
    }

    public void Load(string fileName)
    {
      using (Stream stream = File.OpenRead(fileName))
      {
        this.Load(stream);
      }
    }

    public void Load(Stream stream)
    {
      using (XmlReader reader = XmlReader.Create(stream))
      {
        this.Load(reader);
      }
    }

    public void Load(XmlReader reader)
    {
      XmlDocument document;
      XmlNode root;

      document = new XmlDocument();
      document.Load(reader);

      root = document.DocumentElement;

      // Only the root name is compared, ignoring case; the version attribute is not read.
      if (root == null || !root.Name.Equals(_rootName, StringComparison.OrdinalIgnoreCase))
      {
        throw new InvalidDataException("Source does not appear to be FTP connection profiles.");
      }

      ((IXmlPersistance)this).Read(null, root);
    }

    public void Save(string fileName)
    {
      using (TempFile fileNameTemp = new TempFile())
      {
        using (Stream stream = File.Create(fileNameTemp.FileName))
        {
          this.Save(stream);
        }

        // Move runs only after the stream has closed without error, so a failed write does not
        // replace the existing file.
        fileNameTemp.Move(fileName);
      }
    }

    public void Save(Stream stream)
    {
      using (XmlWriter writer = CyotekXml.CreateXmlWriter(stream))
      {
        this.Save(writer);
      }
    }

    public void Save(XmlWriter writer)
    {
      // Passing true marks the document as standalone in its XML declaration.
      writer.WriteStartDocument(true);
      writer.WriteStartElement(_rootName);
      writer.WriteAttributeString("version", _version);
      ((IXmlPersistance)this).Write(null, writer);
      writer.WriteEndElement();
      writer.WriteEndDocument();
    }

    #endregion

    #region Private Methods

    private FtpProfileItem Find(Guid id, FtpConnectionFolderCollection folders)
    {
      FtpProfileItem result;

      result = null;

      if (folders != null && folders.Count != 0)
      {
        if (folders.TryGetValue(id, out FtpConnectionFolder folder))
        {
          result = folder;
        }
      }

      return result;
    }

    private FtpProfileItem Find(Guid id, FtpConnectionFolder folder)
    {
      // Reading Folders and Profiles through their getters creates empty collections on folders
      // that lack them; Write skips empty collections, so saved output is unchanged.
      return this.Find(id, folder.Folders) ?? this.Find(id, folder.Profiles);
    }

    private FtpProfileItem Find(Guid id, FtpConnectionProfileCollection profiles)
    {
      FtpProfileItem result;

      result = null;

      if (profiles != null && profiles.Count != 0)
      {
        if (profiles.TryGetValue(id, out FtpConnectionProfile profile))
        {
          result = profile;
        }
        else
        {
          for (int i = 0; i < profiles.Count; i++)
          {
            profile = profiles[i];

            if (profile.Bookmarks.TryGetValue(id, out Bookmark bookmark))
            {
              result = bookmark;
              break;
            }
          }
        }
      }

      return result;
    }

    #endregion
  }
}
