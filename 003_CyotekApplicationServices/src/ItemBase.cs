/*
 * Supplies the shared state for items: caption, description, tooltip, accelerator and two images,
 * with change events for the description, images, caption and tooltip. Event handlers live in one
 * EventHandlerList that is created on first use and keyed by static objects. Images load lazily.
 * When no image is held, the getter builds a manifest resource name from the item's assembly and
 * the image name, loads it through AssemblyHelpers and caches any non-null result. Subclasses can
 * redirect loading by overriding the assembly, the path or GetImage.
 */
namespace Cyotek.ApplicationServices
{
  using System;
  using System.ComponentModel;
  using System.Drawing;
  using System.Reflection;
  using System.Windows.Forms;

  public abstract class ItemBase : IItem
  {
    #region Events

    /// <summary>
    /// Adding a handler creates the shared handler list if needed. Removing never creates it, so a
    /// removal before any add does nothing. The other events follow the same pattern.
    /// </summary>
    [System.ComponentModel.Category("Property Changed")]
    public event EventHandler DescriptionChanged
    {
      add
      {
        this.Events.AddHandler(DescriptionChangedEvent, value);
      }
      remove
      {
        if (_eventHandlerList != null)
        {
          _eventHandlerList.RemoveHandler(DescriptionChangedEvent, value);
        }
      }
    }

    [System.ComponentModel.Category("Property Changed")]
    public event EventHandler LargeImageChanged
    {
      add
      {
        this.Events.AddHandler(LargeImageChangedEvent, value);
      }
      remove
      {
        if (_eventHandlerList != null)
        {
          _eventHandlerList.RemoveHandler(LargeImageChangedEvent, value);
        }
      }
    }

    [System.ComponentModel.Category("Property Changed")]
    public event EventHandler SmallImageChanged
    {
      add
      {
        this.Events.AddHandler(SmallImageChangedEvent, value);
      }
      remove
      {
        if (_eventHandlerList != null)
        {
          _eventHandlerList.RemoveHandler(SmallImageChangedEvent, value);
        }
      }
    }

    [System.ComponentModel.Category("Property Changed")]
    public event EventHandler TextChanged
    {
      add
      {
        this.Events.AddHandler(TextChangedEvent, value);
      }
      remove
      {
        if (_eventHandlerList != null)
        {
          _eventHandlerList.RemoveHandler(TextChangedEvent, value);
        }
      }
    }

    [System.ComponentModel.Category("Property Changed")]
    public event EventHandler ToolTipTextChanged
    {
      add
      {
        this.Events.AddHandler(ToolTipTextChangedEvent, value);
      }
      remove
      {
        if (_eventHandlerList != null)
        {
          _eventHandlerList.RemoveHandler(ToolTipTextChangedEvent, value);
        }
      }
    }

    #endregion Events

    #region Fields

    /// <summary>
    /// Each static object is only an identity key into the handler list, because lookups compare
    /// references, so plain objects suffice.
    /// </summary>
    private static readonly object DescriptionChangedEvent;

    private static readonly object LargeImageChangedEvent;

    private static readonly object SmallImageChangedEvent;

    private static readonly object TextChangedEvent;

    private static readonly object ToolTipTextChangedEvent;

    private char _accelerator;

    private string _description;

    /// <summary>
    /// Stays null until Events is first read, which happens when a handler is added or an event is
    /// raised.
    /// </summary>
    private EventHandlerList _eventHandlerList;

    private Image _largeImage;

    private string _name;

    private Image _smallImage;

    private string _text;

    private string _toolTipText;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Creates the event keys once per type, before any instance can add or raise events.
    /// </summary>
    static ItemBase()
    {
      DescriptionChangedEvent = new object();
      LargeImageChangedEvent = new object();
      SmallImageChangedEvent = new object();
      TextChangedEvent = new object();
      ToolTipTextChangedEvent = new object();
    }

    protected ItemBase()
    {
    }

