/*
 * Represents a named remote directory attached to a connection profile. It is saved as a
 * remoteDirectory element after the base id and name attributes, and it can produce a copy of its
 * owning profile that points at that directory.
 */
using System;
using System.IO;
using System.Xml;
using Cyotek.Xml;

namespace Cyotek.Net.Ftp.Profiles
{
  public sealed class Bookmark : FtpProfileItem
  {
    private FtpConnectionProfile _profile;

    private string _remoteDirectory;

    public FtpConnectionProfile Profile
    {
      get { return _profile; }
      internal set { _profile = value; }
    }

    public string RemoteDirectory
    {
      get { return _remoteDirectory; }
      set { this.UpdateAssignment(ref _remoteDirectory, value); }
    }

    public override FtpProfileItemType Type
    {
      get { return FtpProfileItemType.Bookmark; }
    }

    public Bookmark Clone()
    {
      Bookmark result;

      // MemberwiseClone keeps the same Profile reference; only the Id is renewed, so the copy is
      // told apart from the original in lookups by id.
      result = (Bookmark)this.MemberwiseClone();
      result.Id = Guid.NewGuid();

      return result;
    }

    public FtpConnectionProfile CreateProfile()
    {
      FtpConnectionProfile result;

      // Requires Profile to be set. The clone gets its own Id and its own bookmark copies, so the
      // caller may change it without touching the stored profile.
      result = _profile.Clone();
      // Path.Combine drops the profile directory when the bookmark path is rooted, so "pub" with
      // "/incoming" yields "/incoming".
      result.RemoteDirectory = Path.Combine(result.RemoteDirectory, this.RemoteDirectory).NormalizeLinebreaks(LinebreakStyle.Windows);

      return result;
    }

    protected override void Read(string fileName, XmlNode reader)
    {
      base.Read(fileName, reader);

      _remoteDirectory = reader.ReadElementString("remoteDirectory");
    }

    protected override void Write(string fileName, XmlWriter writer)
    {
      base.Write(fileName, writer);

      writer.WriteElementString("remoteDirectory", _remoteDirectory);
    }
  }
}
