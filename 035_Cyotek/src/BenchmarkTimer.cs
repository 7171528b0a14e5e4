/*
 * Times a block of work meant to sit in a using statement. Construction writes a START trace line,
 * indents later trace output and starts the stopwatch; Dispose stops it, restores the indent and
 * writes END and the elapsed time.
 */
using System;
using System.Diagnostics;

namespace Cyotek
{
  /// <summary>
  /// Trivial class demonstrating basic benchmarking support
  /// </summary>
  public sealed class BenchmarkTimer : IDisposable
  {
    #region  Fields

    private readonly Stopwatch _stopWatch;

    private readonly string _operation;

    #endregion

    #region  Constructors

    public BenchmarkTimer(string operation)
    {
      Trace.WriteLine(string.Format("START: {0}", operation));
      Trace.IndentLevel++;
      _stopWatch = Stopwatch.StartNew();
      _operation = operation;
    }

    #endregion

    #region  Properties

    public TimeSpan Elapsed
    {
      get { return _stopWatch.Elapsed; }
    }

    #endregion

    #region  Methods

    /// <summary>
    /// Stops the timer and outputs the results to trace.
    /// </summary>
    public void Dispose()
    {
      _stopWatch.Stop();

      // Undoes the constructor's indent so output after this timer returns to the caller's level.
      Trace.IndentLevel--;
      Trace.WriteLine(string.Format("END: {0}", _operation));
      Trace.WriteLine(string.Format("ELAPSED: {0}", _stopWatch.Elapsed));
    }

    #endregion
  }
}
