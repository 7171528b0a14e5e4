using System;
using System.Reflection;

namespace Cyotek.CLI
{
  /// <summary>
  /// The synchronous half of the runner: <see cref="Run"/> drives the whole program, and
  /// subclasses put their work either in <see cref="Main"/> or in MainAsync.
  /// </summary>
  public abstract partial class ConsoleRunner
  {
    #region Properties

    /// <summary>
    /// The file name of the assembly that holds the running runner.
    /// </summary>
    protected string AssemblyFileName => this.GetType().Assembly.Location;

    #endregion

    #region Methods

    public ActionResultInfo PerformAction(Func<ActionResultInfo> action, string value, ConsoleColor color)
    {
      ActionResultInfo result;

      this.BeginAction(value, color);

      result = action();

      this.EndAction(result);

      return result;
    }

    /// <summary>
    /// Runs the program and returns its exit code. An exception that escapes is written out and,
    /// unless turned off, reported online; the exit code is then -1.
    /// </summary>
    public int Run()
    {
      Assembly assembly;

      assembly = Assembly.GetEntryAssembly() ?? this.GetType().Assembly;

      this.Started = DateTime.UtcNow;
      this.ExecutablePath = assembly.Location;
      this.StartupPath = System.IO.Path.GetDirectoryName(this.ExecutablePath);

      try
      {
        this.ExitCode = this.RunMainAsync().GetAwaiter().GetResult();
      }
      catch (Exception ex) when (!this.DisableExceptionHandlers)
      {
        this.WriteError(ex, true);
        this.ReportException(ex);
        this.ExitCode = -1;
      }

      this.Finished = DateTime.UtcNow;

      this.ShowStatistics();
      this.Pause();
      this.OnExit();

      return this.ExitCode;
    }

    /// <summary>
    /// Work of runners that don't override MainAsync; the default does nothing and succeeds.
    /// </summary>
    protected virtual int Main() => 0;

    #endregion
  }
}
