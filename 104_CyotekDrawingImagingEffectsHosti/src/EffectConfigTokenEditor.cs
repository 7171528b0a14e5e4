/*
 * Base user control for an effect's configuration UI, linking an effect to an IEffectEditorHost.
 * It implements IEffectEditor explicitly and forwards each call to a protected virtual method, so
 * subclasses customise Initialize, Apply, UpdateToken and ValidateToken without re-implementing
 * the interface. Its events live in the control's Events list under static key objects. The Host
 * setter moves the PreviewImageChanged subscription from the old host to the new one, so the
 * host's preview changes are re-raised as this control's own event.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Cyotek.Drawing.Imaging.Effects.Hosting
{
  [ToolboxItem(false)]
  public partial class EffectConfigTokenEditor : UserControl, IEffectEditor
  {
    #region Fields

    /// <summary>
    /// Each static key object identifies one event's handler list in Events; the key is shared by
    /// all instances, while each control keeps its own handler list.
    /// </summary>
    private static readonly object _eventEffectChanged = new object();

    private static readonly object _eventHostChanged = new object();

    private static readonly object _eventPreviewImageChanged = new object();

    private Effect _effect;

    private IEffectEditorHost _host;

    #endregion

    #region Events

    [Category("Property Changed")]
    public event EventHandler EffectChanged
    {
      add { this.Events.AddHandler(_eventEffectChanged, value); }
      remove { this.Events.RemoveHandler(_eventEffectChanged, value); }
    }

    [Category("Property Changed")]
    public event EventHandler HostChanged
    {
      add { this.Events.AddHandler(_eventHostChanged, value); }
      remove { this.Events.RemoveHandler(_eventHostChanged, value); }
    }

    [Category("Property Changed")]
    public event EventHandler PreviewImageChanged
    {
      add { this.Events.AddHandler(_eventPreviewImageChanged, value); }
      remove { this.Events.RemoveHandler(_eventPreviewImageChanged, value); }
    }

    #endregion

    #region Constructors

    public EffectConfigTokenEditor()
    {
      this.InitializeComponent();
    }

    #endregion

    #region Properties

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual Effect Effect
    {
      get { return _effect; }
      set
      {
        // Assigning the effect already held raises no EffectChanged.
        if (_effect != value)
        {
          _effect = value;

          this.OnEffectChanged(EventArgs.Empty);
        }
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual IEffectEditorHost Host
    {
      get { return _host; }
      set
      {
        if (_host != value)
        {
          // Detaches from the previous host so that it stops forwarding preview changes to this
          // control.
          if (_host != null)
          {
            _host.PreviewImageChanged -= this.PreviewImageChangedHandler;
          }

          _host = value;

          if (_host != null)
          {
            _host.PreviewImageChanged += this.PreviewImageChangedHandler;
          }

          this.OnHostChanged(EventArgs.Empty);
        }
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual EffectLayoutHint LayoutHint
    {
      get { return EffectLayoutHint.Default; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual Image PreviewImage
    {
      // Reads through the host, so Host must be assigned before this is used.
      get { return _host.PreviewImage; }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Empty hooks where the base keeps no token state; subclasses read token values in Initialize
    /// and write them back in Apply.
    /// </summary>
    protected virtual void Apply(EffectConfigToken token)
    {
    }

    protected virtual void Initialize(EffectConfigToken token)
    {
    }

    protected virtual void OnEffectChanged(EventArgs e)
    {
      EventHandler handler;

      handler = (EventHandler)this.Events[_eventEffectChanged];
      handler?.Invoke(this, e);
    }

    protected virtual void OnHostChanged(EventArgs e)
    {
      EventHandler handler;

      handler = (EventHandler)this.Events[_eventHostChanged];
      handler?.Invoke(this, e);
    }

    protected virtual void OnPreviewImageChanged(EventArgs e)
    {
      EventHandler handler;

      handler = (EventHandler)this.Events[_eventPreviewImageChanged];
      handler?.Invoke(this, e);
    }

    protected virtual void UpdateToken()
    {
      // Does nothing when no host is attached.
      _host?.TokenUpdated();
    }

    protected virtual bool ValidateToken(bool silent)
    {
      // Valid only when a host is attached; the silent flag is not consulted here.
      return _host != null;
    }

    private void PreviewImageChangedHandler(object sender, EventArgs e)
    {
      this.OnPreviewImageChanged(e);
    }

    /// <summary>
    /// These explicit interface members route to the virtual methods, so the host reaches the
    /// overrides in derived editors.
    /// </summary>
    void IEffectEditor.Apply(EffectConfigToken token)
    {
      this.Apply(token);
    }

    void IEffectEditor.Initialize(EffectConfigToken token)
    {
      this.Initialize(token);
    }

    void IEffectEditor.UpdateToken()
    {
      this.UpdateToken();
    }

    bool IEffectEditor.ValidateToken(bool silent)
    {
      return this.ValidateToken(silent);
    }

    #endregion
  }
}
