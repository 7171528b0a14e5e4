using System;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.Analytics;
using Cyotek.ApplicationServices.Resources;
using Cyotek.Windows.Forms;

namespace Cyotek.ApplicationServices
{
  [Serializable]
  public class ViewerException : ServiceException
  {
    #region Private Instances

    private IViewer _viewer;

    #endregion

    #region Public Constructors

    public ViewerException()
    {
    }

    public ViewerException(string message)
      : base(message)
    {
    }

    public ViewerException(IViewer viewer)
    {
      this.Viewer = viewer;
    }

    public ViewerException(string message, Exception innerException)
      : base(message, innerException)
    {
    }

    public ViewerException(IViewer viewer, string message)
      : base(message)
    {
      this.Viewer = viewer;
    }

    public ViewerException(IViewer viewer, string message, Exception innerException)
      : base(message, innerException)
    {
      this.Viewer = viewer;
    }

    #endregion

    #region Public Properties

    public IViewer Viewer
    {
      get { return _viewer; }
      protected set { _viewer = value; }
    }

    #endregion
  }

  /// <summary>
  /// The type is set even when no viewer instance could be created, and both may be null for
  /// assembly-level failures.
  /// </summary>
  public class ViewerExceptionEventArgs : ExceptionEventArgs
  {
    public ViewerExceptionEventArgs(Type type, IViewer viewer, Exception exception)
      : base(exception)
    {
      this.Type = type;
      this.Viewer = viewer;
    }

    protected ViewerExceptionEventArgs()
    { }

    #region Public Properties

    public Type Type { get; protected set; }

    public IViewer Viewer { get; protected set; }

    #endregion
  }

  /// <summary>
  /// Keeps viewers in two lookups: by name, which must be unique, and by runtime type, which holds
  /// the first instance of each type.
  /// </summary>
  public class ViewerManager : IViewerManager
  {
    #region Private Instances

    private readonly Dictionary<string, IViewer> _nameLookup = new Dictionary<string, IViewer>();
    private readonly Dictionary<RuntimeTypeHandle, IViewer> _viewers = new Dictionary<RuntimeTypeHandle, IViewer>();

    #endregion

    #region Public Properties

    public IViewer this[string name]
    {
      // Throws KeyNotFoundException for an unknown name, unlike the type indexer, which returns
      // null.
      get { return _nameLookup[name]; }
    }

    public IViewer this[Type type]
    {
      get
      {
        // Returns null when no viewer of this exact runtime type is registered; base or derived
        // types do not match.
        _viewers.TryGetValue(type.TypeHandle, out IViewer result);

        return result;
      }
    }

    #endregion

    #region Public Members

    public IViewer Add(IViewer view)
    {
      Type viewType;

      // The runtime type, not the declared interface, is the key for the type lookup and for the
      // AllowMultiple check, so two different viewer classes never collide here.
      viewType = view.GetType();

      try
      {
        ServiceManager serviceManager;
        RuntimeTypeHandle key;

        serviceManager = ServiceManager.Current;
        key = viewType.TypeHandle;

        // Names must be unique across all viewers regardless of type; a second viewer with an
        // existing name is refused before any other work is done.
        if (_nameLookup.ContainsKey(view.Name))
        {
          throw new ViewerException(view, string.Format(Resources.Strings.ViewerDuplicateItem, view.Name, viewType.FullName));
        }

        // A second instance of an already registered type is only accepted when the type carries
        // AllowMultipleAttribute set to true; with no attribute, multiple instances are refused.
        if (_viewers.ContainsKey(key))
        {
          object[] multiples;

          multiples = viewType.GetCustomAttributes(typeof(AllowMultipleAttribute), true);

          // ReSharper disable once SimplifyConditionalTernaryExpression
          if (multiples.Length == 0 || !((AllowMultipleAttribute)multiples[0]).AllowMultiple)
          {
            throw new ViewerException(view, string.Format(string.Format(Resources.Strings.ViewerTypeMultipleViewsNotAllowed,
                                                                        viewType.FullName), view.Name,
                                                          viewType.FullName));
          }
        }

        // Text is set from the translation table using the key "<Name>:Text" only for localisable
        // types, so Name must be final before Add is called.
        if (TranslationProvider.IsLocalizable(viewType))
        {
          view.Text = TranslationProvider.Translate(view.Name + ":Text", view.Accelerator);
        }

        // Initialisation runs after both duplicate checks, so a refused viewer is never
        // initialised, but an exception thrown here leaves the viewer unregistered in both
        // lookups.
        view.Initialize(serviceManager.StartupMode, serviceManager.Container);

        // For an allowed extra instance the type lookup keeps the first viewer; later instances
        // are reachable only by name and are not returned by the type indexer, the enumerator or
        // Viewers.
        if (!_viewers.ContainsKey(key))
        {
          _viewers.Add(key, view);
        }

        // This is the last step, so the name is only claimed once initialisation has succeeded.
        _nameLookup.Add(view.Name, view);
      }
      catch (Exception ex)
      {
        // The handler decides whether a failure is swallowed; when it returns true the viewer is
        // still returned to the caller even though it may not be registered.
        if (!this.ExceptionHandler(view.GetType(), view, ex))
        {
          throw;
        }
      }

      return view;
    }

