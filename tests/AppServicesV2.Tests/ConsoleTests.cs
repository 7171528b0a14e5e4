/*
 * Checks that a ConsoleApplicationContext creates its application, passes it to Main and returns
 * Main's result from Run. The argument list /nologo is expected to give Unattended mode, and the 3
 * returned by Main comes back as the exit code.
 */
using System.Collections.Generic;
using Cyotek.ApplicationServices;
using Xunit;

namespace AppServicesV2.Tests
{
  public class TestConsoleApplication : ConsoleApplication
  {
    public TestConsoleApplication(StartupMode startupMode, TypeInjector container)
      : base(startupMode, container)
    {
    }
  }

  public class TestConsoleContext : ConsoleApplicationContext<TestConsoleApplication>
  {
    public TestConsoleContext(IEnumerable<string> args)
      : base(args)
    {
    }

    public StartupMode SeenMode { get; private set; }

    protected override int Main(TestConsoleApplication application)
    {
      this.SeenMode = application.StartupMode;

      return 3;
    }
  }

  public class ConsoleTests
  {
    [Fact]
    public void RunReturnsTheExitCodeOfMain()
    {
      TestConsoleContext context;

      context = new TestConsoleContext(new[] { "/nologo" });

      Assert.Equal(3, context.Run());
      Assert.Equal(StartupMode.Unattended, context.SeenMode);
    }
  }
}
