/*
 * Saves a tree of folder, profile and bookmark through the profile manager to an XML temp file,
 * then loads it into a new manager. The test checks the fields, the folder that owns the profile
 * and the link from the bookmark back to its profile. The password must not appear as plain text
 * in the file but must come back intact after loading. A second test checks the client built from
 * an anonymous profile.
 */
using System;
using System.IO;
using Cyotek.Net;
using Cyotek.Net.Ftp.Profiles;
using Xunit;

namespace Net.Tests
{
  public class ProfileTests
  {
    #region Methods

    [Fact]
    public void ProfileManager_SavesAndLoadsBack()
    {
      FtpConnectionProfileManager manager;
      FtpConnectionProfileManager loaded;
      FtpConnectionFolder folder;
      FtpConnectionProfile profile;
      Bookmark bookmark;
      string fileName;

      manager = new FtpConnectionProfileManager();
      folder = new FtpConnectionFolder { Name = "Work" };
      profile = new FtpConnectionProfile { Name = "Site", Host = "127.0.0.1", Port = 2121, LogonType = LogonType.Normal, UserName = "me", Password = "s3cret", RemoteDirectory = "/www" };
      // The bookmark is created from the profile; after loading, its Profile must be the very same
      // loaded instance.
      bookmark = profile.CreateBookmark();
      bookmark.Name = "Images";
      bookmark.RemoteDirectory = "/www/img";
      profile.Bookmarks.Add(bookmark);
      folder.Profiles.Add(profile);
      manager.Folders.Add(folder);
      fileName = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");

      try
      {
        manager.Save(fileName);
        // The password must not be written in plain text.
        Assert.DoesNotContain("s3cret", File.ReadAllText(fileName));

        loaded = new FtpConnectionProfileManager();
        loaded.Load(fileName);
      }
      finally
      {
        // The file is deleted before the assertions, which work on the manager already loaded into
        // memory.
        File.Delete(fileName);
      }

      // Find locates an item by Id anywhere in the tree and reports the owning folder through the
      // out parameter.
      profile = (FtpConnectionProfile)loaded.Find(profile.Id, out FtpConnectionFolder owner);
      Assert.Equal("Work", owner.Name);
      Assert.Equal("Site", profile.Name);
      Assert.Equal("127.0.0.1", profile.Host);
      Assert.Equal(2121, profile.Port);
      Assert.Equal("me", profile.UserName);
      Assert.Equal("s3cret", profile.Password);
      Assert.Equal("/www", profile.RemoteDirectory);
      Assert.Equal("/www/img", ((Bookmark)loaded.Find(bookmark.Id)).RemoteDirectory);
      Assert.Same(profile, ((Bookmark)loaded.Find(bookmark.Id)).Profile);
    }

    [Fact]
    public void CreateClient_AnonymousDefaultMode_UsesPassiveWithoutCredentials()
    {
      IFtpClient client;

      // No transfer mode or timeout is set, so the client must take Passive and DefaultTimeout,
      // and anonymous logon leaves Credentials null.
      client = new FtpConnectionProfile { Host = "127.0.0.1", LogonType = LogonType.Annonymous }.CreateClient();

      Assert.True(client.Anonymous);
      Assert.Null(client.Credentials);
      Assert.Equal(FtpTransferMode.Passive, client.TransferMode);
      Assert.Equal(FtpConnectionProfile.DefaultTimeout, client.Timeout);
    }

    #endregion
  }
}