    public bool Contains(string name)
    {
      return _nameLookup.ContainsKey(name);
    }

    public bool Contains(Type type)
    {
      return _viewers.ContainsKey(type.TypeHandle);
    }

    public virtual void Dispose()
    {
      // Enumerates only the first instance of each type, so extra AllowMultiple instances
      // registered by name are not disposed here. Exceptions from individual viewers are ignored
      // so the rest are still disposed.
      foreach (IViewer viewer in this)
      {
        try
        {
          viewer.Dispose();
        }
        catch
        {
        }
      }
    }

    /// <summary>
    /// Returns an enumerator that iterates through the list.
    /// </summary>
    /// <returns>
    /// A <see cref="T:System.Collections.Generic.IEnumerator`1"/> that can be used to iterate through the list.
    /// </returns>
    public IEnumerator<IViewer> GetEnumerator()
    {
      // Yields one viewer per registered type, in dictionary order, which is not guaranteed to
      // follow OrderIndex or registration order.
      foreach (KeyValuePair<RuntimeTypeHandle, IViewer> item in _viewers)
      {
        yield return item.Value;
      }
    }

    public void RegisterAssemblies()
    {
      // The library assembly is scanned before the entry assembly, so on a name clash the
      // library's viewer wins and the entry assembly's one is refused.
      this.RegisterAssembly(typeof(IViewer).Assembly);
      this.RegisterAssembly(Assembly.GetEntryAssembly());
    }

    public void RegisterAssembly(Assembly assembly)
    {
      Type[] types;
      ReflectionTypeLoadException typeLoadException;

      // Types that failed to load are left out; the remaining types are still processed if the
      // handler allows it.
      types = assembly.GetLoadableTypes(out typeLoadException);

      if (typeLoadException == null)
      {
        // all good
      }
      else
      {
        bool continueProcessing;

        // Null type and viewer tell the handler the failure concerns the assembly as a whole
        // rather than one viewer.
        continueProcessing = this.ExceptionHandler(null, null, typeLoadException);

        if (!continueProcessing)
        {
          throw typeLoadException;
        }
      }

      for (int i = 0; i < types.Length; i++)
      {
        Type type;
        object[] attribs;

        type = types[i];

        // Abstract types and interfaces cannot be instantiated, so they are skipped before any
        // attribute lookup.
        if (type.IsAbstract)
        {
          continue;
        }

        if (!typeof(IViewer).IsAssignableFrom(type))
        {
          continue;
        }

        // Only types explicitly marked with AutoLoadAttribute set to true are created; unmarked
        // viewer types are ignored and must be added by hand.
        attribs = type.GetCustomAttributes(typeof(AutoLoadAttribute), true);

        if (attribs.Length == 0)
        {
          continue;
        }

        if (((AutoLoadAttribute)attribs[0]).AutoLoad == false)
        {
          continue;
        }

        IViewer viewer = null;

        try
        {
          // Requires a public parameterless constructor; otherwise the exception goes to the
          // handler with a null viewer.
          viewer = (IViewer)Activator.CreateInstance(type);

          this.Add(viewer);
        }
        catch (Exception ex)
        {
          // Failures from Add have usually already been offered to the handler inside Add, so a
          // handler that returns false may see the same exception twice.
          if (!this.ExceptionHandler(type, viewer, ex))
          {
            throw;
          }
        }
      }
    }

