/*
 * Keeps a registry of themes keyed by name and tracks which one is active. Themes are stored in a
 * SortedList, so the integer indexer and enumeration follow sorted name order rather than
 * registration order. Setting ActiveTheme pushes the change to the application, the default list
 * renderer and ActiveThemeChanged subscribers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;

namespace Cyotek.ApplicationServices
{
  public class ThemeManager:
    IThemeManager
  {
    #region Instance Fields

    /// <summary>
    /// Keyed by ITheme.Name, and RegisterTheme throws ArgumentException if that name is already
    /// present.
    /// </summary>
    private readonly SortedList<string, ITheme> _innerList;

    private ITheme _themeValue;

    private EventHandler _activeThemeChanged;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ThemeManager"/> class.
    /// </summary>
    public ThemeManager()
    {
      _innerList = new SortedList<string, ITheme>();
    }

    #endregion

    #region Public Events

    public event System.EventHandler ActiveThemeChanged
    {
      // Handlers are combined into a new delegate and swapped in with CompareExchange. The loop
      // retries whenever another thread changed the field in between, so concurrent subscriptions
      // do not overwrite each other.
      add
      {
        EventHandler handler;
        EventHandler oldValue;

        handler = _activeThemeChanged;

        do
        {
          oldValue = handler;
          var newValue = (EventHandler)Delegate.Combine(oldValue, value);
          handler = Interlocked.CompareExchange(ref _activeThemeChanged, newValue, oldValue);
        }
        while (handler != oldValue);
      }
      remove
      {
        EventHandler handler;
        EventHandler oldValue;

        handler = _activeThemeChanged;

        do
        {
          oldValue = handler;
          var newValue = (EventHandler)Delegate.Remove(oldValue, value);
          handler = Interlocked.CompareExchange(ref _activeThemeChanged, newValue, oldValue);
        }
        while (handler != oldValue);
      }
    }

    #endregion

    #region Public Properties

    public ITheme ActiveTheme
    {
      get { return _themeValue; }
      // Runs every step even when the same theme is assigned again. The application is notified
      // first, then the renderer default is replaced (null when the theme is null), and then
      // subscribers are raised.
      set
      {
        _themeValue = value;

        // can't call NotifyThemeChanged before Application exists
        if (ServiceManager.Current != null && ServiceManager.Current.Application != null)
        {
          ServiceManager.Current.Application.NotifyThemeChanged();
        }

        Cyotek.Windows.Forms.ListControlRenderer.DefaultRenderer = _themeValue == null ? null : _themeValue.ListControlRenderer;

        this.OnActiveThemeChanged(EventArgs.Empty);
      }
    }

    public int Count
    {
      get { return _innerList.Count; }
    }

    /// <summary>
    /// Returns null for an unknown name instead of throwing.
    /// </summary>
    public ITheme this[string name]
    {
      get
      {
        ITheme result;

        _innerList.TryGetValue(name, out result);

        return result;
      }
    }

    /// <summary>
    /// Out-of-range indices return null instead of throwing. For example, with 3 themes, index 3 or
    /// -1 gives null.
    /// </summary>
    public ITheme this[int index]
    {
      get
      {
        int count;

        count = this.Count;

        if (index < 0 || index >= count)
        {
          return null;
        }

        return _innerList.Values[index];
      }
    }

    #endregion

    #region Public Methods

    public bool Contains(string name)
    {
      return _innerList.ContainsKey(name);
    }

    public IEnumerator<ITheme> GetEnumerator()
    {
      foreach (KeyValuePair<string, ITheme> theme in _innerList)
      {
        yield return theme.Value;
      }
    }

    public void RegisterTheme(ITheme theme)
    {
      _innerList.Add(theme.Name, theme);
    }

    public bool TryGetValue(string name, out ITheme value)
    {
      return _innerList.TryGetValue(name, out value);
    }

    #endregion

    #region Explicit Interface Methods

    IEnumerator IEnumerable.GetEnumerator()
    {
      return this.GetEnumerator();
    }

    protected virtual void OnActiveThemeChanged(EventArgs e)
    {

      EventHandler handler;

      // Copied to a local so the null check and the call use the same delegate even if a handler
      // is removed concurrently.
      handler = this._activeThemeChanged;

      if (handler != null)
      {
        handler(this, e);
      }

    }

    #endregion
  }
}
