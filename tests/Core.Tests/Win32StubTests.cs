/*
 * Exercises library calls that depend on Windows: the executable and startup paths, a recursive
 * directory listing, the plug-in enabled state kept in an INI file, and file copy with progress,
 * cancel and move. Each test gets its own temp folder, created in the constructor and removed in
 * Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Cyotek;
using Cyotek.IO;
using Xunit;
using CyotekFile = Cyotek.IO.File;

namespace Core.Tests
{
  // The Windows calls of 035 reach the native stand-in in stubs/win32 through Cyotek.dll.config.
  public sealed class Win32StubTests : IDisposable
  {
    private readonly string _folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "win32-tests-" + Guid.NewGuid().ToString("N"));

    public Win32StubTests()
    {
      System.IO.Directory.CreateDirectory(_folder);
    }

    public void Dispose()
    {
      System.IO.Directory.Delete(_folder, true);
    }

    [Fact]
    public void ApplicationEnvironment_ExecutablePathIsTheRunningProgram()
    {
      // The expected path is the first command-line argument made absolute, and StartupPath must
      // be its folder.
      string expected = System.IO.Path.GetFullPath(Environment.GetCommandLineArgs()[0]);

      Assert.Equal(expected, ApplicationEnvironment.ExecutablePath);
      Assert.Equal(System.IO.Path.GetDirectoryName(expected), ApplicationEnvironment.StartupPath);
    }

    [Fact]
    public void DirectoryLister_ListsMatchingFilesOfSubFolders()
    {
      System.IO.Directory.CreateDirectory(System.IO.Path.Combine(_folder, "sub"));
      System.IO.File.WriteAllText(System.IO.Path.Combine(_folder, "a.txt"), "a");
      System.IO.File.WriteAllText(System.IO.Path.Combine(_folder, "b.log"), "b");
      System.IO.File.WriteAllText(System.IO.Path.Combine(_folder, "sub", "c.TXT"), "ccc");

      // With SubFolders | Files and "*.txt", c.TXT in the sub folder matches despite its case,
      // while b.log is left out. Names come back without their folder and are sorted, because the
      // listing order is not fixed.
      DirectoryLister lister = new DirectoryLister { Path = _folder, Pattern = "*.txt", Options = DirectoryListerOptions.SubFolders | DirectoryListerOptions.Files };
      List<FileData> found = lister.Find().OrderBy(f => f.Name).ToList();

      Assert.Equal(new[] { "a.txt", "c.TXT" }, found.Select(f => f.Name));
      // After sorting, found[1] is c.TXT, whose content "ccc" is 3 bytes.
      Assert.Equal(3, found[1].Size);
    }

    [Fact]
    public void PluginDiscoverer_KeepsTheEnabledStateInItsIniFile()
    {
      // A unique group name gives a plug-in folder under the base directory, where the discoverer
      // looks for it. The finally block deletes that folder.
      string group = "win32-plugins-" + Guid.NewGuid().ToString("N");
      string folder = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, group);
      PluginDiscoverer discoverer;

      try
      {
        System.IO.Directory.CreateDirectory(System.IO.Path.Combine(folder, "one"));
        // the manifest file name is a hidden string, which reads as its key
        System.IO.File.WriteAllText(System.IO.Path.Combine(folder, "one", "17047"), "{\"Id\": \"one\", \"file\": \"one.dll\"}");

        // The user settings folder is created first because the discoverer writes its settings
        // file there.
        System.IO.Directory.CreateDirectory(ApplicationEnvironment.UserSettingsFolder);
        discoverer = new PluginDiscoverer(group);
        // Index 0 is the single plug-in "one". Disabling it must write a "one=" line under the
        // group's section, and a fresh discoverer must read it back as disabled.
        discoverer.SetEnabled(0, false);

        // the settings file name and the values are hidden strings too
        Assert.Contains("[" + group + "]\none=16918\n", System.IO.File.ReadAllText(System.IO.Path.Combine(ApplicationEnvironment.UserSettingsFolder, "17108")));
        Assert.False(new PluginDiscoverer(group).GetEnabled(0));
      }
      finally
      {
        System.IO.Directory.Delete(folder, true);
      }
    }

    [Fact]
    public void Copy_ReportsProgressAndCancelRemovesTheCopy()
    {
      string source = System.IO.Path.Combine(_folder, "source.bin");
      string copy = System.IO.Path.Combine(_folder, "copy.bin");
      string moved = System.IO.Path.Combine(_folder, "moved.bin");
      List<long> progress = new List<long>();

      // The source is 200000 zero bytes. The callback records the bytes done on each call, and the
      // last value must equal the whole length.
      System.IO.File.WriteAllBytes(source, new byte[200000]);

      CyotekFile.Copy(source, copy, (s, d, state, total, done) =>
      {
        progress.Add(done);
        return CopyFileCallbackAction.Continue;
      });

      Assert.Equal(200000, new FileInfo(copy).Length);
      Assert.Equal(200000, progress.Last());

      // Returning Cancel from the callback must make Copy throw, of any exception type, and no
      // partial target may be left behind.
      Assert.ThrowsAny<Exception>(() => CyotekFile.Copy(source, System.IO.Path.Combine(_folder, "cancelled.bin"), (s, d, state, total, done) => CopyFileCallbackAction.Cancel));
      Assert.False(System.IO.File.Exists(System.IO.Path.Combine(_folder, "cancelled.bin")));

      // The finished copy is moved: the old path must be gone and the new one present.
      CyotekFile.Move(copy, moved);
      Assert.False(System.IO.File.Exists(copy));
      Assert.True(System.IO.File.Exists(moved));
    }
  }
}