    public bool Remove(Type type)
    {
      // The name entry is removed by the type's Name, not the viewer's Name, so a viewer whose
      // Name differs from its class name stays in the name lookup.
      _nameLookup.Remove(type.Name);

      return _viewers.Remove(type.TypeHandle);
    }

    public bool Remove(string name)
    {
      // Throws KeyNotFoundException when no viewer has this name.
      return this.Remove(this[name].GetType());
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return this.GetEnumerator();
    }

    /// <summary>
    /// Returns a <see cref="System.Collections.ICollection"/> of the current viewers.
    /// </summary>
    /// <value>An <see cref="System.Collections.ICollection"/> of all viewers.</value>
    public ICollection Viewers
    {
      // Holds one viewer per type, the same set the enumerator yields.
      get { return _viewers.Values; }
    }

    #endregion

    #region Protected Members

    /// <summary>
    /// Returning true swallows the exception and carries on; returning false rethrows. The default
    /// rethrows everything.
    /// </summary>
    protected virtual bool ExceptionHandler(Type type, IViewer viewer, Exception ex)
    {
      return false;
    }

    #endregion
  }

  public class ViewEventArgs : EventArgs
  {
    #region Private Instances

    private readonly IViewer _view;

    #endregion
    #region Public Constructors

    public ViewEventArgs(IViewer view)
    {
      _view = view;
    }

    #endregion

    #region Public Properties

    public IViewer View
    {
      get { return _view; }
    }

    #endregion
  }

  /// <summary>
  /// Flag values are powers of two so behaviours can be combined, for example DisableIfEmpty |
  /// MultiSelect is 5.
  /// </summary>
  [Flags]
  public enum ContextBehaviours
  {
    None = 0,
    DisableIfEmpty = 1,
    DisableIfNoSelection = 2,
    MultiSelect = 4,
    // Members the commands use (same-meaning names share a value).
    DisableWithMultipleSelection = 8,
    UpdateOnChange = 16,
    AllItems = DisableIfEmpty,
    Items = DisableIfEmpty,
    RequiresSelection = DisableIfNoSelection,
    DisableWithNoSelection = DisableIfNoSelection,
    ItemSelect = DisableIfNoSelection,
    UpdateOnSelect = DisableIfNoSelection,
    MultipleSelection = MultiSelect
  }

  /// <summary>
  /// Flag values are powers of two so a viewer can report several kinds, for example Document |
  /// Report is 9.
  /// </summary>
  [Flags]
  public enum ViewerType
  {
    None = 0,
    Document = 1,
    Properties = 2,
    View = 4,
    Report = 8,
    Tool = 16,
    List = 32,
    Bottom = 64,
    Standard = 128,
    // used by the WebCopy cookie viewer add-in (085)
    UserInterface = 256
  }

  public delegate string ExternalToolProcessCommandLineCallback(string data);

  public interface IAction : IDisposable
  {
    #region Events

    event EventHandler EnabledChanged;

    event EventHandler SelectedChanged;

    event EventHandler ShortcutKeysChanged;

    event EventHandler SmallImageChanged;

    event EventHandler TextChanged;

    event EventHandler ToolTipTextChanged;

    event EventHandler VisibleChanged;

    #endregion

    #region Public Properties

    char Accelerator { get; set; }

    bool Enabled { get; set; }

    string Name { get; set; }

    bool Selected { get; set; }

    Keys ShortcutKeys { get; set; }

    Image SmallImage { get; set; }

    string Text { get; set; }

    string ToolTipText { get; set; }

    bool Visible { get; set; }
    #endregion

    #region Public Members

