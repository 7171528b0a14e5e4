using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Commands;
using Cyotek.ApplicationServices.Windows.Forms;
using Cyotek.ApplicationServices.Windows.Forms.Commands;
using Cyotek.CopyTools;
using Cyotek.CopyTools.Addins.Email;
using Cyotek.CopyTools.ApplicationServices;
using Cyotek.CopyTools.Client;
using Cyotek.CopyTools.Editors;
using Cyotek.CopyTools.Editors.Design;
using Cyotek.CopyTools.EventViewer;
using Cyotek.Windows.Forms;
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

    /// <summary>
    /// A new user's program (no splash screen, a start-up delay of one second, e-mail notices to a local sink) opens
    /// its default profile set, whose due profile the scheduler runs by itself; the e-mail add-in mails the run.
    /// </summary>
    [Fact]
    public void Client_RunsDueProfileByItselfAndMailsTheRun()
    {
      string home;
      string registry;
      ProfileSet profiles;
      Profile profile;
      Process process;

      home = Path.Combine(Path.GetTempPath(), "ct-home-" + Guid.NewGuid().ToString("N"));
      // the program's registry settings (Mono keeps them under HOME)
      registry = Path.Combine(home, ".mono", "registry", "CurrentUser", "18029cyotek", "copytools", "1.0");
      Directory.CreateDirectory(Path.Combine(registry, "email"));
      Directory.CreateDirectory(Path.Combine(home, ".config", "Cyotek", "CopyTools", "1.0"));
      Directory.CreateDirectory(Path.Combine(home, "src"));
      File.WriteAllText(Path.Combine(home, "src", "a.txt"), "alpha");
      EndPointManager.All.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "endpointdefinitions.xml"));
      profile = new Profile { Name = "Every minute", IncludeSubFolders = true, Source = EndPointManager.All.CreateConfiguration("localDir"), Destination = EndPointManager.All.CreateConfiguration("localDir") };
      profile.Source.Locations.Add(Path.Combine(home, "src"));
      profile.Destination.Locations.Add(Path.Combine(home, "dst"));
      profile.Schedule.Frequency = ScheduleFrequency.EveryFewMinutes;
      profile.LastRun = DateTime.Now.AddHours(-1);
      profiles = new ProfileSet();
      profiles.Profiles.Add(profile);
      profiles.Save(Path.Combine(home, ".config", "Cyotek", "CopyTools", "1.0", "Profiles.cpx"), false, 0);

      using (SmtpSink sink = new SmtpSink())
      {
        File.WriteAllText(Path.Combine(registry, "values.xml"), "<values><value name=\"HasCeipAgreementBeenShown\" type=\"string\">True</value><value name=\"FirstRun\" type=\"string\">False</value><value name=\"ShowSplashScreen\" type=\"string\">False</value><value name=\"StartupDelay\" type=\"string\">1</value></values>");
        File.WriteAllText(Path.Combine(registry, "email", "values.xml"), $"<values><value name=\"SendEmails\" type=\"string\">True</value><value name=\"OnlySendOnError\" type=\"string\">False</value><value name=\"SmtpServer\" type=\"string\">127.0.0.1</value><value name=\"Port\" type=\"string\">{sink.Port}</value><value name=\"EmailAddress\" type=\"string\">me@example.com</value></values>");
        process = Process.Start(new ProcessStartInfo("mono", "Cyotek.CopyTools.Client.exe")
        {
          WorkingDirectory = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../out/CopyTools")),
          UseShellExecute = false,
          EnvironmentVariables = { ["HOME"] = home }
        });

        try
        {
          Assert.True(sink.Message.Wait(TimeSpan.FromSeconds(90)));
          Assert.Equal("alpha", File.ReadAllText(Path.Combine(home, "dst", "a.txt")));
          Assert.Contains("Subject: CopyTools: Every minute", sink.Message.Result);
        }
        finally
        {
          process.Kill();
          Directory.Delete(home, true);
        }
      }
    }

    /// <summary>
    /// The folder box of the wizard's Local and Zip editors: its handle is made (the edit child is looked up through
    /// user32 GetComboBoxInfo) and a folder can be typed into it.
    /// </summary>
    [Fact]
    public void ComboBoxEx_IsMadeAndTakesATypedFolder()
    {
      using (ComboBoxEx box = new ComboBoxEx())
      {
        Assert.NotEqual(IntPtr.Zero, box.Handle);

        box.Text = "/tmp/src";

        Assert.Equal("/tmp/src", box.Text);
      }
    }

    /// <summary>
    /// The copy mode buttons of the wizard draw their caption and note through user32 DrawTextExW.
    /// </summary>
    [Fact]
    public void CommandLink_DrawsItsCaptionAndNote()
    {
      using (CommandLinkEx link = new CommandLinkEx { Text = "Copy", NoteText = "Copies new and changed files.", Size = new Size(300, 60), BackColor = Color.White, ForeColor = Color.Black })
      using (Bitmap bitmap = new Bitmap(300, 60))
      {
        int caption;
        int note;

        link.DrawToBitmap(bitmap, new Rectangle(0, 0, 300, 60));
        caption = 0;
        note = 0;

        for (int x = 0; x < bitmap.Width; x++)
        {
          for (int y = 0; y < bitmap.Height; y++)
          {
            if (bitmap.GetPixel(x, y).GetBrightness() < 0.5)
            {
              if (y < 30)
              {
                caption++;
              }
              else
              {
                note++;
              }
            }
          }
        }

        Assert.True(caption > 20 && note > 20, $"{caption} dark pixels in the caption, {note} in the note");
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

    /// <summary>
    /// The main window's drive detector is let go when the window closes, which Mono's X11 driver once refused.
    /// </summary>
    [Fact]
    public void DriveDetector_IsLetGoWhenTheWindowCloses()
    {
      new Cyotek.IO.DriveDetector().Dispose();
    }

    [Fact]
    public void EventViewerAddin_AddsMenuItemAndKeepsSystemLogEntries()
    {
      ServiceManager services;
      CommandManager commands;
      AddinManager addins;
      IList entries;

      services = ServiceManager.Current ?? new ServiceManager(StartupMode.StandardGui);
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

    /// <summary>
    /// The FTP editor puts its Profiles page before the connection editor's Connection and Transfer Settings pages.
    /// </summary>
    [Fact]
    public void TabControl_InsertsAPageAndKeepsTheOthers()
    {
      using (Cyotek.Windows.Forms.TabControl tabs = new Cyotek.Windows.Forms.TabControl())
      {
        tabs.TabPages.Add(new TabPage("Connection"));
        tabs.TabPages.Add(new TabPage("Transfer Settings"));

        tabs.InsertTabPage(0, new TabPage("Profiles"));

        Assert.Equal(new[] { "Profiles", "Connection", "Transfer Settings" }, tabs.TabPages.Cast<TabPage>().Select(p => p.Text));
      }
    }

    /// <summary>
    /// Tools > Options asks for the group "Settings": the main window answers with the program's pages, which the
    /// base form embeds, and the global filters, and the e-mail add-in adds its page.
    /// </summary>
    [Fact]
    public void ToolsOptions_OffersTheProgramsPagesAndTheEmailPage()
    {
      ServiceManager services;
      OptionDialogInitializationEventArgs args;

      services = ServiceManager.Current ?? new ServiceManager(StartupMode.StandardGui);
      services.AddService<AppSettings>(new CopyToolsAppSettings());

      using (MainForm form = new MainForm())
      {
        // as the window's start does before it opens the default profile set
        ((ICopyToolsApplication)form).SelectedProfiles = new SelectedProfileCollection();
        services.AddService<IApplication>(form);
        new AddinManager().LoadAssembly(typeof(EmailAddin).Assembly);
        args = new OptionDialogInitializationEventArgs("Settings");

        ((IApplication)form).NotifyOptionDialogInitializing(args);

        Assert.Equal(new[] { "CopyTools", "Behavior", "File System Icons", "Appearance" }, args.Categories.Take(4).Select(c => c.Name));
        Assert.Equal(typeof(GlobalFiltersSettingsEditor), args.Categories[4].EditorType);
        Assert.Equal(typeof(EmailConfigurationOptionPanel), args.Categories[5].EditorType);
      }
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
