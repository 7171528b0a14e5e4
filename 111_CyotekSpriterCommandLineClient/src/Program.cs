/*
 * Sets up registry settings, plugin paths, effects and services in that order, then lets the
 * parsed arguments choose between printing parameter errors, printing help, or processing while
 * echoing each exported file. The session is saved on every path and the processor's exit code is
 * returned.
 */
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Windows.Forms;
using Cyotek.CLI;
using Cyotek.Spriter.ApplicationServices;
using System;
using System.Collections.Generic;

namespace Cyotek.Spriter.CommandLineClient
{
  internal class CommandLineApplication : ConsoleRunner
  {
    #region Fields

    private static CommandLineProcessor _commandlineprocessor;

    #endregion

    #region Constructors

    public CommandLineApplication(IEnumerable<string> arguments)
      : base(arguments)
    {
    }

    #endregion

    #region Methods

    private static int Main(string[] arguments)
    {
      // Done before the runner is created or run.
      ServicesApplication.InstallNativeSearchDirectory();
      return new CommandLineApplication(arguments).Run();
    }

    protected override int Main()
    {
      Cyotek.SettingsKey.DefaultSettings = new RegistrySettingsKey();

      _commandlineprocessor = new CommandLineProcessor();

      StartupMode mode;

      mode = StartupMode.Silent;

      Cyotek.PluginManager.AddAssemblyPath(AssemblyFileName);
      EffectsManager.All.Load(System.IO.Path.GetDirectoryName(AssemblyFileName));

      ServicesApplication.Initialize(mode, new SpriterAppSettings());

      _commandlineprocessor.LoadArguments(CommandLineTokenizer.DefaultArguments);

      if (_commandlineprocessor.ParameterErrors.Count != 0)
      {
        WriteErrors();
      }
      else if (_commandlineprocessor.ShowHelp || (string.IsNullOrEmpty(_commandlineprocessor.ImageFileName) && string.IsNullOrEmpty(_commandlineprocessor.ProjectFileName)))
      {
        // Help is also shown when neither an image nor a project file name was given, as there is
        // nothing to process.
        WriteHelp();
      }
      else
      {
        // Subscribed before Process so exports raised during processing are echoed.
        _commandlineprocessor.ProjectBuilder.ExportedFile += Builder_ExportedFile;
        _commandlineprocessor.Process();
        // Errors recorded during processing are printed from the same list.
        WriteErrors();
      }

      // Reached from all three branches.
      Session.Save();

      return (int)_commandlineprocessor.ExitCode;
    }

    private static void WriteErrors()
    {
      foreach (string error in _commandlineprocessor.ParameterErrors)
      {
        Console.WriteLine(error);
      }
    }

    private static void Builder_ExportedFile(object sender, ExportFileEventArgs e)
    {
      Console.WriteLine("Processed: {0}", e.FileName);
    }
    #endregion Methods
  }
}