    void InitializationComplete();
    void Initialize(StartupMode initializationMode, ServiceContainer serviceContainer);
    #endregion
  }

  public interface ICommandLineParser
  {
    #region Public Properties

    IList<string> Files { get; }

    string this[string name] { get; }
    #endregion

    #region Public Members

    bool GetBoolean(string name);
    bool GetBoolean(string name, bool defaultValue);
    int GetInt32(string name);
    int GetInt32(string name, int defaultValue);
    string GetString(string name);
    string GetString(string name, string defaultValue);
    void Parse(string[] arguments);
    #endregion
  }

  public interface ICommandManager : IDisposable
  {
    #region Protected Properties

    ICollection Commands { get; }

    ICommand this[Type commandType] { get; }

    ICommand this[string name] { get; }

    #endregion

    #region Public Members

    ICommand Add(ICommand command);

    void RegisterAssemblies();

    void RegisterAssembly(Assembly assembly);

    bool Remove(string name);

    bool Remove(Type commandType);
    #endregion

    event EventHandler AssembliesRegistered;

    event EventHandler<CommandExceptionEventArgs> CommandException;
  }

  public interface IListCommand : ICommand, IAction
  {
    #region Public Properties

    CommandDropDownItemCollection Items { get; set; }

    int SelectedIndex { get; set; }

    CommandDropDownItem SelectedItem { get; set; }
    #endregion

    event EventHandler<ListItemEventArgs> ItemAdded;

    event EventHandler<ListItemEventArgs> ItemRemoved;

    event EventHandler RefreshRequested;

    event EventHandler SelectedIndexChanged;
  }

  public interface IMenu : IUserInterfaceElement
  {
    #region Events

    event EventHandler Popup;
    #endregion
    #region Public Properties
    IMenuCollection MenuItems { get; }
    #endregion
    #region Public Members

    IMenu AddMenu(string text);
    IMenu AddMenu(string text, Image image);
    IMenu AddMenu(string name, string text);
    IMenu AddMenu(string name, string text, Image image);

    IMenuItem AddMenuItem(ICommand command);
    IMenuItem AddMenuItem(ICommand command, Keys shortcutKeys);
    IMenuItem AddMenuItem(ICommand command, Keys shortcutKeys, object instance);
    IMenuItem AddMenuItem(ICommand command, Keys shortcutKeys, object instance, bool defaultItem);
    IMenuItem AddMenuItem(string name, string text, Image image, EventHandler clickHandler);

    void AddSeparator();

    IMenuItem AddToggleMenu(ICommand command);
    IMenuItem AddToggleMenu(ICommand command, Keys shortcutKeys);
    IMenuItem AddToggleMenu(ICommand command, Keys shortcutKeys, object instance);


    int GetIndexOf(ICommand command);
    int GetIndexOf(string name);


    IMenu InsertMenu(int index, string text);
    IMenu InsertMenu(int index, string text, Image image);
    IMenu InsertMenu(int index, string name, string text);
    IMenu InsertMenu(int index, string name, string text, Image image);

    IMenuItem InsertMenuItem(int index, string name, string text, Image image, EventHandler clickHandler);
    IMenuItem InsertMenuItem(int index, ICommand command);
    IMenuItem InsertMenuItem(int index, ICommand command, Keys shortcutKeys);
    IMenuItem InsertMenuItem(int index, ICommand command, Keys shortcutKeys, object instance);

    void InsertSeparator(int index);

    IMenuItem InsertToggleMenu(int index, ICommand command);
    IMenuItem InsertToggleMenu(int index, ICommand command, Keys shortcutKeys);
    IMenuItem InsertToggleMenu(int index, ICommand command, Keys shortcutKeys, object instance);


    /// <summary>
    /// Removes the menu from its parent collection.
    /// </summary>
    /// <remarks>If the menu is already detached, no action is taken.</remarks>
    void Remove();

    /// <summary>
    /// Shows the context menu at the current cursor position.
    /// </summary>
    /// <exception cref="System.InvalidOperationException">No control is associated with this menu.</exception>
    void Show();

