/*
 * Connection settings for one FTP server, kept as a profile item that owns a list of bookmarks.
 * The settings round-trip through XML as child elements, with the password stored as an encoded
 * form of its UTF-8 bytes. CreateClient turns them into an FtpClient, filling in credentials,
 * passive mode and a timeout when they are left unset. Clone and LoadBookmarks build bookmark
 * collections owned by the profile they fill.
 */
using System;
using System.Net;
using System.Text;
using System.Xml;
using Cyotek.Xml;

namespace Cyotek.Net.Ftp.Profiles
{
  public sealed class FtpConnectionProfile : FtpProfileItem
  {
    #region Constants

    /// <summary>
    /// Used by CreateClient whenever Timeout is zero or negative, which includes a new profile,
    /// since _timeout starts at 0.
    /// </summary>
    public const int DefaultTimeout = 20000;

    #endregion

    #region Fields

    private BookmarkCollection _bookmarks;

    private string _host;

    private LogonType _logonType;

    private string _password;

    private int _port;

    private string _remoteDirectory;

    private int _timeout;

    private TransferMode _transferMode;

    private string _userName;

    #endregion

    #region Constructors

    public FtpConnectionProfile()
    {
      _port = 21;
      _logonType = LogonType.Annonymous;
    }

    #endregion

    #region Properties

    public BookmarkCollection Bookmarks
    {
      // Created on demand with this profile as owner, so bookmarks inserted into it are bound to
      // this profile.
      get { return _bookmarks ?? (_bookmarks = new BookmarkCollection(this)); }
      set { _bookmarks = value; }
    }

    public string Host
    {
      get { return _host; }
      set { this.UpdateAssignment(ref _host, value); }
    }

    public LogonType LogonType
    {
      get { return _logonType; }
      set { this.UpdateAssignment(ref _logonType, value); }
    }

    public string Password
    {
      get { return _password; }
      set { this.UpdateAssignment(ref _password, value); }
    }

    public int Port
    {
      get { return _port; }
      set { this.UpdateAssignment(ref _port, value); }
    }

    public string RemoteDirectory
    {
      get { return _remoteDirectory; }
      set { this.UpdateAssignment(ref _remoteDirectory, value); }
    }

    public int Timeout
    {
      get { return _timeout; }
      set { this.UpdateAssignment(ref _timeout, value); }
    }

    public TransferMode TransferMode
    {
      get { return _transferMode; }
      set { this.UpdateAssignment(ref _transferMode, value); }
    }

    public override FtpProfileItemType Type
    {
      get { return FtpProfileItemType.Profile; }
    }

    public string UserName
    {
      get { return _userName; }
      set { this.UpdateAssignment(ref _userName, value); }
    }

    #endregion

    #region Public Methods

    public FtpConnectionProfile Clone()
    {
      FtpConnectionProfile result;

      // MemberwiseClone would share the bookmark collection, so a new one owned by the clone is
      // built and filled with bookmark copies, which its InsertItem rebinds to the clone.
      result = (FtpConnectionProfile)this.MemberwiseClone();
      result.Id = Guid.NewGuid();
      if (_bookmarks != null)
      {
        BookmarkCollection bookmarks;

        bookmarks = new BookmarkCollection(result);

        foreach (Bookmark bookmark in _bookmarks)
        {
          bookmarks.Add(bookmark.Clone());
        }

        result.Bookmarks = bookmarks;
      }

      return result;
    }

    public Bookmark CreateBookmark()
    {
      // The new bookmark points at this profile but is not added to Bookmarks.
      return new Bookmark { Profile = this };
    }

    /// <summary>
    /// Anonymous logon sends no credentials. TransferMode.Default becomes passive, while Active or
    /// Passive are cast by their numeric value (1 or 2) to FtpTransferMode. A timeout of 0 becomes
    /// 20000, while 5000 is kept.
    /// </summary>
    public IFtpClient CreateClient()
    {
      return new FtpClient
      {
        Host = _host,
        Credentials = _logonType != LogonType.Annonymous ? new NetworkCredential(_userName, _password) : null,
        Port = _port,
        Anonymous = _logonType == LogonType.Annonymous,
        TransferMode = _transferMode == TransferMode.Default ? FtpTransferMode.Passive : (FtpTransferMode)_transferMode,
        Timeout = _timeout > 0 ? _timeout : DefaultTimeout
      };
    }

    #endregion

    #region Overridden Methods

    protected override void Read(string fileName, XmlNode reader)
    {
      base.Read(fileName, reader);
      _host = reader.ReadElementString("host");
      // A missing port is given 21 as its default here, while logonType is given LogonType.Normal,
      // not the constructor's anonymous value.
      _port = reader.SelectSingleNode("port").AsInteger(21);
      _logonType = reader.SelectSingleNode("logonType").AsEnum(LogonType.Normal);
      _userName = reader.ReadElementString("userName");
      // The stored password is decoded back to bytes and read as UTF-8, matching the encoding used
      // in Write.
      _password = Encoding.UTF8.GetString(reader.ReadEncodedElementString("password"));
      _transferMode = reader.SelectSingleNode("transferMode").AsEnum(TransferMode.Default);
      _remoteDirectory = reader.ReadElementString("remoteDirectory");

      _timeout = reader.SelectSingleNode("timeout").AsInteger();

      this.LoadBookmarks(fileName, reader);
    }

    protected override void Write(string fileName, XmlWriter writer)
    {
      // Must come first: it writes the id and name attributes, which XmlWriter accepts only before
      // child elements.
      base.Write(fileName, writer);

      writer.WriteElementString("host", _host);
      writer.WriteElementString("port", _port);
      // Enums are written as integers, so reordering the members of LogonType or TransferMode
      // would change the meaning of saved files.
      writer.WriteElementString("logonType", (int)_logonType);
      writer.WriteElementString("userName", _userName);

      if (!string.IsNullOrEmpty(_password))
      {
        writer.WriteElementString("password", Encoding.UTF8.GetBytes(_password));
      }

      writer.WriteElementString("transferMode", (int)_transferMode);
      writer.WriteElementString("remoteDirectory", _remoteDirectory);

      if (_bookmarks != null && _bookmarks.Count != 0)
      {
        writer.WriteStartElement("bookmarks");

        // Bookmarks are written through IXmlPersistance because this class cannot call their
        // protected Write through a Bookmark reference.
        for (int i = 0; i < _bookmarks.Count; i++)
        {
          writer.WriteStartElement("bookmark");
          ((IXmlPersistance)_bookmarks[i]).Write(fileName, writer);
          writer.WriteEndElement();
        }

        writer.WriteEndElement();
      }

      writer.WriteElementString("timeout", _timeout);
    }

    #endregion

    #region Private Methods

    private void LoadBookmarks(string fileName, XmlNode reader)
    {
      XmlNodeList nodes;

      // A missing or empty bookmarks element sets Bookmarks to null, and the getter later replaces
      // that with an empty collection owned by this profile.
      nodes = reader.SelectSingleNode("bookmarks")?.ChildNodes;

      if (nodes != null && nodes.Count != 0)
      {
        BookmarkCollection bookmarks;

        bookmarks = new BookmarkCollection(this);

        for (int i = 0; i < nodes.Count; i++)
        {
          Bookmark item;

          item = new Bookmark();
          ((IXmlPersistance)item).Read(fileName, nodes[i]);

          bookmarks.Add(item);
        }

        this.Bookmarks = bookmarks;
      }
      else
      {
        this.Bookmarks = null;
      }
    }

    #endregion
  }
}
