/*
 * Holds one process-wide ServiceContainer keyed by type, through which the application, settings,
 * add-ins, commands, themes and viewers are found. The first instance constructed becomes Current,
 * and constructing a second throws, so the manager must be created before anything reads Current.
 * AddService replaces any existing registration through RemoveService, which disposes the old
 * instance and clears the cached Application and Settings fields so their getters look the service
 * up again. FindControl searches the control tree beneath the main form by name.
 */
using System;
using System.ComponentModel.Design;
using System.Windows.Forms;

namespace Cyotek.ApplicationServices
{
  public class ServiceManager
  {
    #region Private Member Declarations

    private readonly ServiceContainer _container;

    private readonly StartupMode _startupMode;

    private IApplication _application;

    private AppSettings _settings;

    private static ServiceManager _current;

    private bool _isApplicationExiting;

    private bool _isApplicationInitialized;

    #endregion

    #region Public Constructors

    /// <summary>
    /// Current is assigned before the container is built, and a second construction throws while
    /// the first instance stays in place.
    /// </summary>
    public ServiceManager(StartupMode startupMode)
    {
      if (Current != null)
      {
        throw new InvalidOperationException("Current has already been set.");
      }

      ServiceManager.Current = this;

      _container = new ServiceContainer();
      _startupMode = startupMode;
    } 

    #endregion

    #region Public Properties

    public static ServiceManager Current
    {
      get { return _current; }
      private set { _current = value; }
    }

    public AddinManager AddinManager
    {
      get { return (AddinManager)_container.GetService(typeof(AddinManager)); }
    }

    /// <summary>
    /// The lookup result is kept only once it is non-null, and RemoveService resets it when an
    /// IApplication is removed.
    /// </summary>
    public IApplication Application
    {
      get
      {
        if (_application == null)
        {
          _application = (IApplication)_container.GetService(typeof(IApplication));
        }

        return _application;
      }
    }

    public ICommandLineParser CommandLine
    {
      get { return GetService<ICommandLineParser>(); }
    }

    public ICommandManager CommandManager
    {
      get { return (ICommandManager)_container.GetService(typeof(ICommandManager)); }
    }

    public ServiceContainer Container
    {
      get { return _container; }
    }

    public bool IsApplicationExiting
    {
      get { return _isApplicationExiting; }
      set { _isApplicationExiting = value; }
    }

    public bool IsApplicationInitialized
    {
      get { return _isApplicationInitialized; }
      set { _isApplicationInitialized = value; }
    }

    public AppSettings Settings
    {
      get
      {
        if (_settings == null)
        {
          _settings = (AppSettings)_container.GetService(typeof(AppSettings));
        }

        return _settings;
      }
    }

    public StartupMode StartupMode
    {
      get { return _startupMode; }
    }

    public IThemeManager ThemeManager
    {
      get { return (IThemeManager)_container.GetService(typeof(IThemeManager)); }
    }

    public IViewerManager ViewerManager
    {
      get { return (IViewerManager)_container.GetService(typeof(IViewerManager)); }
    } 

    #endregion

    #region Public Methods

    /// <summary>
    /// ServiceContainer.AddService rejects a type that is already registered, so any previous
    /// instance of T is removed and disposed first.
    /// </summary>
    public void AddService<T>(T instance)
    {
      this.RemoveService<T>();

      _container.AddService(typeof(T), instance);
    }

    public Control FindControl(string controlName)
    {
      return FindControl(controlName, Current.Application.MainForm);
    }

    /// <summary>
    /// The search is depth-first: the parent itself is checked, then each child subtree in order.
    /// It returns the first control whose Name matches, or null when none does.
    /// </summary>
    public Control FindControl(string controlName, Control parentControl)
    {
      Control result;

      if (parentControl.Name == controlName)
      {
        result = parentControl;
      }
      else
      {
        result = null;

        foreach (Control child in parentControl.Controls)
        {
          result = this.FindControl(controlName, child);

          if (result != null)
          {
            break;
          }
        }
      }

      return result;
    }

    public T GetService<T>()
    {
      return (T)_container.GetService(typeof(T));
    }

    public void RemoveService<T>()
    {
      object service;

      service = this.GetService<T>();

      // The old instance is disposed before it is removed. The cached fields are reset only for
      // IApplication or AppSettings, the two services whose properties keep their lookup.
      if (service != null)
      {
        if (service is IDisposable)
        {
          ((IDisposable)service).Dispose();
        }

        // workaround specific issues
        if (service is IApplication)
        {
          _application = null;
        }
        else if (service is AppSettings)
        {
          _settings = null;
        }

        _container.RemoveService(typeof(T));
      }
    } 

    #endregion
  }
}
