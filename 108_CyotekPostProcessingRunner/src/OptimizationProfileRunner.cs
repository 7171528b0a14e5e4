/*
 * Runs an external tool on one file and captures its standard output. Both profile overloads
 * forward to the four-argument overload, which fills file tokens and environment variables into
 * the arguments before it starts the hidden process.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace Cyotek.PostProcessingRunner
{
  public static class OptimizationProfileRunner
  {
    #region Methods

    public static RunResult Run(OptimizationProfile profile, string fileName)
    {
      return Run(profile.Tool, profile.Arguments, fileName, profile.WorkingDirectory);
    }

    public static RunResult Run(OptimizationProfile profile, string tool, string fileName)
    {
      // A null or empty tool falls back to the profile's own tool.
      return Run(string.IsNullOrEmpty(tool) ? profile.Tool : tool, profile.Arguments, fileName, profile.WorkingDirectory);
    }

    public static RunResult Run(string tool, string arguments, string fileName, string workingDirectory)
    {
      // Relative names resolve against the current directory, while Path.Combine keeps a rooted
      // fileName unchanged.
      fileName = Path.Combine(System.Environment.CurrentDirectory, fileName);

      if (string.IsNullOrEmpty(workingDirectory))
      {
        // With no working directory given, the tool runs in the folder that holds the file.
        workingDirectory = Path.GetDirectoryName(fileName);
      }

      Dictionary<string, string> tokens;

      tokens = new Dictionary<string, string>();

      TokenHelpers.AddFileFields(tokens, fileName, "File");

      arguments = StringExtensions.MailMerge(arguments, tokens, "$(", ")");
      arguments = System.Environment.ExpandEnvironmentVariables(arguments);

      Process process;
      string output;

      process = new Process
      {
        StartInfo =
          {
            WindowStyle = ProcessWindowStyle.Hidden,
            WorkingDirectory = workingDirectory,
            UseShellExecute = false,
            FileName = tool,
            Arguments = arguments,
            RedirectStandardOutput = true,
          }
      };

      process.Start();
      // Reading all output before waiting keeps a full output pipe from stalling the tool.
      output = process.StandardOutput.ReadToEnd();
      process.WaitForExit(30000);

      return new RunResult(process.ExitCode, output);
    }
    #endregion
  }
}
