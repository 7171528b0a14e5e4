using System.Collections.Generic;
using System.ComponentModel.Design;
using Cyotek.ApplicationServices;
using Cyotek.CopyTools.ApplicationServices;
using Cyotek.Windows.Forms;

namespace Cyotek.CopyTools.EventViewer
{
  /// <summary>
  /// Implements a debugging addin to view the current logged items.
  /// </summary>
  public sealed class EventViewerAddin : CopyToolsAddin
  {
    #region Instance Fields

    private List<LogEntry> _items;

    #endregion

    #region Public Properties

    /// <summary>
    /// Gets the author of the current assembly.
    /// </summary>
    /// <returns>The name of the author of the current assembly, if found; otherwise an empty string.</returns>
    public override string Author => "Cyotek";

    /// <summary>
    /// Gets a URI that is tied to the author of the current assembly.
    /// </summary>
    /// <returns>A URI string specifying the author's website; otherwise an empty string.</returns>
    public override string AuthorUri => "https://www.cyotek.com/copytools";

    /// <summary>
    /// Gets the description of the addin
    /// </summary>
    public override string Description => "Adds a minimal view of the current logged entries";

    /// <summary>
    /// Gets the title of the addin.
    /// </summary>
    public override string Title => "Event Viewer";

    #endregion

    #region Public Methods

    /// <summary>
    /// Initializes the service with the specified service container.
    /// </summary>
    /// <param name="serviceContainer">The <see cref="T:System.ComponentModel.Design.ServiceContainer" /> to add any services to.</param>
    /// <param name="startupMode">The current mode the application is launching in.</param>
    public override void Initialize(ServiceContainer serviceContainer, StartupMode startupMode)
    {
      ICommandManager commandManager;

      base.Initialize(serviceContainer, startupMode);

      // Both flags are checked with a mask, so the add-in only records entries and adds its menu
      // item when the standard GUI is starting.
      if ((startupMode & StartupMode.StandardGui) == StartupMode.StandardGui)
      {
        // The list is created only in GUI mode, which is also the only mode that subscribes the
        // handler that fills it.
        _items = new List<LogEntry>();

        commandManager = ServiceManager.Current.CommandManager;

        commandManager.RegisterAssembly(this.GetType().Assembly);

        IMenu item;

        item = ServiceManager.Current.Application.MainMenu.MenuItems["Help"];

        int index;

        // The command is inserted directly after Help About; the insert position depends on what
        // GetIndexOf returns when that item is absent.
        index = item.GetIndexOf(CommandId.HelpAbout);

        item.InsertMenuItem(index + 1, commandManager[typeof(ViewEventLogCommand)]);

        // The service is keyed by the list's own type, which is how the dialog finds it through
        // GetService of a LogEntry list.
        serviceContainer.AddService(_items.GetType(), _items);

        // Subscribing during initialization captures log messages from startup, before any viewer
        // window exists.
        SystemLog.Log += this.SystemLog_Log;
      }
    }
    #endregion

    #region Private Methods

    private void SystemLog_Log(object sender, SystemLogEventArgs e)
    {
      _items.Add(new LogEntry(e));
    }

    #endregion
  }
}
