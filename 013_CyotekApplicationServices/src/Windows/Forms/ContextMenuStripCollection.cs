/*
 * Holds a form's context menus as a list of CommandContextMenuStrip items exposed as IMenu,
 * creating strips on Add and disposing them when they are removed. MenuAdded and MenuRemoved
 * handlers live in an EventHandlerList that is created lazily and keyed by two static objects.
 * Lookups differ in what they match: the string indexer and Remove compare Text, while IndexOf and
 * Contains compare Name. Every removal goes through RemoveMenu. Dispose sets a flag before
 * clearing, so the menus are disposed without raising MenuRemoved.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  public class ContextMenuStripCollection : IMenuCollection, IEnumerable<IMenu>, IDisposable
  {
    #region Instance Fields

    /// <summary>
    /// Only the identity of these keys matters; being static, they are shared by every instance.
    /// </summary>
    private static readonly object _menuAdded = new Object();

    private static readonly object _menuRemoved = new Object();

    private readonly List<ContextMenuStrip> _menus;

    private EventHandlerList _events;

    private bool _isDisposed;

    private Form _owner;

    #endregion

    #region Constructors

    public ContextMenuStripCollection(Form form)
    {
      this.Form = form;
      _menus = new List<ContextMenuStrip>();
    }

    #endregion
    #region Instance Properties

    /// <summary>
    /// Only the add accessors go through this property. The raise and remove paths read _events
    /// directly, so they never allocate the list.
    /// </summary>
    protected EventHandlerList Events
    {
      get
      {
        EventHandlerList events;

        events = _events;

        if (events == null)
        {
          _events = events = new EventHandlerList();
        }

        return events;
      }
    }

    protected Form Form
    {
      get { return _owner; }
      set { _owner = value; }
    }

    #endregion

    #region Instance Methods

    /// <summary>
    /// Does nothing until a handler has been added, because _events is still null.
    /// </summary>
    protected virtual void OnMenuAdded(MenuEventArgs e)
    {
      if (_events != null)
      {
        EventHandler<MenuEventArgs> handler;

        handler = (EventHandler<MenuEventArgs>)_events[_menuAdded];

        if (handler != null)
        {
          handler(this, e);
        }
      }
    }

    protected virtual void OnMenuRemoved(MenuEventArgs e)
    {
      if (_events != null)
      {
        EventHandler<MenuEventArgs> handler;

        handler = (EventHandler<MenuEventArgs>)_events[_menuRemoved];

        if (handler != null)
        {
          handler(this, e);
        }
      }
    }

    /// <summary>
    /// The strip is removed from the list before MenuRemoved is raised, so handlers see the
    /// collection without it. It is disposed only after the handlers return, so they can still read
    /// its properties.
    /// </summary>
    private void RemoveMenu(ContextMenuStrip contextMenuStrip)
    {
      List<ContextMenuStrip> menus;
      int index;

      menus = _menus;
      index = _menus.IndexOf(contextMenuStrip);

      menus.RemoveAt(index);

      if (!_isDisposed)
      {
        this.OnMenuRemoved(new MenuEventArgs((IMenu)contextMenuStrip));
      }

      contextMenuStrip.Dispose();
    }

    #endregion

    #region IDisposable Members

    public void Dispose()
    {
      // The flag is set before Clear so that RemoveMenu skips MenuRemoved during teardown.
      _isDisposed = true;
      this.Clear();
    }

    #endregion

    #region IMenuCollection Members

    [Category("Action")]
    public event EventHandler<MenuEventArgs> MenuAdded
    {
      add { this.Events.AddHandler(_menuAdded, value); }
      remove
      {
        EventHandlerList events;

        events = _events;

        if (events != null)
        {
          events.RemoveHandler(_menuAdded, value);
        }
      }
    }

    [Category("Action")]
    public event EventHandler<MenuEventArgs> MenuRemoved
    {
      add { this.Events.AddHandler(_menuRemoved, value); }
      remove
      {
        EventHandlerList events;

        events = _events;

        if (events != null)
        {
          events.RemoveHandler(_menuRemoved, value);
        }
      }
    }

    /// <summary>
    /// Uses a linear, ordinal comparison on Text; returns the first match, or null when none
    /// matches.
    /// </summary>
    public IMenu this[string text]
    {
      get
      {
        IMenu menu;

        menu = null;

        foreach (ContextMenuStrip contextMenuStrip in _menus)
        {
          if (contextMenuStrip.Text == text)
          {
            menu = (IMenu)contextMenuStrip;
            break;
          }
        }

        return menu;
      }
    }

    public IMenu this[int index]
    {
      get { return (IMenu)_menus[index]; }
    }

    /// <summary>
    /// The name is text with its mnemonic removed by RemoveMnemonic, while Text keeps the original
    /// string.
    /// </summary>
    public IMenu Add(string text)
    {
      return this.Add(text.RemoveMnemonic(), text);
    }

    public IMenu Add(string name, string text)
    {
      ContextMenuStrip menu;

      menu = new CommandContextMenuStrip();

      _menus.Add(menu);

      // Handlers receive the menu before its Name and Text are assigned.
      this.OnMenuAdded(new MenuEventArgs((IMenu)menu));

      menu.Name = name;
      menu.Text = text;

      return (IMenu)menu;
    }

    /// <summary>
    /// Each pass removes index 0 through RemoveMenu, which disposes the strip; the loop stops once
    /// the list is empty, so an empty collection is a no-op.
    /// </summary>
    public void Clear()
    {
      while (_menus.Count > 0)
      {
        ContextMenuStrip contextMenuStrip;

        contextMenuStrip = _menus[0];

        this.RemoveMenu(contextMenuStrip);
      }
    }

    /// <summary>
    /// The non-generic enumerator delegates to the explicit IEnumerable&lt;IMenu&gt; implementation
    /// below.
    /// </summary>
    public IEnumerator GetEnumerator()
    {
      return ((IEnumerable<IMenu>)this).GetEnumerator();
    }

    /// <summary>
    /// Removes only the first strip whose Text equals menu.Text; if nothing matches, the call does
    /// nothing.
    /// </summary>
    public void Remove(IMenu menu)
    {
      for (int i = 0; i < _menus.Count; i++)
      {
        ContextMenuStrip contextMenuStrip;

        contextMenuStrip = _menus[i];

        if (contextMenuStrip.Text == menu.Text)
        {
          this.RemoveMenu(contextMenuStrip);

          break;
        }
      }
    }

    public void RemoveAt(int index)
    {
      // An index outside 0..Count-1 throws ArgumentOutOfRangeException from the list indexer.
      this.Remove(this[index]);
    }

    #endregion
    #region IMenuCollection Interface

    bool IMenuCollection.Contains(string text)
    {
      return ((IMenuCollection)this).IndexOf(text) != -1;
    }

    IEnumerator<IMenu> IEnumerable<IMenu>.GetEnumerator()
    {
      foreach (ContextMenuStrip menu in this._menus)
      {
        object item;

        item = menu;

        // Only strips that implement IMenu are yielded.
        if (item is IMenu)
        {
          yield return (IMenu)item;
        }
      }
    }

    /// <summary>
    /// Compares Name, not Text, and returns -1 when nothing matches, which is the value Contains
    /// tests for.
    /// </summary>
    int IMenuCollection.IndexOf(string text)
    {
      int result;

      result = -1;

      for (int i = 0; i < _menus.Count; i++)
      {
        if (_menus[i].Name == text)
        {
          result = i;
          break;
        }
      }

      return result;
    }

    #endregion

    #region IMenuCollection Members

    public int Count
    {
      get { return _menus.Count; }
    }

    #endregion
  }
}
