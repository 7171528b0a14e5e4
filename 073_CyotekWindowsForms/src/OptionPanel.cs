using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;

namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// Base options panel container
  /// </summary>
  [ToolboxItem(false)]
  [DefaultEvent("PropertyChanged")]
  public class OptionPanel : UserControl, IOptionPage, IDirty
  {
    #region Static  Fields

    /// <summary>
    /// This is the key for the Events list, so the event costs no field per instance until a
    /// handler is added.
    /// </summary>
    private static readonly object EventPropertyChanged = new object();

    #endregion

    #region Fields

    private bool _autoBind;

    private bool _dirty;

    private bool _isUpdating;

    private ServiceContainer _serviceContainer;

    private object _settingsObject;

    #endregion

    #region  Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="OptionPanel"/> class.
    /// </summary>
    public OptionPanel()
    {
      _autoBind = true;
      // Starts true so values loaded while the page is being built never mark it dirty or raise
      // PropertyChanged. Tracking stays off until ReadSettings clears this flag.
      _isUpdating = true;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="OptionPanel"/> class.
    /// </summary>
    /// <param name="settingsObject">The settings object.</param>
    public OptionPanel(object settingsObject)
      : this()
    {
      _settingsObject = settingsObject;
    }

    #endregion

    #region Public Events

    /// <summary>
    /// Occurs when a panel has been changed
    /// </summary>
    [Category("Action")]
    public event EventHandler PropertyChanged
    {
      add => this.Events.AddHandler(EventPropertyChanged, value);
      remove => this.Events.RemoveHandler(EventPropertyChanged, value);
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// Gets or sets a value indicating whether the panel automatically binds controls
    /// </summary>
    [DefaultValue(true)]
    [Category("Behavior")]
    public bool AutoBind
    {
      get => _autoBind;
      set => _autoBind = value;
    }

    /// <summary>
    /// Gets or sets the settings object
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public object SettingsObject
    {
      get => _settingsObject;
      set => _settingsObject = value;
    }

    #endregion

    #region Protected Properties

    /// <summary>
    /// Gets or sets a value indicating whether the panel is currently updating its contents.
    /// </summary>
    /// <value><c>true</c> if updating; otherwise, <c>false</c>.</value>
    protected bool IsUpdating
    {
      get => _isUpdating;
      set => _isUpdating = value;
    }

    /// <summary>
    /// Gets or sets the service container.
    /// </summary>
    /// <value>The service container</value>
    protected ServiceContainer ServiceContainer
    {
      get => _serviceContainer;
      private set => _serviceContainer = value;
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Marks the page as changed.
    /// </summary>
    public void MarkChanged()
    {
      // While updating, an edit neither sets the dirty flag nor raises PropertyChanged.
      if (!_isUpdating)
      {
        _dirty = true;

        this.OnPropertyChanged(EventArgs.Empty);
      }
    }

    /// <summary>
    /// Read all the settings.
    /// </summary>
    public virtual void ReadSettings()
    {
      _dirty = false;
      // The dirty flag is cleared before tracking is turned on, so the page starts clean and only
      // later edits count. Overrides that load control values should do so before calling this
      // base method.
      _isUpdating = false;
    }

    /// <summary>
    /// Write all the settings.
    /// </summary>
    public virtual void WriteSettings()
    {
      // Writing leaves the updating flag as it is, so edits after a save keep being tracked.
      _dirty = false;
    }

    #endregion

    #region Protected Methods

    /// <summary>
    /// Binds the specified control.
    /// </summary>
    /// <param name="control">The control.</param>
    protected void BindControl(Control control)
    {
      switch (control)
      {
        // TextBoxBase covers TextBox, RichTextBox and MaskedTextBox.
        case TextBoxBase textBox:
          textBox.TextChanged += this.ControlChangedHandler;
          break;
        case CheckBox ckb:
          ckb.CheckedChanged += this.ControlChangedHandler;
          break;
        case System.Windows.Forms.RadioButton rdo:
          rdo.CheckedChanged += this.ControlChangedHandler;
          break;
        case System.Windows.Forms.ComboBox cbo:
          cbo.SelectedIndexChanged += this.ControlChangedHandler;
          // Both events are hooked so typing into an editable combo counts as well as picking an
          // item. A single change may raise PropertyChanged twice.
          cbo.TextChanged += this.ControlChangedHandler;
          break;
        case CheckedListBox clb:
          // ItemCheck fires before the item's check state actually changes.
          clb.ItemCheck += this.ControlChangedHandler;
          break;
        default:
          // Skipped controls get no hook of their own but still have their children bound.
          if (!this.ShouldSkipControl(control))
          {
            this.BindUnknownControl(control);
          }
          break;
      }

      // Child controls are always walked, including those of skipped containers such as GroupBox
      // or Panel, so nested inputs still get hooked.
      this.BindControls(control.Controls);
    }

    /// <summary>
    /// Binds the controls.
    /// </summary>
    /// <param name="controls">The controls.</param>
    protected void BindControls(Control.ControlCollection controls)
    {
      foreach (Control control in controls)
      {
        this.BindControl(control);
      }
    }

    /// <summary>
    /// Called when an unknown control is encountered. Not that skippable controls do not fall into this category.
    /// </summary>
    /// <param name="control">The control.</param>
    protected virtual void BindUnknownControl(Control control)
    {
    }

    /// <summary>
    /// Event handler to handle changes in most controls
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The e.</param>
    protected void ControlChangedHandler(object sender, EventArgs e)
    {
      if (!_isUpdating)
      {
        MarkChanged();
      }
    }

    /// <summary>
    /// Initialize this instance.
    /// </summary>
    protected virtual void Initialize()
    {
      if (_autoBind)
      {
        // Binding happens only here. Controls added after Initialize are not hooked, and a second
        // call would subscribe every handler again.
        this.BindControls(this.Controls);
      }
    }

    /// <summary>
    /// Raises the <see cref="PropertyChanged"/> event.
    /// </summary>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    protected virtual void OnPropertyChanged(EventArgs e)
    {
      EventHandler handler = (EventHandler)this.Events[EventPropertyChanged];

      handler?.Invoke(this, e);
    }

    /// <summary>
    /// Called by <see cref="BindControl"/> for controls without built-in binding. Determines
    /// if a control should have its own binding logic applied
    /// </summary>
    /// <returns>true to not bind this control, false to do so.</returns>
    protected virtual bool ShouldSkipControl(Control control)
    {
      // Returning true here also keeps BindUnknownControl from being called for these types.
      if (control is Line
          || control is GroupBox
          || control is Label
          || control is Button
          || control is ListView
          || control is LinkLabel
          || control is ContainerControl
          || control is PictureBox
          || control is Panel)
      {
        return true;
      }

      return false;
    }

    /// <summary>
    /// Determines whether there are any issues with the values entered in the controls.
    /// </summary>
    /// <returns>true if the entered values are acceptable, otherwise false.</returns>
    public virtual bool ValidateSettings()
    {
      return true;
    }

    #endregion

    #region IOptionPage Interface

    void IOptionPage.Initialize(ServiceContainer serviceContainer, object settingsObject)
    {
      // The container is stored before Initialize runs, so overrides can use ServiceContainer from
      // within Initialize.
      _serviceContainer = serviceContainer;
      this.Initialize();
    }

    void IOptionPage.ReadSettings()
    {
      this.ReadSettings();
    }

    void IOptionPage.WriteSettings()
    {
      this.WriteSettings();
    }

    #endregion

    #region IOptionPage Interface

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool IsDirty
    {
      get => _dirty;
      set => _dirty = value;
    }

    string IOptionPage.Name
    {
      get
      {
        string name = this.Tag as string;

        // If Tag is null, empty or not a string, the type name is used. For example, a panel class
        // named GeneralOptionPanel shows as "GeneralOptionPanel".
        if (string.IsNullOrEmpty(name))
        {
          name = this.GetType().Name;
        }

        return name;
      }
    }

    object IOptionPage.SettingsObject
    {
      get => _settingsObject;
      set => _settingsObject = value;
    }

    #endregion
  }
}
