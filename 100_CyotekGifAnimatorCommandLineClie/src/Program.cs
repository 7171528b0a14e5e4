/*
 * Parses the console arguments and runs a command line processor that exports animations and
 * frames, reporting its progress to the console. The overridden Main creates the processor and
 * subscribes to its events. It then loads the arguments and either prints the parameter errors or
 * runs the processing. Export events print progress and cancel a write when the target file exists
 * and the user declines the overwrite prompt. The processor sits in a static field so the
 * handlers, the overwrite check and the error dump can all reach it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Cyotek.ApplicationServices;
using Cyotek.GifAnimator.ApplicationServices;
using Cyotek.GifAnimator.Resources;

namespace Cyotek.GifAnimator.CommandLineClient
{
  internal class CommandLineApplication : ConsoleApplicationContext<AnimatorConsoleApplication>
  {
    #region Static Fields

    /// <summary>
    /// Assigned at the start of the overridden Main, so CanOverwrite and DumpParameterErrors only
    /// work after that point.
    /// </summary>
    private static CommandLineProcessor _processor;

    #endregion

    #region Constructors

    public CommandLineApplication(IEnumerable<string> commandLine)
        : base(commandLine)
    {
      this.AddAssemblyPath(@"Resources");
    }

    #endregion

    #region Private Static Methods

    private static int Main(string[] args)
    {
      CommandLineApplication program;

      program = new CommandLineApplication(args);
      return program.Run();
    }

    #endregion

    #region Protected Overridden Methods

    /// <summary>
    /// Gets the (embedded) resource name containing the help for this application.
    /// </summary>
    /// <returns>The resource name containing embedded help text for the application</returns>
    protected override string GetHelpResourceName()
    {
      return UnmanagedResources.ResourceMarker + UnmanagedResources.ApplicationHelp;
    }

    protected override int Main(AnimatorConsoleApplication application)
    {
      _processor = new CommandLineProcessor();

      #region Hook up events

      // The handlers are attached before LoadArguments and Process, so status messages and export
      // prompts raised during those calls reach the console.
      _processor.StatusUpdated += this.Processor_StatusUpdated;
      _processor.ExportedAnimation += this.Processor_ExportedAnimation;
      _processor.ExportedFrame += this.Processor_ExportedFrame;
      _processor.ExportingAnimation += this.Processor_ExportingAnimation;
      _processor.ExportingFrame += this.Processor_ExportingFrame;

      #endregion

      _processor.LoadArguments(this.CommandLine);

      // If any argument error exists, processing is skipped and only the errors are printed.
      if (_processor.ParameterErrors.Count > 0)
      {
        this.DumpParameterErrors();
      }
      else
      {
        Cyotek.ApplicationEnvironment.InstallNativeSearchDirectory();

        _processor.Process();

        // The errors are printed again after processing, so any entries present at that point are
        // shown; an empty list writes nothing.
        this.DumpParameterErrors();
      }

      // The processor's exit code is cast to int and returned as this method's result.
      return (int)_processor.ExitCode;
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Returns true when the file may be written: it does not exist yet, confirmation is turned off
    /// or the user answers the prompt yes; only a no gives false.
    /// </summary>
    private bool CanOverwrite(string fileName)
    {
      bool result;

      result = true;

      if (File.Exists(fileName))
      {
        if (_processor.ConfirmOverwrite)
        {
          if (!this.Confirm(string.Format(Help.OverwritePrompt, Path.GetFileName(fileName))))
          {
            result = false;
          }
        }
      }

      return result;
    }

    #endregion

    #region Event Handlers

    private void Processor_ExportedAnimation(object sender, ExportAnimationEventArgs e)
    {
    }

    private void Processor_ExportedFrame(object sender, ExportFrameEventArgs e)
    {
      this.WriteLine(string.Format(Help.Progress, Path.GetFileName(e.FileName)));
    }

    private void Processor_ExportingAnimation(object sender, ExportAnimationCancelEventArgs e)
    {
      this.WriteLine(string.Format(Help.Export, Path.GetFileName(e.FileName)));
      // The write is cancelled only when an existing file may not be overwritten.
      e.Cancel = !this.CanOverwrite(e.FileName);
    }

    private void Processor_ExportingFrame(object sender, ExportFrameCancelEventArgs e)
    {
      // Unlike an animation, a frame prints no message before export; it is cancelled only when
      // the overwrite is refused.
      e.Cancel = !this.CanOverwrite(e.FileName);
    }

    private void Processor_StatusUpdated(object sender, StatusEventArgs e)
    {
      this.WriteLine(e.Message);
    }

    private void DumpParameterErrors()
    {
      foreach (string error in _processor.ParameterErrors)
      {
        // The errors are written directly to System.Console rather than through this.WriteLine.
        System.Console.WriteLine(error);
      }
    }

    #endregion
  }
}