    /// <summary>
    /// Shows the context menu at the specified position on screen.
    /// </summary>
    /// <param name="screenLocation">An <see cref="System.Drawing.Point"/> representing the screen position.</param>
    /// <exception cref="System.InvalidOperationException">No control is associated with this menu.</exception>
    void Show(System.Drawing.Point screenLocation);

    /// <summary>
    /// Shows the context menu at the specified position.
    /// </summary>
    /// <param name="control">The <see cref="System.Windows.Forms.Control"/> that the context menu should use as its reference point.</param>
    /// <param name="position">A <see cref="System.Drawing.Point"/> representing the menu's reference position relative to the specified <paramref name="control" />.</param>
    /// <exception cref="System.ArgumentNullException"><paramref name="control" /> is <strong>null</strong>.</exception>
    void Show(Control control, Point position);

    /// <summary>
    /// Shows the context menu at the specified coordinates.
    /// </summary>
    /// <param name="x">The horizontal position, in screen coordinates, to display the context menu.</param>
    /// <param name="y">The vertical position, in screen coordinates, to display the context menu.</param>
    /// <exception cref="System.InvalidOperationException">No control is associated with this menu.</exception>
    void Show(int x, int y);

    /// <summary>
    /// Shows the context menu at the specified coordinates.
    /// </summary>
    /// <param name="control">The <see cref="System.Windows.Forms.Control"/> that the context menu should use as its reference point.</param>
    /// <param name="x">The horizontal position, in screen coordinates, to display the context menu.</param>
    /// <param name="y">The vertical position, in screen coordinates, to display the context menu.</param>
    /// <exception cref="System.InvalidOperationException">No control is associated with this menu.</exception>
    void Show(Control control, int x, int y);
    #endregion
  }

  public interface IMenuCollection : IEnumerable<IMenu>
  {
    #region Events

    event EventHandler<MenuEventArgs> MenuAdded;

    event EventHandler<MenuEventArgs> MenuRemoved;
    #endregion

    #region Public Properties

    /// <summary>
    /// Gets the number of elements contained in the collection.
    /// </summary>
    /// <value>The number of elements contained in the collection.</value>
    int Count { get; }

    IMenu this[string name] { get; }

    IMenu this[int index] { get; }
    #endregion

    #region Public Members

    /// <summary>
    /// Creates a new <see cref="IMenu"/>, adds it to this group, and returns it.
    /// </summary>
    /// <param name="text">A <see cref="System.String"/> that represents the text of the new menu.</param>
    /// <returns>A new <see cref="IMenu"/>, attached to this group.</returns>
    IMenu Add(string text);
    IMenu Add(string name, string text);

    /// <summary>
    /// Removes all elements from the collection.
    /// </summary>
    void Clear();

    bool Contains(string name);

    int IndexOf(string name);

    /// <summary>
    /// Removes the specified menu from the collection.
    /// </summary>
    /// <param name="menu">The <see cref="IMenu"/> to remove.</param>
    void Remove(IMenu menu);

    /// <summary>
    /// Removes the menu at the specified index of the collection.
    /// </summary>
    /// <param name="index">The zero-based index of the element to remove.</param>
    void RemoveAt(int index);
    #endregion
  }

  public interface IMenuItem : IUserInterfaceElement
  {
    #region Events

    event EventHandler Popup;
    #endregion
    #region Public Properties
    bool Checked { get; set; }

    /// <summary>
    /// Gets the parent <see cref="IMenu"/> of this menu item.
    /// </summary>
    /// <value>An <see cref="IMenu"/> instance.</value>
    IMenu Parent { get; }

    Keys ShortcutKeys { get; set; }
    #endregion
    #region Public Members
    /// <summary>
    /// Removes this menu item from its parent toolstrip.
    /// </summary>
    /// <remarks>If the menu item is already detached, no action is taken.</remarks>
    void Remove();
    #endregion
  }

  public interface IProgressBarCommand : ICommand, IAction
  {
    #region Events

    event EventHandler MaximumChanged;

    event EventHandler MinimumChanged;

