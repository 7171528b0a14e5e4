/*
 * Immutable pair of a finished process's exit code and the standard output it printed, as returned
 * by the profile runner.
 */
namespace Cyotek.PostProcessingRunner
{
  public class RunResult
  {
    #region Fields

    private readonly int _exitCode;

    private readonly string _output;

    #endregion

    #region Constructors

    public RunResult(int exitCode, string output)
    {
      _exitCode = exitCode;
      _output = output;
    }

    #endregion

    #region Properties

    public int ExitCode => _exitCode;

    public string Output => _output;

    #endregion
  }
}
