/*
 * Renders template content through Razor, keeping one started host per template and reusing it on
 * later runs. RunTemplate raises CompilingTemplate and creates and caches the host on first use.
 * It then renders the template's content against the owner of its collection and raises
 * CompiledTemplate whether or not rendering succeeded. A change to a template's Content restarts
 * its cached host, and disposing stops every cached host.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using Cyotek.RazorHosting.HostContainers;

namespace Cyotek.Slicr
{
  public class TemplateRunner : IDisposable
  {
    #region Fields

    private static TemplateRunner _instance;

    /// <summary>
    /// Keyed by template reference. Entries are added on first run and never removed, so a template
    /// keeps its host until the runner is disposed.
    /// </summary>
    private readonly IDictionary<Template, RazorStringHostContainer<SlicrRazorTemplateBase>> _instances;

    private EventHandler<TemplateEventArgs> _compiled;

    private EventHandler<TemplateEventArgs> _compiling;

    private bool _disposed;

    #endregion

    #region Constructors

    public TemplateRunner()
    {
      _instances = new Dictionary<Template, RazorStringHostContainer<SlicrRazorTemplateBase>>();
    }

    ~TemplateRunner()
    {
      this.Dispose(false);
    }

    #endregion

    #region Public Events

    public event EventHandler<TemplateEventArgs> CompiledTemplate
    {
      add
      {
        EventHandler<TemplateEventArgs> handler;
        EventHandler<TemplateEventArgs> original;
        EventHandler<TemplateEventArgs> newHandler;

        // Lock-free subscribe: the combined delegate is built from a snapshot, and the loop
        // retries if another thread replaced _compiled in between, comparing CompareExchange's
        // return value with the snapshot.
        handler = _compiled;

        do
        {
          original = handler;
          newHandler = (EventHandler<TemplateEventArgs>)Delegate.Combine(original, value);

          handler = Interlocked.CompareExchange(ref _compiled, newHandler, original);
        } while (handler != original);
      }
      remove
      {
        EventHandler<TemplateEventArgs> handler;
        EventHandler<TemplateEventArgs> original;
        EventHandler<TemplateEventArgs> newHandler;

        handler = _compiled;

        do
        {
          original = handler;
          newHandler = (EventHandler<TemplateEventArgs>)Delegate.Remove(original, value);

          handler = Interlocked.CompareExchange(ref _compiled, newHandler, original);
        } while (handler != original);
      }
    }
    public event EventHandler<TemplateEventArgs> CompilingTemplate
    {
      add
      {
        EventHandler<TemplateEventArgs> handler;
        EventHandler<TemplateEventArgs> original;
        EventHandler<TemplateEventArgs> newHandler;

        // Same compare-and-swap retry as CompiledTemplate, applied to _compiling.
        handler = _compiling;

        do
        {
          original = handler;
          newHandler = (EventHandler<TemplateEventArgs>)Delegate.Combine(original, value);

          handler = Interlocked.CompareExchange(ref _compiling, newHandler, original);
        } while (handler != original);
      }
      remove
      {
        EventHandler<TemplateEventArgs> handler;
        EventHandler<TemplateEventArgs> original;
        EventHandler<TemplateEventArgs> newHandler;

        handler = _compiling;

        do
        {
          original = handler;
          newHandler = (EventHandler<TemplateEventArgs>)Delegate.Remove(original, value);

          handler = Interlocked.CompareExchange(ref _compiling, newHandler, original);
        } while (handler != original);
      }
    }

    #endregion

    #region Public Properties

    public static TemplateRunner Instance
    {
      get
      {
        // Created on first access; later reads return the same runner.
        if (_instance == null)
        {
          _instance = new TemplateRunner();
        }

        return _instance;
      }
    }

    public bool IsDisposed
    {
      get { return _disposed; }
      private set { _disposed = value; }
    }

    #endregion

    #region Methods

    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }

    public string RunTemplate(Template template)
    {
      string result;

      this.OnCompilingTemplate(new TemplateEventArgs(template));

      if (!_instances.TryGetValue(template, out RazorStringHostContainer<SlicrRazorTemplateBase> host))
      {
        host = new RazorStringHostContainer<SlicrRazorTemplateBase>
        {
          UseAppDomain = false
        };

        // The host is started and cached before CyotekMath, Rectangle and SlicrProject are
        // registered as references for template code.
        host.Start();

        _instances.Add(template, host);

        host.AddReference(typeof(CyotekMath));
        host.AddReference(typeof(Rectangle));
        host.AddReference(typeof(SlicrProject));

        // Subscribed only once, when the host is created, so Content edits restart that same host
        // instead of adding handlers.
        template.PropertyChanged += this.Template_PropertyChanged;
      }

      try
      {
        // The model is template.Parent.Owner, so the template must belong to a TemplateCollection.
        // A null result means rendering failed, and the host's ErrorMessage becomes the exception
        // message along with the template's Id.
        result = host.RenderTemplate(template.Content, template.Parent.Owner);

        if (result == null)
        {
          throw new TemplateRunnerException(template.Id, host.ErrorMessage);
        }
      }
      finally
      {
        // Raised in finally, so listeners get CompiledTemplate even when rendering throws or
        // returns null.
        this.OnCompiledTemplate(new TemplateEventArgs(template));
      }

      return result;
    }

    protected virtual void Dispose(bool disposing)
    {
      if (!this.IsDisposed)
      {
        // Hosts are stopped only on explicit Dispose; the finalizer path skips them and just marks
        // the runner disposed.
        if (disposing)
        {
          if (_instances != null)
          {
            foreach (KeyValuePair<Template, RazorStringHostContainer<SlicrRazorTemplateBase>> pair in _instances)
            {
              pair.Value.Stop();
            }
          }
        }

        this.IsDisposed = true;
      }
    }

    protected virtual void OnCompiledTemplate(TemplateEventArgs e)
    {
      EventHandler<TemplateEventArgs> handler;

      // Copying the field first means a concurrent unsubscribe cannot change it between the null
      // check and the call.
      handler = _compiled;

      handler?.Invoke(this, e);
    }

    protected virtual void OnCompilingTemplate(TemplateEventArgs e)
    {
      EventHandler<TemplateEventArgs> handler;

      handler = _compiling;

      handler?.Invoke(this, e);
    }

    #endregion

    #region Event handlers

    private void Template_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // The name is compared case-insensitively. The sender is always a template that has already
      // run, since this handler is attached only after its host is cached.
      if (e.PropertyName.ToLowerInvariant() == "content")
      {
        _instances[(Template)sender].Restart();
      }
    }

    #endregion
  }
}