    event EventHandler ValueChanged;
    #endregion

    #region Public Properties

    int Maximum { get; set; }

    int Minimum { get; set; }

    int Value { get; set; }
    #endregion
  }

  public interface ITextCommand : ICommand, IAction
  {
    #region Events

    event EventHandler ValueChanged;
    #endregion

    #region Public Properties

    string Value { get; set; }
    #endregion
  }

  /// <summary>
  /// This interface defines the methods and properties required to implement a theme.
  /// </summary>
  /// <remarks>This interface requires a decent level of understanding of Windows Forms and should not be attempted if looking for a quick fix.</remarks>
  public interface ITheme
  {
    #region Public Properties

    Color BackColor { get; }

    Color ButtonColor { get; }

    Color ForeColor { get; }

    bool IsDark { get; }

    IListControlRenderer ListControlRenderer { get; }

    string Name { get; }

    ToolStripRenderMode StatusStripRenderMode { get; }

    ToolStripRenderer ToolStripRenderer { get; }

    ToolStripManagerRenderMode ToolStripRenderMode { get; }

    bool UseVisualStyles { get; }

    #endregion
  }

  public interface IThemeManager : IEnumerable<ITheme>
  {
    #region Events

    event EventHandler ActiveThemeChanged;

    #endregion

    #region Public Properties

    ITheme ActiveTheme { get; set; }

    int Count { get; }

    ITheme this[string name] { get; }

    ITheme this[int index] { get; }

    #endregion

    #region Public Members

    void RegisterTheme(ITheme theme);

    #endregion
  }

  public interface IToolbar
  {
    #region Public Properties

    IToolbarButtonCollection Buttons { get; }

    bool Enabled { get; set; }

    string Name { get; }

    string Text { get; set; }

    bool Visible { get; set; }

    #endregion

    #region Public Members

    IToolbarButton AddButton(ICommand command);

    IToolbarButton AddButton(ICommand command, bool includeLabel);

    IToolbarButton AddComboBox(IListCommand command);

    IToolbarButton AddComboBox(IListCommand command, int width);

    IToolbarButton AddHyperlink(string uri, string text);

    IToolbarButton AddHyperlink(string uri, string name, string text);

    IToolbarButton AddHyperlink(string uri, string name, string text, Image image);

    IToolbarButton AddHyperlink(string uri, string name, string text, string toolTipText, Image image);

    IToolbarButton AddLabel(string text);

    IToolbarButton AddLabel(string name, string text);

    IToolbarButton AddLabel(string name, string text, Image image);

    IToolbarButton AddLabel(string name, string text, string toolTipText, Image image);

    IToolbarButton AddLabel(string name, string text, string toolTipText, Image image, int size);

    IToolbarButton AddProgressBar(IProgressBarCommand command);

    IToolbarButton AddProgressBar(IProgressBarCommand command, int width);

    void AddSeparator();

    IToolbarButton AddSplitButton(IListCommand command);

    IToolbarButton AddSplitButton(IListCommand command, bool includeLabel);

    IToolbarButton AddToggleButton(ICommand command);

    IToolbarButton AddToggleButton(ICommand command, bool includeLabel);

    /// <summary>
    /// Returns the 0-based index of the specified command.
    /// </summary>
    /// <param name="command">The command to lookup.</param>
    /// <returns>
    /// Returns the 0-based index of the specified command if found; otherwise -1.
    /// </returns>
    int GetIndexOf(ICommand command);

    /// <summary>
    /// Returns the 0-based index of an element with the specified name.
    /// </summary>
    /// <param name="name">The name to lookup.</param>
    /// <returns>
    /// Returns the 0-based index of a command with the specified name if found; otherwise -1.
    /// </returns>
    int GetIndexOf(string name);

    IToolbarButton InsertButton(int index, ICommand command);

    IToolbarButton InsertButton(int index, ICommand command, bool includeLabel);

    IToolbarButton InsertComboBox(int index, IListCommand command);

    IToolbarButton InsertComboBox(int index, IListCommand command, int width);

    IToolbarButton InsertHyperlink(int index, string uri, string text);

