using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using Cyotek.IO;

namespace Cyotek.Windows.Forms
{
  public static class ProcessHelpers
  {
    #region Static Methods

    public static Process CreateProcess(DocumentShellMode shellMode, string customCommandLine, string documentFileName)
    {
      string fileName;
      string arguments;

      if (string.IsNullOrEmpty(documentFileName))
      {
        throw new ArgumentNullException(nameof(documentFileName));
      }

      // A custom mode with no command line falls back to opening the document with its shell
      // association.
      if (string.IsNullOrEmpty(customCommandLine) && shellMode == DocumentShellMode.Custom)
      {
        shellMode = DocumentShellMode.RegisteredApplication;
      }

      switch (shellMode)
      {
        case DocumentShellMode.RegisteredApplication:
          fileName = documentFileName;
          arguments = null;
          break;

        case DocumentShellMode.Custom:
          // Quoted segments are kept whole, so a program path containing spaces stays one part.
          // Each "{0}" in any part becomes the document name, e.g. editor.exe "{0}" with a.txt
          // gives file editor.exe and arguments "a.txt".
          string[] parts = customCommandLine.QuotedSplit(' ');

          for (int i = 0; i < parts.Length; i++)
          {
            parts[i] = parts[i].ReplaceEx("{0}", documentFileName);
          }

          fileName = parts[0];
          // With a single part this joins zero elements and yields an empty string, which is not
          // assigned below.
          arguments = string.Join(" ", parts, 1, parts.Length - 1);
          break;

        default:
          throw new ArgumentOutOfRangeException(nameof(shellMode), shellMode, $"Unknown shell mode '{shellMode}'");
      }

      Process process = new Process();
      process.StartInfo.FileName = fileName;
      if (!string.IsNullOrEmpty(arguments))
      {
        process.StartInfo.Arguments = arguments;
      }

      return process;
    }

    public static bool IsClosed(this Process process)
    {
      // Refresh discards cached state so HasExited reflects the current process.
      process.Refresh();

      try
      {
        return process.HasExited;
      }
      catch (InvalidOperationException)
      {
        // Both exceptions are treated as closed because the process can no longer be queried, for
        // example when it was never started or its handle is unavailable.
        return true;
      }
      catch (Win32Exception)
      {
        return true;
      }
    }

    public static bool OpenUrl(string url)
    {
      bool result;

      // Only web links are launched so that arbitrary local programs or file paths cannot be
      // started through this method.
      if (url.StartsWith("http://", StringComparison.InvariantCultureIgnoreCase) ||
          url.StartsWith("https://", StringComparison.InvariantCultureIgnoreCase) ||
          url.StartsWith("www.", StringComparison.InvariantCultureIgnoreCase))
      {
        result = ProcessHelpers.StartProcess(url);
      }
      else
      {
        MessageWindow.Show($"The URL {url} is not a valid hyperlink.",
                                   MessageBoxIcon.Exclamation);
        result = false;
      }

      return result;
    }

    public static void OpenUrl(Uri uri)
    {
      if (uri.Scheme.Equals(Uri.UriSchemeHttp, StringComparison.InvariantCultureIgnoreCase) || uri.Scheme.Equals(Uri.UriSchemeHttps, StringComparison.InvariantCultureIgnoreCase))
      {
        ProcessHelpers.StartProcess(uri.AbsoluteUri);
      }
      else
      {
        MessageWindow.Show($"The URL {uri} is not valid.", MessageBoxIcon.Exclamation);
      }
    }

    public static void OpenWebPage(string pageUrl)
    {
      OpenWebPage(pageUrl, string.Empty, string.Empty);
    }

    public static void OpenWebPage(string uri, string productCode, string productVersion)
    {
      if (string.IsNullOrEmpty(productCode))
      {
        productCode = AssemblyHelpers.GetProductCode();
      }

      if (string.IsNullOrEmpty(productVersion))
      {
        Version version = AssemblyHelpers.GetProductVersion();

        productVersion = version is null ? null : version.ToString();
      }

      // The uri is a format string; {0} receives the product code and {1} the version, e.g.
      // "x?p={0}&v={1}" with "ab" and 1.2 gives "x?p=ab&v=1.2".
      ProcessHelpers.OpenUrl(string.Format(uri, productCode, productVersion));
    }

    public static void ParseCommandLine(string command, out string processName, out string arguments)
    {
      processName = command;
      arguments = null;

      if (!string.IsNullOrEmpty(command))
      {
        string[] parts = command.QuotedSplit(' ');

        // A command with no separable arguments is returned whole as the process name with null
        // arguments.
        if (parts.Length > 1)
        {
          processName = parts[0];
          arguments = string.Join(" ", parts, 1, parts.Length - 1);
        }
      }
    }

    /// <summary>
    /// Starts the process.
    /// </summary>
    /// <param name="processName">Name of the process.</param>
    /// <returns><c>true</c> if success; otherwise <c>false</c>.</returns>
    /// <remarks>Note the arguments are passed as a single string, so take care with escaping embedded double quotes as required.</remarks>
    public static bool StartProcess(string processName)
    {
      string arguments;

      // Wrapping an unquoted name that contains spaces keeps ParseCommandLine from splitting it
      // into a program and arguments.
      if (processName.Contains(' '))
      {
        switch (processName[0])
        {
          case '"':
            // process is already quoted as a single parameter
            break;

          default:
            // process needs to be quoted a single parameter
            processName = "\"" + processName + "\"";
            break;
        }
      }

      ProcessHelpers.ParseCommandLine(processName, out processName, out arguments);

      return ProcessHelpers.StartProcess(processName, arguments);
    }

    /// <summary>
    /// Starts the process.
    /// </summary>
    /// <param name="processName">Name of the process.</param>
    /// <param name="arguments">Arguments.</param>
    /// <returns>
    ///   <c>true</c> if success; otherwise <c>false</c>.
    /// </returns>
    /// <remarks>Note the arguments are passed as a single string, so take care with escaping embedded double quotes as required.</remarks>
    public static bool StartProcess(string processName, string arguments)
    {
      return StartProcess(processName, arguments, false);
    }

    /// <summary>
    /// Starts the process.
    /// </summary>
    /// <param name="processName">Name of the process.</param>
    /// <param name="arguments">Arguments.</param>
    /// <param name="waitForExit">if set to <c>true</c> the calling thread will block until the new process has finished</param>
    /// <returns>
    ///   <c>true</c> if success; otherwise <c>false</c>.
    /// </returns>
    /// <remarks>
    /// The successful return value only refers to the creating of the request to create the process. It does not indicate that the requested could succeed.
    /// </remarks>
    public static bool StartProcess(string processName, string arguments, bool waitForExit)
    {
      bool result;

      try
      {
        System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo();
        Process process;

        startInfo.FileName = processName;
        startInfo.Arguments = arguments;

        process = new Process();
        process.StartInfo = startInfo;
        // Start can throw for a missing file or unknown association; every exception is reported
        // to the user and turned into false.
        process.Start();

        if (waitForExit)
        {
          process.WaitForExit();
        }

        result = true;
      }
      catch (Exception ex)
      {
        result = false;
        MessageBox.Show($"{processName} generated an error: {ex.GetBaseException().Message}", @"Unable to start process", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
      }

      return result;
    }

    #endregion Static Methods
  }
}
