/*
 * Defines an abstract base for application actions: named commands that carry a caption, image,
 * shortcut and enabled, selected and visible state, and raise a change event for each. Events are
 * stored in one lazily created EventHandlerList keyed by static objects, so an action with no
 * subscribers allocates no handler storage. Initialize must run before anything that reaches the
 * Application property, because it supplies the ServiceContainer that property reads. SmallImage
 * loads on demand by name, first from the application's shared image list and then from embedded
 * resources in up to three assemblies, adding what it finds to that shared list.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Cyotek.ApplicationServices
{
  public abstract class ActionBase : IAction, IDisposable
  {
    #region Static Fields

    /// <summary>
    /// Each of these objects is a key into the EventHandlerList for one event, compared by
    /// reference, so they only need to be distinct instances.
    /// </summary>
    private static readonly object _enabledChangedEvent = new object();

    private static readonly object _selectedChangedEvent = new object();

    private static readonly object _shortcutKeysChangedEvent = new object();

    private static readonly object _smallImageChangedEvent = new object();

    private static readonly object _textChangedEvent = new object();

    private static readonly object _toolTipTextChangedEvent = new object();

    private static readonly object _visibleChangedEvent = new object();

    #endregion


    #region Instance Fields

    private char _accelerator;

    private bool _enabled = true;

    /// <summary>
    /// Created on first use by the Events property, so it stays null until a handler is added or an
    /// event is raised.
    /// </summary>
    private EventHandlerList _eventHandlerList;

    private string _name;

    private bool _selected;

    private ServiceContainer _serviceContainer;

    private Keys _shortcutKeys;

    private Image _smallImage;

    private string _smallImageName;

    private string _text;

    private string _toolTipText;

    private bool _visible = true;

    #endregion

    protected ActionBase()
    {
    }

    protected ActionBase(string name)
    {
      this.Name = name;
    }

    #region Public Delegates

    [Category("Property Changed")]
    public event EventHandler EnabledChanged
    {
      add { this.Events.AddHandler(_enabledChangedEvent, value); }
      remove { this.Events.RemoveHandler(_enabledChangedEvent, value); }
    }

    [Category("Property Changed")]
    public event EventHandler SelectedChanged
    {
      add { this.Events.AddHandler(_selectedChangedEvent, value); }
      remove { this.Events.RemoveHandler(_selectedChangedEvent, value); }
    }

    [Category("Property Changed")]
    public event EventHandler ShortcutKeysChanged
    {
      add { this.Events.AddHandler(_shortcutKeysChangedEvent, value); }
      remove { this.Events.RemoveHandler(_shortcutKeysChangedEvent, value); }
    }

    [Category("Property Changed")]
    public event EventHandler SmallImageChanged
    {
      add { this.Events.AddHandler(_smallImageChangedEvent, value); }
      remove { _eventHandlerList?.RemoveHandler(_smallImageChangedEvent, value); }
    }

    [Category("Property Changed")]
    public event EventHandler TextChanged
    {
      add { this.Events.AddHandler(_textChangedEvent, value); }
      remove { _eventHandlerList?.RemoveHandler(_textChangedEvent, value); }
    }

    [Category("Property Changed")]
    public event EventHandler ToolTipTextChanged
    {
      add { this.Events.AddHandler(_toolTipTextChangedEvent, value); }
      remove { _eventHandlerList?.RemoveHandler(_toolTipTextChangedEvent, value); }
    }

    [Category("Property Changed")]
    public event EventHandler VisibleChanged
    {
      add { this.Events.AddHandler(_visibleChangedEvent, value); }
      remove { this.Events.RemoveHandler(_visibleChangedEvent, value); }
    }

    #endregion

    #region Properties

    /// <summary>
    /// Resource name used by SmallImage to load the image lazily when no image has been assigned
    /// directly.
    /// </summary>
    public string SmallImageName
    {
      get { return _smallImageName; }
      set { _smallImageName = value; }
    }

    public ServiceContainer ServiceContainer
    {
      get { return _serviceContainer; }
    }

    /// <summary>
    /// Looks the application up in the container passed to Initialize; before that call
    /// ServiceContainer is null and this getter throws.
    /// </summary>
    protected IApplication Application
    {
      get { return (IApplication) this.ServiceContainer.GetService(typeof(IApplication)); }
    }

    protected EventHandlerList Events
    {
      get
      {
        if (_eventHandlerList == null)
        {
          _eventHandlerList = new EventHandlerList();
        }

        return _eventHandlerList;
      }
    }

    /// <summary>
    /// Extra assembly searched first for embedded images; returning null skips that step, because
    /// GetEmbeddedImage ignores a null assembly.
    /// </summary>
    protected virtual Assembly ImageResourceAssembly
    {
      get { return null; }
    }

    #endregion
    #region Methods

    /// <summary>
    /// Builds the resource prefix from the assembly's simple name: a trailing ".dll" is dropped and
    /// ".Core" is appended unless already present, so "Foo.dll" becomes "Foo.Core" and "Foo.Core"
    /// stays as it is.
    /// </summary>
    private static string GetRootNamespace(Assembly assembly)
    {
      var result = assembly.GetName().Name;

      if (result.EndsWith(".dll", StringComparison.OrdinalIgnoreCase))
      {
        result = result.Substring(0, result.Length - 4);
      }

      if (!result.EndsWith(".Core"))
      {
        result += ".Core";
      }

      return result;
    }

    /// <summary>
    /// Resolves an image in order: the application's shared ImageList, then ImageResourceAssembly,
    /// then the assembly of the concrete action type, then the assembly of the application object.
    /// A found image is added to the shared list under its name, so later lookups of that name hit
    /// the first branch.
    /// </summary>
    protected virtual Image GetImage(string name)
    {
      var app = this.Application;

      if (app.ApplicationImages.Images.ContainsKey(name))
      {
        return app.ApplicationImages.Images[name];
      }

      var image = GetEmbeddedImage(this.ImageResourceAssembly, name);

      if (image == null)
      {
        image = GetEmbeddedImage(this.GetType().Assembly, name);
      }

      if (image == null)
      {
        image = GetEmbeddedImage(app.GetType().Assembly, name);
      }

      if (image != null)
      {
        app.ApplicationImages.Images.Add(name, image);
      }
      else
      {
        // No source had the image: a warning box is shown and null is returned to the caller.
        MessageBox.Show(string.Format("Could not load image '{0}'.", name),
          app.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }

      return image;
    }

    /// <summary>
    /// Resource names take the form "&lt;root&gt;.Images.&lt;name&gt;", so with root "Foo.Core" the
    /// name "open.png" is looked up as "Foo.Core.Images.open.png".
    /// </summary>
    private static Image GetEmbeddedImage(Assembly assembly, string name)
    {
      Image result = null;

      if (assembly != null)
      {
        var resources = GetRootNamespace(assembly);
        var imageName = resources + ".Images." + name;

        // Any exception from the loader is treated the same as a missing resource, letting
        // GetImage move on to the next assembly.
        try
        {
          result = AssemblyHelpers.GetImage(assembly, imageName, false);
        }
        catch
        {
          result = null;
        }
      }

      return result;
    }

    /// <summary>
    /// Each On...Changed method fetches the combined delegate for its key; it is null when nobody
    /// has subscribed, and the null-conditional call then does nothing.
    /// </summary>
    protected virtual void OnEnabledChanged(EventArgs e)
    {
      var handler = (EventHandler) this.Events[_enabledChangedEvent];

      handler?.Invoke(this, e);
    }

    /// <summary>
    /// Hook for subclasses, called from Initialize after the service container is stored, so
    /// Application is usable here.
    /// </summary>
    protected virtual void OnInitialize(StartupMode initializationMode)
    {
    }

    protected virtual void OnSelectedChanged(EventArgs e)
    {
      var handler = (EventHandler) this.Events[_selectedChangedEvent];

      handler?.Invoke(this, e);
    }

    protected virtual void OnShortcutKeysChanged(EventArgs e)
    {
      var handler = (EventHandler) this.Events[_shortcutKeysChangedEvent];

      handler?.Invoke(this, e);
    }

    protected virtual void OnSmallImageChanged(EventArgs e)
    {
      var handler = (EventHandler) this.Events[_smallImageChangedEvent];

      handler?.Invoke(this, e);
    }

    protected virtual void OnTextChanged(EventArgs e)
    {
      var handler = (EventHandler) this.Events[_textChangedEvent];

      handler?.Invoke(this, e);
    }

    protected virtual void OnToolTipTextChanged(EventArgs e)
    {
      var handler = (EventHandler) this.Events[_toolTipTextChangedEvent];

      handler?.Invoke(this, e);
    }

    protected virtual void OnVisibleChanged(EventArgs e)
    {
      var handler = (EventHandler) this.Events[_visibleChangedEvent];

      handler?.Invoke(this, e);
    }

    #endregion

    public virtual void Dispose()
    {
    }

    public virtual void InitializationComplete()
    {
    }

    /// <summary>
    /// The container is assigned before OnInitialize runs so that overrides can resolve services.
    /// </summary>
    public void Initialize(StartupMode initializationMode, ServiceContainer serviceContainer)
    {
      _serviceContainer = serviceContainer;
      this.OnInitialize(initializationMode);
    }

    public char Accelerator
    {
      get { return _accelerator; }
      set { _accelerator = value; }
    }

    /// <summary>
    /// Enabled, Selected, ShortcutKeys and Visible raise their change event only when the new value
    /// differs from the stored one.
    /// </summary>
    public bool Enabled
    {
      get { return _enabled; }
      set
      {
        var oldValue = _enabled;
        var newValue = value;

        if (oldValue != newValue)
        {
          _enabled = value;
          this.OnEnabledChanged(EventArgs.Empty);
        }
      }
    }

    public string Name
    {
      get { return _name; }
      set { _name = value; }
    }

    public bool Selected
    {
      get { return _selected; }
      set
      {
        var oldValue = _selected;
        var newValue = value;

        if (oldValue != newValue)
        {
          _selected = value;
          this.OnSelectedChanged(EventArgs.Empty);
        }
      }
    }

    public Keys ShortcutKeys
    {
      get { return _shortcutKeys; }
      set
      {
        var oldValue = _shortcutKeys;
        var newValue = value;

        if (oldValue != newValue)
        {
          _shortcutKeys = value;
          this.OnShortcutKeysChanged(EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Returns the assigned image, or on first read loads it from SmallImageName through GetImage
    /// and keeps it; setting this property replaces the cached image.
    /// </summary>
    public Image SmallImage
    {
      get
      {
        if (_smallImage == null && !string.IsNullOrEmpty(this.SmallImageName))
        {
          _smallImage = this.GetImage(this.SmallImageName);
        }

        return _smallImage;
      }
      set
      {
        _smallImage = value;
        // Raised on every assignment, even when the same image is set again.
        this.OnSmallImageChanged(EventArgs.Empty);
      }
    }

    public string Text
    {
      // Falls back to Name when no text is set or it is empty, so an action without a caption
      // shows its name.
      get { return !string.IsNullOrEmpty(_text) ? _text : this.Name; }
      set
      {
        _text = value;
        // Text and ToolTipText notify on every set, without comparing old and new values.
        this.OnTextChanged(EventArgs.Empty);
      }
    }

    public string ToolTipText
    {
      get { return _toolTipText; }
      set
      {
        _toolTipText = value;
        this.OnToolTipTextChanged(EventArgs.Empty);
      }
    }

    public bool Visible
    {
      get { return _visible; }
      set
      {
        var oldValue = this.Visible;
        var newValue = value;

        if (oldValue != newValue)
        {
          _visible = value;
          this.OnVisibleChanged(EventArgs.Empty);
        }
      }
    }
  }
}
