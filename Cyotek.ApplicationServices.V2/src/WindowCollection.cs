/*
 * Holds tool windows keyed by window name and runs their open and close steps, either of which a
 * handler can cancel through the shared WindowCancelEventArgs. The application's opening, opened,
 * closing and closed notifications are raised only when this instance is the application's own
 * Windows collection. Any other instance adds silently and closes with just the window's own
 * closing and closed calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// The tool windows open in an application (or owned by a document), keyed by window name.
  /// </summary>
  public class WindowCollection : ComponentCollection<string, IWindow>, IWindows
  {
    #region Constructors

    public WindowCollection(IApplication application)
      : base(StringComparer.OrdinalIgnoreCase, application)
    {
    }

    #endregion

    #region Methods

    /// <summary>
    /// The window is returned even when an opening handler cancels the add, so it may not be in the
    /// collection.
    /// </summary>
    public IWindow Add(Guid typeId)
    {
      IWindow window;

      window = this.Create(typeId);
      this.Add(window);

      return window;
    }

    public IWindow Add(string typeId)
    {
      return this.Add(new Guid(typeId));
    }

    public virtual void Add(IWindow window)
    {
      if (window == null)
      {
        throw new ArgumentNullException(nameof(window));
      }

      // A window already held is skipped: no notifications and no second entry.
      if (!this.Contains(window))
      {
        IApplication application;
        bool underlyingCollection;
        WindowCancelEventArgs e;

        application = this.Application;
        // Set before the opening notification so handlers see it; it stays set even if the add is
        // cancelled.
        window.Application = application;
        underlyingCollection = this == application.Windows;
        e = new WindowCancelEventArgs(window);

        if (underlyingCollection)
        {
          application.NotifyWindowOpening(e);
        }

        if (!e.Cancel)
        {
          this.AddItem(window);

          if (underlyingCollection)
          {
            application.NotifyWindowOpened(new WindowEventArgs(window));
          }
        }
      }
    }

    /// <summary>
    /// Returns true when closed. The window is asked only if the application did not cancel. After
    /// that, the host is closed, disposed and cleared, and the window is disposed and removed
    /// before the closed notifications, so their handlers get a disposed window.
    /// </summary>
    public bool Close(IWindow window)
    {
      IApplication application;
      bool underlyingCollection;
      WindowCancelEventArgs e;

      if (window == null)
      {
        throw new ArgumentNullException(nameof(window));
      }

      application = this.Application;
      underlyingCollection = this == application.Windows;
      e = new WindowCancelEventArgs(window);

      if (underlyingCollection)
      {
        application.NotifyWindowClosing(e);
      }

      if (!e.Cancel)
      {
        window.NotifyClosing(e);
      }

      if (!e.Cancel)
      {
        if (window.Host != null)
        {
          window.Host.Close();
          window.Host.Dispose();
          window.Host = null;
        }

        window.Dispose();
        this.RemoveItem(window);
        window.NotifyClosed(EventArgs.Empty);

        if (underlyingCollection)
        {
          application.NotifyWindowClosed(new WindowEventArgs(window));
        }
      }

      return !e.Cancel;
    }

    public bool Close(IEnumerable<IWindow> windows)
    {
      // A snapshot, because each close removes from this collection, which CloseAll passes in; the
      // first cancel stops the loop, and windows already closed stay closed.
      foreach (IWindow window in windows.ToList())
      {
        if (!this.Close(window))
        {
          return false;
        }
      }

      return true;
    }

    public bool CloseAll()
    {
      return this.Close(this.ToList());
    }

    public IWindow Create(Guid typeId)
    {
      IWindowDefinition definition;
      IWindow window;

      definition = this.Application.Configuration.WindowRegistry[typeId];
      window = ApplicationSupport.CreateInstance<IWindow>(definition.Type, this.Application);
      WindowComponentExtensions.ApplyDefinition(window, definition);

      return window;
    }

    public IWindow Create(string typeId)
    {
      return this.Create(new Guid(typeId));
    }

    protected override string GetKeyForItem(IWindow item)
    {
      return item.Name;
    }

    #endregion
  }
}