    IToolbarButton InsertHyperlink(int index, string uri, string name, string text);

    IToolbarButton InsertHyperlink(int index, string uri, string name, string text, Image image);

    IToolbarButton InsertHyperlink(int index, string uri, string name, string text, string toolTipText, Image image);

    IToolbarButton InsertLabel(int index, string text);

    IToolbarButton InsertLabel(int index, string name, string text);

    IToolbarButton InsertLabel(int index, string name, string text, Image image);

    IToolbarButton InsertLabel(int index, string name, string text, string toolTipText, Image image);

    IToolbarButton InsertLabel(int index, string name, string text, string toolTipText, Image image, int size);

    void InsertSeparator(int index);

    IToolbarButton InsertSplitButton(int index, IListCommand command);

    IToolbarButton InsertSplitButton(int index, IListCommand command, bool includeLabel);

    /// <summary>
    /// Removes the toolbar from its parent collection.
    /// </summary>
    /// <remarks>If the toolbar is already detached, no action is taken.</remarks>
    void Remove();

    #endregion
  }

  public interface IToolbarButton : IUserInterfaceElement
  {
    #region Public Properties

    /// <summary>
    /// Gets the menu associated with this button for split toggle buttons.
    /// </summary>
    /// <value>An <see cref="IMenu"/>.</value>
    IMenu Menu { get; }

    /// <summary>
    /// Gets the parent <see cref="IToolbar"/> of this element.
    /// </summary>
    /// <value>An <see cref="IToolbar"/> instance.</value>
    IToolbar Parent { get; }

    #endregion

    #region Public Members

    /// <summary>
    /// Removes this toolbar element from its parent collection.
    /// </summary>
    /// <remarks>If the element is already detached, no action is taken.</remarks>
    void Remove();

    #endregion
  }

  public interface IToolbarButtonCollection : IEnumerable<IToolbarButton>
  {
    #region Public Properties

    IToolbarButton this[string text] { get; }

    IToolbarButton this[int index] { get; }

    #endregion

    #region Public Members

    void Clear();

    #endregion
  }

  public interface IToolbarCollection : IEnumerable<IToolbar>
  {
    #region Events

    event EventHandler<ToolbarEventArgs> ToolbarAdded;

    event EventHandler<ToolbarEventArgs> ToolbarRemoved;

    #endregion

    #region Public Properties

    int Count { get; }

    IToolbar this[string name] { get; }

    IToolbar this[int index] { get; }

    #endregion

    #region Public Members

    IToolbar Add(string name);

    IToolbar Add(string name, bool visible);

    IToolbar Add(string name, string text);

    IToolbar Add(string name, string text, bool visible);

    void Clear();

    void Remove(string name);

    #endregion
  }

  public interface IUserInterfaceElement
  {
    #region Public Properties

    ICommand Command { get; }

    bool Enabled { get; set; }

    Image Image { get; set; }

    string Name { get; set; }

    string Text { get; set; }

    bool Visible { get; set; }

    #endregion
  }

  public interface IViewer : IAction
  {
    #region Public Properties

    Control Interface { get; }

    int OrderIndex { get; }

    ViewerType Type { get; }

    #endregion
  }

  public interface IViewerInterface
  {

    #region Public Properties

    bool IsActive { get; }

    IViewer View { get; }

    #endregion
    #region Public Members

    void Activated();

    void FileCreated();

    void FileOpened();

    void Initialize(IViewer view);

    void OnStartupComplete();

    void RequestRefresh();

    void SettingsChanged();
    #endregion
  }

  public interface IViewerManager : IEnumerable<IViewer>, IDisposable
  {
    #region Protected Properties
    ICollection Viewers { get; }
    IViewer this[Type viewerType] { get; }

    IViewer this[string name] { get; }
    #endregion

    #region Public Members
    IViewer Add(IViewer viewer);

    bool Contains(string name);
    bool Contains(Type type);

    void RegisterAssemblies();

    void RegisterAssembly(Assembly assembly);

    bool Remove(string name);

    bool Remove(Type viewerType);
    #endregion
  }
}
