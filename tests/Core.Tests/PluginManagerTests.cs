/*
 * Checks plug-in discovery for ITestPlugin. Loading this test assembly directly must register
 * TestPlugin. Folder discovery probes a temp folder that holds a copy of the assembly as
 * Plugin.dll. The constructor creates the folder for each test and Dispose removes it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Cyotek;
using Xunit;

namespace Core.Tests
{
  public interface ITestPlugin
  {
  }

  public class TestPlugin : ITestPlugin
  {
  }

  public sealed class PluginManagerTests : IDisposable
  {
    private readonly string _folder;

    public PluginManagerTests()
    {
      _folder = Path.Combine(Path.GetTempPath(), "core-tests-" + Guid.NewGuid().ToString("N"));
      Directory.CreateDirectory(_folder);
      // The copy gives the folder probe one assembly file to find, and that file contains
      // TestPlugin.
      File.Copy(typeof(TestPlugin).Assembly.Location, Path.Combine(_folder, "Plugin.dll"));
    }

    public void Dispose()
    {
      try
      {
        Directory.Delete(_folder, true);
      }
      catch (IOException)
      {
        // the probed assembly may still be open
      }
    }

    [Fact]
    public void LoadAssembly_FindsThePluginTypes()
    {
      PluginManager<ITestPlugin> plugins = new PluginManager<ITestPlugin>(PluginDiscoveryMode.Path);

      plugins.LoadAssembly(typeof(TestPlugin).Assembly);

      Assert.True(plugins.ContainsKey(typeof(TestPlugin)));
      // The count of 1 depends on TestPlugin being the only type in this assembly that implements
      // ITestPlugin.
      Assert.Equal(1, plugins.Count);
    }

    [Theory]
    [InlineData(PluginDiscoveryMode.Path, 1)]
    [InlineData(PluginDiscoveryMode.Path | PluginDiscoveryMode.Manifest, 1)]
    [InlineData(PluginDiscoveryMode.ManualOnly, 0)]
    public void LoadAssemblies_FolderModesProbeTheFolder(PluginDiscoveryMode mode, int expected)
    {
      List<Assembly> loaded = new List<Assembly>();

      // Path, with or without Manifest, loads the single copied assembly, while ManualOnly loads
      // none. The loaded list collects the assemblies passed to the callback.
      PluginManager.LoadAssemblies(_folder, mode, loaded.Add, null);

      Assert.Equal(expected, loaded.Count);
    }
  }
}
