/*
 * Shows a dockable properties window whose editing surface is a PropertiesHost resolved from the
 * application. The selected object and the three display flags are held in fields, so they can be
 * set before a host exists; each setter also writes to the grid once the host is attached. Attach
 * stores the host and subscribes to the application's ActiveWindowChanging event, and the handler
 * clears the grid's selection whenever another window becomes active. Dispose removes that
 * subscription.
 */
namespace Cyotek.ApplicationServices.Windows.Forms
{
  using Cyotek.ApplicationServices.Hosting;
  using PropertySystem;

  /// <summary>
  /// Provides a property editor window.
  /// </summary>
  [AutoRegister]
  [WindowType("c90738b5-ce70-496d-959b-dd8fd98e44d7")]
  [MetaData(MetaDataType.Name, "Properties")]
  [MetaData(MetaDataType.Title, "Properties.Title")]
  [MetaData(MetaDataType.Icon, "properties.ico")]
  public class PropertiesWindow : Window, IPropertiesWindow
  {
    #region  Fields

    /// <summary>
    /// Null until Attach runs.
    /// </summary>
    private PropertiesHost _propertiesHost;

    /// <summary>
    /// Keeps the last value set even before attach; the getter reads this field, not the grid.
    /// </summary>
    private object _selectedObject;

    private bool _showCommands;

    private bool _showDescription;

    private bool _showToolbar;

    #endregion

    #region  Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="PropertiesWindow" /> class.
    /// </summary>
    /// <param name="application">The application.</param>
    public PropertiesWindow(IApplication application)
      : base(application)
    {
      this.HideOnClose = true;
    }

    #endregion

    #region  Properties

    /// <inheritdoc/>
    public object SelectedObject
    {
      get { return this._selectedObject; }
      set
      {
        this._selectedObject = value;

        // Before attach the value is only stored and is not pushed to a grid.
        if (this._propertiesHost != null)
        {
          this._propertiesHost.SelectedItem = value;
        }
      }
    }

    /// <inheritdoc/>
    public object[] SelectedObjects
    {
      // Reads and writes the host directly with no field and no null check, so it needs Attach to
      // have run first.
      get { return this._propertiesHost.SelectedItems; }
      set { this._propertiesHost.SelectedItems = value; }
    }

    /// <inheritdoc/>
    public virtual bool ShowCommands
    {
      get { return this._showCommands; }
      set
      {
        // Storing the flag first lets the host copy it when it attaches, even if it is set before
        // then.
        this._showCommands = value;

        if (this._propertiesHost != null)
        {
          this._propertiesHost.Grid.CommandsVisibleIfAvailable = value;
        }
      }
    }

    /// <inheritdoc/>
    public virtual bool ShowDescription
    {
      get { return this._showDescription; }
      set
      {
        this._showDescription = value;

        if (this._propertiesHost != null)
        {
          this._propertiesHost.Grid.HelpVisible = value;
        }
      }
    }

    /// <inheritdoc/>
    public virtual bool ShowToolbar
    {
      get { return this._showToolbar; }
      set
      {
        this._showToolbar = value;

        if (this._propertiesHost != null)
        {
          this._propertiesHost.Grid.ToolbarVisible = value;
        }
      }
    }

    /// <inheritdoc/>
    protected override WindowCreateParams CreateParams
    {
      get
      {
        WindowCreateParams createParameters;

        createParameters = base.CreateParams;
        createParameters.Pane = DockAlignment.Bottom;
        createParameters.Alignment = DockAlignment.Right;
        // Half of the split between this window and the others docked in the bottom pane.
        createParameters.Proportion = 0.5;

        return createParameters;
      }
    }

    #endregion

    #region  Methods

    /// <inheritdoc/>
    protected override void Attach()
    {
      // Stored before the subscription and the base call, so the handler and setters can reach the
      // grid.
      this._propertiesHost = (PropertiesHost)this.Host;

      this.Application.ActiveWindowChanging += this.OnActiveWindowChanging;

      base.Attach();
    }

    /// <inheritdoc/>
    protected override IWindowHost CreateHost()
    {
      // The host comes from the application's resolver rather than being constructed here.
      return this.Application.Resolve<PropertiesHost>();
    }

    /// <inheritdoc/>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // Unsubscribing stops the application from calling the handler after this window is
        // disposed.
        this.Application.ActiveWindowChanging -= this.OnActiveWindowChanging;
      }

      base.Dispose(disposing);
    }

    private void OnActiveWindowChanging(object sender, ActiveWindowChangingEventArgs e)
    {
      PropertiesHost host;

      host = this._propertiesHost;

      if (host != null)
      {
        // Switching to this window keeps its selection; any other window clears it. The cached
        // _selectedObject is not cleared, so the SelectedObject getter still returns the old
        // value.
        if (e.Next != this)
        {
          host.SelectedItem = null;
          host.SelectedItems = null;
        }
      }
    }

    #endregion
  }
}
