/*
 * Exercises the Windows Forms layer against the shared Shell services. It covers command
 * registration across two assemblies, addin loading and its editor, menus and toolbar on the main
 * form, an external tool with token expansion, command failures routed to the manager's
 * CommandException event, and the save prompt before a new file. Most tests touch Shell.Services
 * first, so that the single process-wide ServiceManager exists before the code under test looks up
 * services. The helper types at the end provide an always-dirty form, an always-failing command, a
 * main form with a command tool strip container, and an addin that records its startup mode.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Commands;
using Cyotek.ApplicationServices.Windows.Forms;
using Cyotek.ApplicationServices.Windows.Forms.Commands;
using Xunit;

namespace AppServicesForms.Tests
{
  public class ShellTests
  {
    #region Tests

    [Fact]
    public void Initialize_RegistersAutoLoadCommandsOfCommandsAndShellOnce()
    {
      ICommandManager commandManager;
      Type[] autoLoadTypes;

      commandManager = Shell.Services.CommandManager;
      // The expected set spans both assemblies that Shell registers and counts AutoLoad attributes
      // inherited from base classes.
      autoLoadTypes = new[] { typeof(ExitCommand).Assembly, typeof(EditCommand).Assembly }.SelectMany(a => a.GetTypes()).Where(t => !t.IsAbstract && typeof(ICommand).IsAssignableFrom(t) && t.GetCustomAttributes(typeof(AutoLoadAttribute), true).Cast<AutoLoadAttribute>().Any(a => a.AutoLoad)).ToArray();

      Assert.Contains(typeof(ToolsOptionsCommand), autoLoadTypes);
      Assert.Contains(typeof(HelpAboutCommand), autoLoadTypes);
      Assert.All(autoLoadTypes, t => Assert.IsType(t, commandManager[t]));
      Assert.Equal(autoLoadTypes.Length + 1, commandManager.Commands.Count); // + HelpContentsCommand, added by hand
      // Shell has already registered this assembly, so registering it again must throw
      // CommandException.
      Assert.Throws<CommandException>(() => ((CommandManager)commandManager).RegisterAssembly(typeof(EditCommand).Assembly));
    }

    [Fact]
    public void AddinManager_LoadsAndInitializesAddinFoundInFolder()
    {
      string folder;
      AddinManager addins;

      folder = Path.Combine(Path.GetTempPath(), "AppServicesFormsAddins-" + Guid.NewGuid().ToString("N"));
      Directory.CreateDirectory(folder);
      // Copies this test assembly under a different file name so that AddinManager.Load finds
      // TestAddin in the folder.
      File.Copy(typeof(TestAddin).Assembly.Location, Path.Combine(folder, "Sample.Addin.dll"));
      // Clears the AppDomain slot, so the startup mode read at the end can only come from the
      // Initialize call made by this load.
      AppDomain.CurrentDomain.SetData(TestAddin.InitializedKey, null);

      try
      {
        // Building the shared services in Silent mode comes first, and the assertion below expects
        // the addin to be initialized with that mode.
        Assert.NotNull(Shell.Services);
        addins = new AddinManager();
        addins.Load(folder);

        Assert.Equal(typeof(TestAddin).FullName, addins.Single().Name);
        Assert.Equal(StartupMode.Silent, AppDomain.CurrentDomain.GetData(TestAddin.InitializedKey));
      }
      finally
      {
        Directory.Delete(folder, true);
      }
    }

    [Fact]
    public void AddinManagerEditor_ListsTheLoadedAddins()
    {
      AddinManager addins;
      CheckedListBox list;

      addins = Shell.Services.AddinManager;

      // The guard stops the shared manager from getting a second TestAddin when another test has
      // already added one.
      if (!addins.ContainsKey(typeof(TestAddin)))
      {
        addins.Add(new TestAddin());
      }

      using (AddinManagerEditor editor = new AddinManagerEditor())
      {
        editor.ReadSettings();
        // Finds the editor's list by control name, searching child controls too; every loaded
        // addin is expected to appear checked.
        list = (CheckedListBox)editor.Controls.Find("_scriptsList", true).Single();

        Assert.Equal(new object[] { typeof(TestAddin).FullName }, list.CheckedItems.Cast<object>().ToArray());
      }
    }

    [Fact]
    public void MainForm_IsCreatedWithMenusAndToolbar()
    {
      TestForm form;
      IApplication application;
      ICommandManager commandManager;
      IMenu file;
      IToolbar toolbar;

      commandManager = Shell.Services.CommandManager;
      application = Shell.Services.Application;
      // Shell registered a TestForm as the application, so MainForm is that form.
      form = (TestForm)application.MainForm;

      try
      {
        file = application.MainMenu.AddMenu("&File");
        file.AddMenuItem(commandManager[typeof(ExitCommand)]);
        // Adds the standard help menu, which the assertion below expects to contain an item named
        // after HelpAboutCommand.
        CommandBars.CreateHelpMenu();
        toolbar = application.Toolbars.Add("Standard");
        toolbar.AddButton(commandManager[typeof(ExitCommand)]);
        toolbar.AddButton(commandManager[typeof(HelpContentsCommand)]);

        // The form is shown and pending messages are processed before the test expects
        // IsApplicationInitialized to be true.
        form.Show();
        Application.DoEvents();

        Assert.True(Shell.Services.IsApplicationInitialized);
        Assert.Equal(new[] { "File", "Help" }, application.MainMenu.MenuItems.Select(m => m.Name));
        Assert.Equal(commandManager[typeof(HelpAboutCommand)].Text, ((ToolStripMenuItem)form.MenuStrip.Items["Help"]).DropDownItems[commandManager[typeof(HelpAboutCommand)].Name].Text);
        Assert.Equal(2, application.Toolbars["Standard"].Buttons.Count());
        Assert.NotNull(commandManager[typeof(HelpContentsCommand)].SmallImage); // a placeholder embedded in 004
      }
      finally
      {
        // The form is hidden rather than disposed because it belongs to the shared services that
        // later tests use.
        form.Hide();
      }
    }

    [Fact]
    public void ExternalTool_RunsProgramWithTokensExpanded()
    {
      string folder;
      string output;
      ExternalToolsCollection tools;

      folder = Path.Combine(Path.GetTempPath(), "AppServicesFormsTool-" + Guid.NewGuid().ToString("N"));
      Directory.CreateDirectory(folder);
      output = Path.Combine(folder, "out.txt");
      tools = new ExternalToolsCollection();
      // The tool runs through /bin/sh, so this test needs a Unix-like shell. %SettingsFolder% must
      // be expanded before the shell sees it, and out.txt is written into InitialDirectory.
      tools.Add(new ExternalTool { Title = "echo", Command = "/bin/sh", Arguments = "-c \"printf '%s' '%SettingsFolder%' > out.txt\"", InitialDirectory = folder });

      try
      {
        Assert.NotNull(Shell.Services);
        tools[0].Run();

        // The tool runs as a separate process, so the test polls up to 100 times at 50 ms (about
        // five seconds) until out.txt exists and is not empty.
        for (int i = 0; i < 100 && (!File.Exists(output) || new FileInfo(output).Length == 0); i++)
        {
          Thread.Sleep(50);
        }

        // Trim drops any trailing whitespace before the text is compared with the expanded
        // settings folder.
        Assert.Equal(Cyotek.ApplicationEnvironment.UserSettingsFolder, File.ReadAllText(output).Trim());
      }
      finally
      {
        Directory.Delete(folder, true);
      }
    }

    [Fact]
    public void MenuItemAndToolbarButton_FailingCommand_IsHandedToCommandManagerHandler()
    {
      CommandManager commandManager;
      FailingCommand command;
      CommandExceptionEventArgs handled;
      EventHandler<CommandExceptionEventArgs> handler;

      commandManager = (CommandManager)Shell.Services.CommandManager;
      command = new FailingCommand();
      // Marks each exception as handled and keeps its arguments so the loop can check which
      // command failed.
      handler = (sender, e) =>
      {
        handled = e;
        e.ExceptionHandled = true;
      };
      // The handler is attached to the shared manager, so it is removed in finally to keep it away
      // from other tests.
      commandManager.CommandException += handler;

      try
      {
        // The menu item and the toolbar button are checked the same way; handled is reset before
        // each click so the first item's result cannot satisfy the second.
        foreach (ToolStripItem item in new ToolStripItem[] { new CommandToolStripMenuItem(command), new CommandToolStripButton(command) })
        {
          handled = null;

          using (item)
          {
            item.PerformClick();
          }

          // handled?.Command yields null when no event arrived, so the Same assertion reports the
          // failure instead of throwing.
          Assert.Same(command, handled?.Command);
          Assert.Equal("failed", handled.Exception.Message);
        }
      }
      finally
      {
        commandManager.CommandException -= handler;
      }
    }

    [Fact]
    public void NewFile_AsksToSaveChangedDocument_AndCancelKeepsIt()
    {
      bool asked;

      Assert.NotNull(Shell.Services);
      asked = false;

      using (DocumentForm form = new DocumentForm())
      using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 })
      {
        // answers the save question with Cancel
        timer.Tick += (sender, e) =>
        {
          foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
          {
            asked = true;
            open.DialogResult = DialogResult.Cancel;
          }
        };
        timer.Start();

        // IsDirty is always true, so NewFile asks first; Cancel must make it return false without
        // ever reaching NewFileCore.
        Assert.False(((IApplication)form).NewFile());
        Assert.True(asked);
        Assert.Equal(0, form.NewFileCount);
      }
    }

    #endregion
  }

  /// <summary>
  /// A program's form that keeps the changed flag itself, overriding only the IsDirty getter.
  /// </summary>
  public class DocumentForm : ApplicationForm
  {
    #region Constructors

    public DocumentForm()
    {
      this.Document = new object();
    }

    #endregion

    #region Properties

    public int NewFileCount { get; private set; }

    /// <summary>
    /// Always reports changes, so every NewFile on this form reaches the save question.
    /// </summary>
    protected override bool IsDirty
    {
      get { return true; }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Counts calls so that a test can tell whether NewFile got past the prompt.
    /// </summary>
    protected override bool NewFileCore()
    {
      this.NewFileCount++;

      return true;
    }

    #endregion
  }

  /// <summary>
  /// A command named failingCommand that runs the base Execute and then always throws
  /// InvalidOperationException with the message failed, which the click tests expect the manager's
  /// handler to receive.
  /// </summary>
  public class FailingCommand : CommandBase
  {
    #region Constructors

    public FailingCommand()
      : base("failingCommand")
    {
    }

    #endregion

    #region Methods

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      throw new InvalidOperationException("failed");
    }

    #endregion
  }

  /// <summary>
  /// A bare main form whose only control is a command tool strip container filling it. That
  /// container is also set as the form's ToolStripContainer so that toolbars can be added to it.
  /// </summary>
  public class TestForm : ApplicationForm
  {
    #region Constructors

    public TestForm()
    {
      CommandToolStripContainer toolStrip;

      toolStrip = new CommandToolStripContainer { Dock = DockStyle.Fill, Name = "toolStrip" };
      this.Controls.Add(toolStrip);
      this.ToolStripContainer = toolStrip;
    }

    #endregion
  }

  /// <summary>
  /// An addin that stores the startup mode it was initialized with in the AppDomain data slot named
  /// by InitializedKey. This lets a test read the mode even when the addin was loaded from a copied
  /// file.
  /// </summary>
  public class TestAddin : AddinBase
  {
    #region Constants

    public const string InitializedKey = "AppServicesForms.Tests.TestAddin";

    #endregion

    #region Methods

    public override void Initialize(System.ComponentModel.Design.ServiceContainer serviceContainer, StartupMode startupMode)
    {
      base.Initialize(serviceContainer, startupMode);
      AppDomain.CurrentDomain.SetData(InitializedKey, startupMode);
    }

    #endregion
  }
}
