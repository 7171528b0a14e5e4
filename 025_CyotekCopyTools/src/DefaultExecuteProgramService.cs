/*
 * Launches the program described by a ProgramInfo, splitting arguments off the command text when
 * it contains a space and choosing window and output settings from its flags. When output logging
 * is on, each line the process writes to standard output goes to the logger as an info entry and
 * the call blocks until exit. After any wait, a non-zero exit code raises an IOException.
 */
using System.Diagnostics;
using System.IO;

namespace Cyotek.CopyTools
{
  /// <summary>
  /// Class DefaultExecuteProgramService. This class cannot be inherited.
  /// </summary>
  public sealed class DefaultExecuteProgramService : ExecuteProgramService
  {
    #region Methods

    /// <summary>
    /// Executes the specified program.
    /// </summary>
    /// <param name="profile">The profile.</param>
    /// <param name="program">The program.</param>
    /// <param name="logger">The logger.</param>
    public override void RunProgram(Profile profile, ProgramInfo program, ILog logger)
    {
      string path;
      string arguments;

      // Any space sends the text through SplitCommand, even a path with spaces and no arguments.
      if (program.Program.Contains(' '))
      {
        ProgramInfo.SplitCommand(program.Program, out path, out arguments);
      }
      else
      {
        path = program.Program;
        arguments = string.Empty;
      }

      ProcessStartInfo si;

      si = new ProcessStartInfo
           {
             FileName = path,
             Arguments = arguments
           };

      if (path.ContainsAny(Cyotek.IO.Path.DirectorySeparators))
      {
        // Quotes are trimmed first so GetDirectoryName sees a bare path; for example
        // "\"C:\\Tools\\x.exe\"" yields C:\\Tools.
        si.WorkingDirectory = Path.GetDirectoryName(path.TrimStartChar('"').TrimEndChar('"'));
      }

      if (program.LogOutput)
      {
        // Redirecting standard output requires shell execution to be off.
        si.UseShellExecute = false;
        si.RedirectStandardOutput = true;

        if (program.Hidden)
        {
          si.CreateNoWindow = true;
        }
      }
      else if (program.Hidden)
      {
        si.WindowStyle = ProcessWindowStyle.Hidden;
      }

      Process process;

      process = new Process
                {
                  StartInfo = si
                };

      if (program.LogOutput)
      {
        process.OutputDataReceived += (e, args) => logger.WriteLine(LogType.Info, args.Data);
      }

      process.Start();

      if (program.LogOutput)
      {
        // Asynchronous reading can only start after Start, and it feeds the OutputDataReceived
        // handler above.
        process.BeginOutputReadLine();
      }

      if (program.Wait || program.LogOutput)
      {
        process.WaitForExit();
      }

      // ExitCode is read only when the process was waited for; zero counts as success.
      if ((program.Wait || program.LogOutput) && process.ExitCode != 0)
      {
        throw new IOException(string.Format(PackageResources.ExecuteProgramServiceExecutionFailed, process.ExitCode));
      }
    }

    #endregion Methods
  }
}
