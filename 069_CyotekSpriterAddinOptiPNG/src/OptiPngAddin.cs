/*
 * Adds an OptiPNG settings page for the executable path, plus a tool view and a View menu command,
 * to the host. It then follows whichever project is open and runs OptiPNG over the exported sprite
 * image after each successful export. The optimise flag, level and extra arguments come from that
 * project's addin settings. The Exported subscription moves to the new builder whenever a file is
 * created or opened. Start or exit failures are reported to the user in dialogs.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Windows.Forms;
using Cyotek.Spriter.ApplicationServices;
using Cyotek.Spriter.Ui.Commands;


namespace Cyotek.Spriter.Addin.OptiPNG
{
  public class OptiPngAddin : SpriterAddin
  {
    #region Fields

    /// <summary>
    /// Builder whose Exported event currently points at ProjectExportedHandler; it is unsubscribed
    /// before a new one is taken.
    /// </summary>
    private SpriterProjectBuilder _builder;

    /// <summary>
    /// Non-null only while a subscription to _builder is live, which is how
    /// ProjectFileChangedHandler knows there is something to undo.
    /// </summary>
    private SpriterProject _project;

    #endregion

    #region Properties

    public override string Author => "Cyotek";

    public override string AuthorUri => "http://cyotek.example/";

    public override string Description => "Post-process generated sprite sheets with OptiPNG";

    public override string Title => "OptiPNG Addin";

    #endregion

    #region Methods

    public override void Initialize(ServiceContainer serviceContainer, StartupMode startupMode)
    {
      base.Initialize(serviceContainer, startupMode);

      // In a virtualized host none of the UI is registered and no export hook is made, so nothing
      // is ever optimised.
      if (startupMode != StartupMode.VirtualizedHost)
      {
        Windows.Forms.IndirectUi.UiSettingGroupPageCollection uiPages;
        IMenu view;

        uiPages = ServiceManager.Current.GetService<Windows.Forms.IndirectUi.UiSettingGroupPageCollection>();

        uiPages.Add(new Windows.Forms.IndirectUi.UiSettingGroupPage("OptiPNG")
                    {
                      Groups = new Windows.Forms.IndirectUi.UiSettingGroupCollection
                               {
                                 new Windows.Forms.IndirectUi.UiSettingGroup("OptiPNG", Properties.Resources.OptiPngLarge)
                                 {
                                   Settings = new Windows.Forms.IndirectUi.UiSettingCollection
                                              {
                                                new Windows.Forms.IndirectUi.FileNameUiSetting
                                                {
                                                  Name = "OptiPNGPath",
                                                  Text = "OptiPNG &Path:",
                                                  Value = this.OptiPngPath,
                                                  DefaultExtension = "exe",
                                                  Filter = "OptiPNG Executable (optipng.exe)|optipng.exe|Executables (*.exe)|*.exe|All Files (*.*)|*.*",
                                                  DialogTitle = "Select OptiPNG Executable"
                                                }
                                              }
                                 }
                               }
                    });

        ServiceManager.Current.ViewerManager.Add(new OptimizeView());
        ServiceManager.Current.CommandManager.RegisterAssembly(this.GetType().Assembly);

        // the view's command goes after the effects view on the View menu
        view = this.Application.MainMenu.MenuItems["View"];
        // Places the command just after the effects command; for example, if the effects command
        // is at index 3, the optimise command goes to index 4.
        view.InsertMenuItem(view.GetIndexOf(ServiceManager.Current.CommandManager[typeof(ViewEffectsCommand)]) + 1, ServiceManager.Current.CommandManager[typeof(ViewOptimizeCommand)]);

        this.Application.FileCreated += this.ProjectFileChangedHandler;
        this.Application.FileOpened += this.ProjectFileChangedHandler;

        // Runs the handler once now so that a project already open at start-up is hooked without
        // waiting for a file event.
        this.ProjectFileChangedHandler(this.Application, EventArgs.Empty);
      }
    }

    /// <summary>
    /// When no path is saved, this falls back to optipng.exe in the application's base directory.
    /// </summary>
    protected string OptiPngPath => this.Application.Settings.GetString(Strings.PathSettingName, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "optipng.exe"));

    private void ProjectExportedHandler(object sender, EventArgs e)
    {
      // Only runs when both the overall export and the sprite image succeeded, so a failed export
      // never reaches OptiPNG.
      if (_project.LastExportResult.Success && _project.LastExportResult.Sprite.Success)
      {
        if (new AddinSettingsKey(_project.AddinSettings, Strings.SettingsName).GetBoolean("Optimize") && !string.IsNullOrEmpty(this.OptiPngPath))
        {
          AddinSettingsKey settings;
          Process process;
          StringBuilder argBuilder;
          string extraArgs;
          int exitCode;
          string output;

          // Starts at 0 so that if the process cannot start (Win32Exception) no second output
          // dialog appears after the error message.
          exitCode = 0;
          output = string.Empty;
          settings = new AddinSettingsKey(_project.AddinSettings, Strings.SettingsName);
          process = new Process();
          argBuilder = new StringBuilder();

          // -o [0-7]
          argBuilder.AppendFormat("-o{0}", settings.GetInt(Strings.OptimizationLevelSettingName, 2));
          
          // optional custom additional arguments
          extraArgs = settings.GetString(Strings.AdditionalArgumentsSettingName);

          if (!string.IsNullOrEmpty(extraArgs))
          {
            argBuilder.AppendFormat(" {0}", extraArgs);
          }
          
          // finally the actual file we want to optimise
          argBuilder.AppendFormat(" \"{0}\"", _project.LastExportResult.Sprite.FileName);

          // run the process
          process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
          
          // The working directory is only set when the file name has a directory part; a bare
          // "sheet.png" leaves it at the default.
          if (!string.IsNullOrEmpty(_project.LastExportResult.Sprite.FileName) &&
              !string.IsNullOrEmpty(Path.GetDirectoryName(_project.LastExportResult.Sprite.FileName)))
          {
            process.StartInfo.WorkingDirectory = Path.GetDirectoryName(_project.LastExportResult.Sprite.FileName);
          }

          // Redirecting standard output requires shell execute to be off.
          process.StartInfo.UseShellExecute = false;
          process.StartInfo.FileName = this.OptiPngPath;
          // Example: level 2, extra "-v" and sprite C:\out\sheet.png give: -o2 -v
          // "C:\out\sheet.png"; the quotes keep paths with spaces as one argument.
          process.StartInfo.Arguments = argBuilder.ToString();
          process.StartInfo.RedirectStandardOutput = true;

          try
          {
            process.Start();

            // Reads all output before waiting, so the timed wait afterwards mostly covers the exit
            // itself.
            output = process.StandardOutput.ReadToEnd();

            process.WaitForExit(30000); // in the event something goes wrong, don't hang the app

            exitCode = process.ExitCode;
          }
          catch (Win32Exception ex)
          {
            Windows.Forms.MessageWindow.Show(ex, "Failed to apply post image processing. {0}");
          }

          if (exitCode != 0)
          {
            // Removes carriage returns and then turns each newline into Environment.NewLine, so
            // both "\r\n" and "\n" end up as one platform line break.
            output = output.Replace("\r", string.Empty).Replace("\n", Environment.NewLine);

            Windows.Forms.InformationDialog.ShowDialog("Failed to apply post image processing", "Output:", output);
          }
        }
      }
    }

    private void ProjectFileChangedHandler(object sender, EventArgs e)
    {
      if (_project != null)
      {
        // Detaching from the old builder stops a second project switch from leaving two handlers,
        // which would run OptiPNG twice per export.
        _builder.Exported -= this.ProjectExportedHandler;
        _project = null;
      }

      if (this.Application.Project != null)
      {
        // the project's builder raises Exported (one builder per project)
        _project = this.Application.Project;
        _builder = this.Application.ProjectBuilder;
        _builder.Exported += this.ProjectExportedHandler;
      }
    }

    #endregion
  }
}
