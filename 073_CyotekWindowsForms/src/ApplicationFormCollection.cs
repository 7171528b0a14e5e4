/*
 * Keeps one shared, read-only list of open forms and raises events when forms are added or
 * removed. Outside callers can only read it; the mutating IList members throw
 * NotSupportedException. The internal AddForm and RemoveForm are the only members that change the
 * list, and each raises FormLoaded or FormClosed. Reads and writes of the list take the static
 * SyncRoot lock, while event subscription uses lock-free compare-and-swap loops on the backing
 * delegates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace Cyotek.Windows.Forms
{
  public sealed class ApplicationFormCollection : IList<Form>
  {
    #region Fields

    /// <summary>
    /// Lock object taken around list reads and writes below; being static and internal, it is
    /// shared across the whole assembly.
    /// </summary>
    internal static object SyncRoot = new object();

    /// <summary>
    /// The single instance returned by Forms; the private constructor stops any other instance
    /// being created.
    /// </summary>
    private static readonly ApplicationFormCollection _forms = new ApplicationFormCollection();

    private readonly List<Form> _list;

    /// <summary>
    /// Backing delegate for FormClosed, replaced only as a whole by the accessors and read once per
    /// raise.
    /// </summary>
    private EventHandler<FormEventArgs> _formClosed;

    private EventHandler<FormEventArgs> _formLoaded;

    #endregion

    #region Constructors

    private ApplicationFormCollection()
    {
      _list = new List<Form>();
    }

    #endregion

    #region Events

    public event EventHandler<FormEventArgs> FormClosed
    {
      // Retry loop: combine the handler into a snapshot of the field, then publish only if the
      // field still holds that snapshot. If another thread subscribed in between, CompareExchange
      // returns the newer delegate and the loop combines again from it, so neither handler is
      // lost.
      add
      {
        EventHandler<FormEventArgs> handler;
        EventHandler<FormEventArgs> initialValue = _formClosed;
        EventHandler<FormEventArgs> comparand;
        do
        {
          comparand = initialValue;
          handler = (EventHandler<FormEventArgs>) Delegate.Combine(comparand, value);
          initialValue = Interlocked.CompareExchange(ref _formClosed, handler, comparand);
        } while (initialValue != comparand);
      }

      remove
      {
        EventHandler<FormEventArgs> handler;
        EventHandler<FormEventArgs> initialValue = _formClosed;
        EventHandler<FormEventArgs> comparand;
        do
        {
          comparand = initialValue;
          // Removing the last handler makes Delegate.Remove return null, leaving the field null so
          // OnFormClosed skips the call.
          handler = (EventHandler<FormEventArgs>) Delegate.Remove(comparand, value);
          initialValue = Interlocked.CompareExchange(ref _formClosed, handler, comparand);
        } while (initialValue != comparand);
      }
    }

    public event EventHandler<FormEventArgs> FormLoaded
    {
      // Same compare-and-swap loop as FormClosed, applied to _formLoaded.
      add
      {
        EventHandler<FormEventArgs> handler;
        EventHandler<FormEventArgs> initialValue = _formLoaded;
        EventHandler<FormEventArgs> comparand;
        do
        {
          comparand = initialValue;
          handler = (EventHandler<FormEventArgs>) Delegate.Combine(comparand, value);
          initialValue = Interlocked.CompareExchange(ref _formLoaded, handler, comparand);
        } while (initialValue != comparand);
      }

      remove
      {
        EventHandler<FormEventArgs> handler;
        EventHandler<FormEventArgs> initialValue = _formLoaded;
        EventHandler<FormEventArgs> comparand;
        do
        {
          comparand = initialValue;
          handler = (EventHandler<FormEventArgs>) Delegate.Remove(comparand, value);
          initialValue = Interlocked.CompareExchange(ref _formLoaded, handler, comparand);
        } while (initialValue != comparand);
      }
    }

    #endregion

    #region Public Static Properties

    public static ApplicationFormCollection Forms => _forms;

    #endregion

    #region Public Properties

    public int Count
    {
      get
      {
        lock (SyncRoot)
        {
          return _list.Count;
        }
      }
    }

    /// <summary>
    /// Finds the first form in list order whose Name matches, ignoring case with ordinal
    /// comparison. A null name or no match returns null rather than throwing.
    /// </summary>
    public Form this[string name]
    {
      get
      {
        if (name != null)
        {
          lock (SyncRoot)
          {
            foreach (Form form in _list)
            {
              if (string.Equals(form.Name, name, StringComparison.OrdinalIgnoreCase))
              {
                return form;
              }
            }
          }
        }

        return null;
      }
    }

    /// <summary>
    /// An index outside 0..Count-1 makes List&lt;T&gt; throw ArgumentOutOfRangeException.
    /// </summary>
    public Form this[int index]
    {
      get
      {
        lock (SyncRoot)
        {
          return _list[index];
        }
      }
    }

    #endregion

    #region Explicitly Implemented Interface Properties

    int ICollection<Form>.Count => this.Count;

    /// <summary>
    /// Tells interface callers the collection is read-only, which matches the mutators below
    /// throwing NotSupportedException.
    /// </summary>
    bool ICollection<Form>.IsReadOnly => true;

    Form IList<Form>.this[int index]
    {
      get => this[index];
      set => throw new NotSupportedException();
    }

    #endregion

    #region Private Properties

    private System.Collections.Generic.List<Form> List => _list;

    #endregion

    #region Public Methods

    public bool Contains(Form form)
    {
      lock (SyncRoot)
      {
        return _list.Contains(form);
      }
    }

    public void CopyTo(Form[] array, int arrayIndex)
    {
      lock (SyncRoot)
      {
        _list.CopyTo(array, arrayIndex);
      }
    }

    public IEnumerator<Form> GetEnumerator()
    {
      return _list.GetEnumerator();
    }

    public int IndexOf(Form item)
    {
      lock (SyncRoot)
      {
        return _list.IndexOf(item);
      }
    }

    #endregion

    #region Explicitly Implemented Interface Methods

    void ICollection<Form>.Add(Form item)
    {
      throw new NotSupportedException();
    }

    void ICollection<Form>.Clear()
    {
      throw new NotSupportedException();
    }

    bool ICollection<Form>.Contains(Form item)
    {
      return this.Contains(item);
    }

    void ICollection<Form>.CopyTo(Form[] array, int arrayIndex)
    {
      this.CopyTo(array, arrayIndex);
    }

    IEnumerator<Form> IEnumerable<Form>.GetEnumerator()
    {
      return this.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return this.GetEnumerator();
    }

    int IList<Form>.IndexOf(Form item)
    {
      return this.IndexOf(item);
    }

    void IList<Form>.Insert(int index, Form item)
    {
      throw new NotSupportedException();
    }

    bool ICollection<Form>.Remove(Form item)
    {
      throw new NotSupportedException();
    }

    void IList<Form>.RemoveAt(int index)
    {
      throw new NotSupportedException();
    }

    #endregion

    #region Internal Methods

    /// <summary>
    /// The form is appended before FormLoaded is raised, and both happen under the lock, so
    /// handlers already see the form in the list. List.Add accepts duplicates, so adding the same
    /// form twice stores it twice.
    /// </summary>
    internal void AddForm(Form form)
    {
      lock (SyncRoot)
      {
        _list.Add(form);

        this.OnFormLoaded(new FormEventArgs(form));
      }
    }

    internal void RemoveForm(Form form)
    {
      lock (SyncRoot)
      {
        // List.Remove drops only the first occurrence and does nothing if the form is absent.
        // FormClosed is raised either way.
        _list.Remove(form);

        this.OnFormClosed(new FormEventArgs(form));
      }
    }

    #endregion

    #region Event Invocators

    private void OnFormClosed(FormEventArgs e)
    {
      // Copying the field into a local means a handler removed on another thread after the null
      // check cannot cause a null invocation here.
      EventHandler<FormEventArgs> handler = _formClosed;

      if (handler != null)
      {
        handler(this, e);
      }
    }

    private void OnFormLoaded(FormEventArgs e)
    {
      // Same local-copy pattern as OnFormClosed.
      EventHandler<FormEventArgs> handler = _formLoaded;

      if (handler != null)
      {
        handler(this, e);
      }
    }

    #endregion
  }
}
