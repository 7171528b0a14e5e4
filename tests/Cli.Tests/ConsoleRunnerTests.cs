/*
 * Runs ConsoleRunner subclasses with console output captured, and checks the exit code and printed
 * text for an async runner, a runner with typed options, the built-in switches and an exception
 * thrown from Main. AsyncRunner overrides MainAsync, and SyncRunner overrides Main and reads its
 * arguments through CountOptions. Each runner is constructed with its argument strings and then
 * passed to Run, which returns the exit code and the captured output.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Cyotek;
using Cyotek.CLI;
using Xunit;

namespace Cli.Tests
{
  public class ConsoleRunnerTests
  {
    #region Methods

    [Fact]
    public void AsyncRunnerRunsMainAsyncWithItsArguments()
    {
      string output;

      // "site.txt" matches no option, so it becomes CommandLine.Files[0], and MainAsync's return
      // value of 3 is the exit code.
      Assert.Equal(3, Run(new AsyncRunner("/nologo", "site.txt"), out output));
      Assert.Contains("async site.txt", output);
    }

    [Fact]
    public void SyncRunnerRunsMainWithParsedOptions()
    {
      string output;

      // "--count=4" binds to CountOptions.Count, and Main returns that count, so the exit code is
      // 4.
      Assert.Equal(4, Run(new SyncRunner("/nologo", "--count=4"), out output));
      Assert.Contains("count 4", output);
    }

    [Theory]
    [InlineData("/?", 1, "Usage:")]
    [InlineData("-help", 1, "/nocrashreport")]
    [InlineData("/version", 0, ".")]
    [InlineData("/count:abc", 1, "Invalid value 'abc' for argument 'count'")]
    [InlineData("/list-arguments", 2, "list-arguments")]
    public void SwitchesGiveExitCodeAndOutput(string argument, int exitCode, string expected)
    {
      string output;

      // Worked case: "/count:abc" cannot be parsed as an int, so the runner returns 1 and prints
      // the invalid-value message.
      Assert.Equal(exitCode, Run(new SyncRunner("/nologo", argument), out output));
      Assert.Contains(expected, output);
    }

    [Fact]
    public void ExceptionInMainIsWrittenAndGivesFailure()
    {
      string output;

      // "-c" is the short name of count; -1 makes Main throw, so the runner returns -1 and writes
      // the exception message.
      Assert.Equal(-1, Run(new SyncRunner("/nologo", "/nocrashreport", "-c=-1"), out output));
      Assert.Contains("negative count", output);
    }

    private static int Run(ConsoleRunner runner, out string output)
    {
      TextWriter original;
      StringWriter writer;
      int result;

      original = Console.Out;
      writer = new StringWriter();
      // Replaces the process-wide Console.Out, so whatever the runner writes ends up in the
      // StringWriter.
      Console.SetOut(writer);

      try
      {
        result = runner.Run();
      }
      finally
      {
        // Restored in finally, so a throwing Run does not leave later tests writing into this
        // writer.
        Console.SetOut(original);
      }

      output = writer.ToString();

      return result;
    }

    #endregion

    #region Nested Types

    public sealed class CountOptions : ConsoleCommandLineOptions
    {
      public CountOptions(CommandLineTokenizer tokenizer)
        : base(tokenizer)
      {
      }

      [CommandLineArgument(Name = "count", ShortName = "c")]
      public int Count { get; set; }
    }

    private sealed class AsyncRunner : ConsoleRunner
    {
      public AsyncRunner(params string[] args)
        : base(args)
      {
      }

      protected override async Task<int> MainAsync()
      {
        await Task.Yield();

        this.WriteLine("async " + this.CommandLine.Files[0]);

        return 3;
      }
    }

    private sealed class SyncRunner : ConsoleRunner<CountOptions>
    {
      public SyncRunner(params string[] args)
        : base(args)
      {
      }

      protected override int Main()
      {
        if (this.Options.Count < 0)
        {
          throw new InvalidOperationException("negative count");
        }

        this.WriteLine("count " + this.Options.Count);

        return this.Options.Count;
      }
    }

    #endregion
  }
}
