/*
 * Checks that PackageLoader.RegisterComponents finds the command, document, window, file type and
 * extension types of the given assembly, and adds each one to the matching registry of the
 * application configuration. TestCommand, TestWindow and TestExtension are minimal types for the
 * loader to find; TestWindow creates no host.
 */
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Commands;
using Cyotek.ApplicationServices.Windows.Forms;
using Xunit;

namespace AppServicesV2.Tests
{
  public class TestCommand : Command
  {
    public TestCommand(IApplication application)
      : base(application, "testCommand")
    {
    }
  }

  [WindowType("0f3a9c52-7d41-4b8e-a6d2-5e1c8b7f9a30")]
  public class TestWindow : Window
  {
    public TestWindow(IApplication application)
      : base(application)
    {
    }

    protected override IWindowHost CreateHost() => null;
  }

  public class TestExtension : Extension
  {
    public TestExtension(IApplication application)
      : base(application)
    {
    }
  }

  public class PackageLoaderTests
  {
    [Fact]
    public void RegistersTheComponentsOfAnAssembly()
    {
      ApplicationCacheMode mode;

      mode = ApplicationCache.Mode;
      // ApplicationCache.Mode is static, so its old value is saved here and put back in finally
      // for the other tests.
      ApplicationCache.Mode = ApplicationCacheMode.Disabled;

      try
      {
        using (TestApplication application = new TestApplication(StartupMode.Unattended, new TypeInjector()))
        using (PackageLoader loader = new PackageLoader(application, new[] { typeof(TestCommand).Assembly }, typeof(TestCommand).Assembly))
        {
          IApplicationConfiguration configuration;

          loader.RegisterComponents();
          configuration = application.Configuration;

          Assert.True(configuration.CommandRegistry.Contains(typeof(TestCommand)));
          Assert.True(configuration.DocumentRegistry.Contains(typeof(TextDocument)));
          Assert.True(configuration.WindowRegistry.Contains(typeof(TestWindow)));
          Assert.True(configuration.FileTypeRegistry.Contains(typeof(TextFileType)));
          Assert.IsType<TestExtension>(configuration.ExtensionRegistry.GetExtension<TestExtension>());
          // the loader's own assembly is always scanned: the framework's start page document
          Assert.True(configuration.DocumentRegistry.Contains(typeof(StartPageDocument)));
          // BooleanSettingsCommand must stay unregistered even though the framework's own assembly
          // is scanned.
          Assert.False(configuration.CommandRegistry.Contains(typeof(BooleanSettingsCommand)));
        }
      }
      finally
      {
        ApplicationCache.Mode = mode;
      }
    }
  }
}
