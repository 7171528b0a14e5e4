/*
 * Runs copy profiles end to end between temporary local folders. xUnit creates a new instance for
 * each test, so each test gets its own folder with src, src/sub and dst, which Dispose removes.
 * Endpoint definitions are loaded from endpointdefinitions.xml next to the tests before any
 * "localDir" or "zip" configuration is created. Run wraps a ProfileRunner with a NullLog and
 * returns its result. The tests check the profile's Status and the files written.
 */
using System;
using System.IO;
using Cyotek.CopyTools;
using Cyotek.CopyTools.LogProviders;
using Ionic.Zip;
using Xunit;

namespace CopyTools.Tests
{
  public class LocalEndPointTests : IDisposable
  {
    #region Fields

    private readonly string _folder;

    #endregion

    #region Constructors

    public LocalEndPointTests()
    {
      _folder = Path.Combine(Path.GetTempPath(), "ct-local-" + Guid.NewGuid().ToString("N"));
      Directory.CreateDirectory(Path.Combine(_folder, "src", "sub"));
      Directory.CreateDirectory(Path.Combine(_folder, "dst"));
      // Loads the endpoint definitions so that CreateConfiguration can resolve "localDir" and
      // "zip".
      EndPointManager.All.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "endpointdefinitions.xml"));
    }

    #endregion

    #region Methods

    public void Dispose()
    {
      Directory.Delete(_folder, true);
    }

    [Fact]
    public void LocalJob_CopiesFoldersThenMirrorDeletesObsoleteFiles()
    {
      Profile profile;
      ProfileRunResult result;

      File.WriteAllText(Path.Combine(_folder, "src", "a.txt"), "alpha");
      File.WriteAllText(Path.Combine(_folder, "src", "sub", "b.txt"), "beta");
      File.WriteAllText(Path.Combine(_folder, "dst", "old.txt"), "obsolete");
      profile = new Profile
      {
        Name = "Local",
        CopyMode = CopyMode.Copy,
        IncludeSubFolders = true,
        Source = this.CreateLocalEndPoint("src"),
        Destination = this.CreateLocalEndPoint("dst")
      };

      // Copy mode copies a.txt and sub/b.txt, giving FilesCopied 2, and leaves dst/old.txt in
      // place.
      result = Run(profile);

      Assert.Equal(ProfileStatus.Completed, profile.Status);
      Assert.Equal(2, result.FilesCopied);
      Assert.Equal("beta", File.ReadAllText(Path.Combine(_folder, "dst", "sub", "b.txt")));
      Assert.True(File.Exists(Path.Combine(_folder, "dst", "old.txt")));

      profile.CopyMode = CopyMode.Mirror;
      // In Mirror mode both files are already up to date, so nothing is copied; old.txt has no
      // source, so it is deleted, giving FilesDeleted 1.
      result = Run(profile);

      Assert.Equal(ProfileStatus.Completed, profile.Status);
      Assert.Equal(0, result.FilesCopied);
      Assert.Equal(1, result.FilesDeleted);
      Assert.False(File.Exists(Path.Combine(_folder, "dst", "old.txt")));
    }

    [Fact]
    public void ZipJob_WritesArchiveOfSourceFolder()
    {
      Profile profile;
      EndPointConfiguration zip;
      string fileName;

      File.WriteAllText(Path.Combine(_folder, "src", "a.txt"), "alpha");
      File.WriteAllText(Path.Combine(_folder, "src", "sub", "b.txt"), "beta");
      fileName = Path.Combine(_folder, "dst", "backup.zip");
      zip = EndPointManager.All.CreateConfiguration("zip");
      zip.Locations.Add(fileName);
      profile = new Profile { Name = "Zip", CopyMode = CopyMode.Copy, IncludeSubFolders = true, Source = this.CreateLocalEndPoint("src"), Destination = zip };

      Run(profile);

      Assert.Equal(ProfileStatus.Completed, profile.Status);

      using (ZipFile archive = ZipFile.Read(fileName))
      using (MemoryStream stream = new MemoryStream())
      {
        // Entries are named by their path relative to the source folder, using forward slashes.
        archive["sub/b.txt"].Extract(stream);

        Assert.Equal("beta", System.Text.Encoding.UTF8.GetString(stream.ToArray()));
        Assert.NotNull(archive["a.txt"]);
      }
    }

    private static ProfileRunResult Run(Profile profile)
    {
      // The runner is disposed as soon as Run has returned its result.
      using (ProfileRunner runner = new ProfileRunner { Profile = profile, Logger = new NullLog() })
      {
        return runner.Run();
      }
    }

    private EndPointConfiguration CreateLocalEndPoint(string name)
    {
      EndPointConfiguration configuration;

      configuration = EndPointManager.All.CreateConfiguration("localDir");
      configuration.Locations.Add(Path.Combine(_folder, name));

      return configuration;
    }

    #endregion
  }
}