    /// <summary>
    /// Sets only Name, so Text falls back to it until a caption is assigned.
    /// </summary>
    protected ItemBase(string name)
      : this()
    {
      this.Name = name;
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// Only stored. Like Name, changing it raises no event, unlike Description, Text, ToolTipText
    /// and the images.
    /// </summary>
    public char Accelerator
    {
      get
      {
        return _accelerator;
      }
      set
      {
        _accelerator = value;
      }
    }

    public string Description
    {
      get
      {
        return _description;
      }
      // Raises DescriptionChanged on every assignment, even when the value is unchanged.
      set
      {
        _description = value;
        this.OnDescriptionChanged(EventArgs.Empty);
      }
    }

    /// <summary>
    /// Returns the handler list, creating and caching it on the first call. Raising an event with
    /// no handlers therefore also allocates it.
    /// </summary>
    protected EventHandlerList Events
    {
      get
      {
        EventHandlerList result = _eventHandlerList;

        if (result == null)
        {
          _eventHandlerList = result = new EventHandlerList();
        }

        return result;
      }
    }

    /// <summary>
    /// Defaults to the assembly that declares the runtime type, so a subclass in another assembly
    /// loads images from its own resources.
    /// </summary>
    protected virtual Assembly ImageResourceAssembly
    {
      get
      {
        return Assembly.GetAssembly(this.GetType());
      }
    }

    /// <summary>
    /// Derives the resource namespace from the assembly's simple name. For example, 'Foo.dll'
    /// becomes 'Foo' and then 'Foo.Commands', while 'Foo.Commands' is kept as it is.
    /// </summary>
    protected virtual string ImageResourcePath
    {
      get
      {
        Assembly assembly = this.ImageResourceAssembly;
        string result = assembly.GetName().Name;

        // The comparison is ordinal and case-insensitive, so '.DLL' is stripped too.
        if (result.EndsWith(".dll", StringComparison.OrdinalIgnoreCase))
        {
          result = result.Substring(0, result.Length - 4);
        }  

        // This check uses the default culture-sensitive, case-sensitive comparison, so
        // 'Foo.commands' becomes 'Foo.commands.Commands'.
        if (!result.EndsWith(".Commands"))
        {
          result += ".Commands";
        }

        return result;
      }
    }

    public Image LargeImage
    {
      get
      {
        // Loads only when nothing is cached and a name is set. A failed load caches null, so each
        // later get tries again and shows the warning again.
        if (_largeImage == null && !string.IsNullOrEmpty(this.LargeImageName))
        {
          _largeImage = this.GetImage(this.LargeImageName);
        }

        return _largeImage;
      }
      set
      {
        // Assigning null empties the cache, so the next get reloads the image from LargeImageName.
        _largeImage = value;
        this.OnLargeImageChanged(EventArgs.Empty);
      }
    }

    public string Name
    {
      get
      {
        return _name;
      }
      set
      {
        _name = value;
      }
    }

    public Image SmallImage
    {
      get
      {
        // Follows the same lazy rule as LargeImage, using SmallImageName.
        if (_smallImage == null && !string.IsNullOrEmpty(this.SmallImageName))
        {
          _smallImage = this.GetImage(this.SmallImageName);
        }

        return _smallImage;
      }
      set
      {
        _smallImage = value;
        this.OnSmallImageChanged(EventArgs.Empty);
      }
    }

    public string Text
    {
      get
      {
        // A null or empty caption falls back to Name. For example, with Name 'open' and Text
        // unset, Text reads back as 'open'.
        return string.IsNullOrEmpty(_text) ? this.Name : _text;
      }
      set
      {
        _text = value;
        this.OnTextChanged(EventArgs.Empty);
      }
    }

    public string ToolTipText
    {
      get
      {
        return _toolTipText;
      }
      set
      {
        _toolTipText = value;
        this.OnToolTipTextChanged(EventArgs.Empty);
      }
    }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Builds the full resource name as path + '.Images.' + name. For example, 'open.png' in
    /// assembly Foo becomes 'Foo.Commands.Images.open.png'.
    /// </summary>
    protected virtual Image GetImage(string name)
    {
      Assembly assembly = this.ImageResourceAssembly;
      string resourceName = this.ImageResourcePath + ".Images." + name;
      Image image;

      try
      {
        image = AssemblyHelpers.GetImage(assembly, resourceName, true);
      }
      catch (Exception ex)
      {
        // Reports any loading failure to the user in a warning box that names the resource and the
        // innermost exception's message, then returns null instead of throwing.
        MessageBox.Show(string.Format("GetImage failed. {0}\n{1}", resourceName, ex.GetBaseException().Message), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        image = null;
      }

      return image;
    }

    protected virtual void OnDescriptionChanged(EventArgs e)
    {
      // Reading through Events creates the list if none exists. A key with no handlers yields
      // null, and then the call is skipped.
      EventHandler handler = this.Events[DescriptionChangedEvent] as EventHandler;

      if (handler != null)
      {
        handler(this, e);
      }
    }

    protected virtual void OnLargeImageChanged(EventArgs e)
    {
      EventHandler handler = this.Events[LargeImageChangedEvent] as EventHandler;

      if (handler != null)
      {
        handler(this, e);
      }
    }

    protected virtual void OnSmallImageChanged(EventArgs e)
    {
      EventHandler handler = this.Events[SmallImageChangedEvent] as EventHandler;

      if (handler != null)
      {
        handler(this, e);
      }
    }

    protected virtual void OnTextChanged(EventArgs e)
    {
      EventHandler handler = this.Events[TextChangedEvent] as EventHandler;

      if (handler != null)
      {
        handler(this, e);
      }
    }

    protected virtual void OnToolTipTextChanged(EventArgs e)
    {
      EventHandler handler = this.Events[ToolTipTextChangedEvent] as EventHandler;

      if (handler != null)
      {
        handler(this, e);
      }
    }

    #endregion Methods

    #region IItem Members

    /// <summary>
    /// Releases nothing itself; subclasses override it to dispose what they hold.
    /// </summary>
    public virtual void Dispose()
    {
    }

    #endregion IItem Members
    #region Properties

    /// <summary>
    /// Setting a name after an image is cached has no effect until that image property is set to
    /// null.
    /// </summary>
    public string LargeImageName { get; set; }

    public string SmallImageName { get; set; }

    #endregion Properties
  }
}
