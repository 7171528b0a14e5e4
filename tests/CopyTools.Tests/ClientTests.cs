using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Commands;
using Cyotek.ApplicationServices.Windows.Forms;
using Cyotek.ApplicationServices.Windows.Forms.Commands;
using Cyotek.CopyTools;
using Cyotek.CopyTools.Editors;
using Cyotek.CopyTools.EventViewer;
using Xunit;

namespace CopyTools.Tests
{
  public class ClientTests
  {
    #region Methods

    [Fact]
    public void Client_StartsAndOpensDefaultProfileSet()
    {
      string home;
      string settings;
      string profiles;
      Process process;

      home = Path.Combine(Path.GetTempPath(), "ct-home-" + Guid.NewGuid().ToString("N"));
      // the program's registry settings (Mono keeps them under HOME): the first-run dialog has been shown
      settings = Path.Combine(home, ".mono", "registry", "CurrentUser", "18029cyotek", "copytools", "1.0", "values.xml");
      Directory.CreateDirectory(Path.GetDirectoryName(settings));
      File.WriteAllText(settings, "<values><value name=\"HasCeipAgreementBeenShown\" type=\"string\">True</value><value name=\"FirstRun\" type=\"string\">False</value></values>");
      profiles = Path.Combine(home, ".config", "Cyotek", "CopyTools", "1.0", "Profiles.cpx");
      Directory.CreateDirectory(Path.GetDirectoryName(profiles));
      new ProfileSet().Save(profiles, false, 0);
      process = Process.Start(new ProcessStartInfo("mono", "Cyotek.CopyTools.Client.exe")
      {
        WorkingDirectory = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../out/CopyTools")),
        UseShellExecute = false,
        EnvironmentVariables = { ["HOME"] = home }
      });

      try
      {
        // the main form opens the default profile set and the framework records it as the last file
        for (int i = 0; i < 120 && !File.ReadAllText(settings).Contains(profiles); i++)
        {
          Thread.Sleep(500);
        }

        Assert.Contains(profiles, File.ReadAllText(settings));
        Assert.False(process.HasExited);
      }
      finally
      {
        process.Kill();
        Directory.Delete(home, true);
      }
    }

    [Fact]
    public void CopyFlagsEditor_KeepsOnlyTheFlagsItLists()
    {
      IPartialEditor editor;
      Profile profile;

      editor = new CopyFlagsListView();
      profile = new Profile { CopyFlags = CopyFlags.CopyData | CopyFlags.Backup | CopyFlags.UseCustomLog };

      editor.LoadSettings(profile);
      profile.CopyFlags = CopyFlags.None;
      editor.SaveSettings(profile);

      Assert.Equal(CopyFlags.CopyData | CopyFlags.Backup, profile.CopyFlags);
    }

    [Fact]
    public void EventViewerAddin_AddsMenuItemAndKeepsSystemLogEntries()
    {
      ServiceManager services;
      CommandManager commands;
      AddinManager addins;
      IList entries;

      services = new ServiceManager(StartupMode.StandardGui);
      services.AddService(new AppSettings { CheckForUpdates = false });
      commands = new CommandManager();
      services.AddService<ICommandManager>(commands);
      commands.Add(new HelpContentsCommand(null, "http://127.0.0.1/help"));
      commands.RegisterAssembly(typeof(ExitCommand).Assembly);
      commands.RegisterAssembly(typeof(EditCommand).Assembly);
      services.AddService<IApplication>(new ShellForm());
      CommandBars.CreateHelpMenu();
      addins = new AddinManager();

      addins.LoadAssembly(typeof(EventViewerAddin).Assembly);
      SystemLog.RaiseLogEvent("Drive added: /media/usb");

      entries = (IList)services.Container.GetService(typeof(System.Collections.Generic.List<>).MakeGenericType(typeof(EventViewerAddin).Assembly.GetType("Cyotek.CopyTools.EventViewer.LogEntry")));
      // the add-in's entries are internal: read through reflection
      Assert.Equal("Drive added: /media/usb", entries[entries.Count - 1].GetType().GetProperty("Message").GetValue(entries[entries.Count - 1]));
      Assert.NotEqual(-1, services.Application.MainMenu.MenuItems["Help"].GetIndexOf("debug.events"));
    }

    #endregion

    #region Nested Types

    public class ShellForm : ApplicationForm
    {
      public ShellForm()
      {
        CommandToolStripContainer toolStrip;

        toolStrip = new CommandToolStripContainer { Dock = DockStyle.Fill };
        this.Controls.Add(toolStrip);
        this.ToolStripContainer = toolStrip;
      }
    }

    #endregion
  }
}
