/*
 * Base type for running a profile's program, with a shared default implementation.
 */
namespace Cyotek.CopyTools
{
  public abstract class ExecuteProgramService
  {
    #region Constants

    public static readonly ExecuteProgramService Default = new DefaultExecuteProgramService();

    #endregion

    #region Methods

    public abstract void RunProgram(Profile profile, ProgramInfo program, ILog logger);

    #endregion
  }
}
