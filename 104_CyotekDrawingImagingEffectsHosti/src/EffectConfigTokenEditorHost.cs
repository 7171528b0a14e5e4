/*
 * Hosts an effect's configuration editor beside a live preview of that effect applied to a source
 * image. Setting Effect builds a fresh token and, when the effect has configuration, an editor
 * control that is docked into the split panel chosen by Orientation. The editor reports changes
 * through TokenUpdated. Preview requests are debounced: each request stamps a time and raises a
 * flag, and the timer starts the background worker only when it is idle and more than 100 ms have
 * passed since the last request. The worker runs the effect, and the completion handler swaps in
 * the new bitmap. A preset command bar loads, saves and resets tokens as JSON files kept in a
 * folder for each effect type.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Cyotek.ExceptionHandler;
using Cyotek.Windows.Forms;
using Cyotek.Windows.Forms.Editors.Imaging;

namespace Cyotek.Drawing.Imaging.Effects.Hosting
{
  public class EffectConfigTokenEditorHost : UserControl, IEffectEditorHost
  {
    #region Constants

    /// <summary>
    /// These are keys into the control's Events list. Each event stores its handlers under its own
    /// key object, so no two events may share a key.
    /// </summary>
    private static readonly object _eventAutoFitChanged = new object();

    private static readonly object _eventEffectChanged = new object();

    private static readonly object _eventOrientationChanged = new object();

    private static readonly object _eventPreviewImageChanged = new object();

    private static readonly object _eventPreviewUpdated = new object();

    #endregion

    #region Fields

    /// <summary>
    /// Used only from backgroundWorker_DoWork, so the effect runs off the UI thread.
    /// </summary>
    private readonly EffectProcessor _effectProcessor;

    private bool _autoFit;

    /// <summary>
    /// A new source is created at the start of each worker run and disposed when that run ends.
    /// </summary>
    private CancellationTokenSource _cancellationToken;

    /// <summary>
    /// When true, requests wait for the timer instead of running at once.
    /// </summary>
    private bool _delayUpdates;

    private IEffectEditor _editor;

    private Effect _effect;

    /// <summary>
    /// Raw output of the last completed preview run, exposed through EffectData.
    /// </summary>
    private ImageData _effectData;

    /// <summary>
    /// Bitmap built from _effectData and owned by this control. DisposePreview disposes it before
    /// it is replaced or dropped.
    /// </summary>
    private Image _effectPreviewImage;

    private EffectConfigToken _effectToken;

    /// <summary>
    /// Set when the preview control explicitly asks for an update, so one run can go ahead even
    /// with AutoPreview off.
    /// </summary>
    private bool _forceUpdate;

    /// <summary>
    /// Time of the latest preview request. UpdatePreview waits until more than 100 ms have passed
    /// since this time.
    /// </summary>
    private DateTime _lastReset;

    private Orientation _orientation;

    private Image _previewImage;

    /// <summary>
    /// Pending-request flag. UpdatePreview clears it when it takes the request.
    /// </summary>
    private bool _updatedRequested;

    private IContainer components;

    private ImagePreviewControl imagePreviewControl;

    private Cyotek.Windows.Forms.SplitContainer splitContainer;

    private BackgroundWorker backgroundWorker;

    private System.Windows.Forms.Timer updateTimer;

    private Label infoLabel;

    private PresetCommandBar presetCommandBar;

    #endregion

    #region Constructors

    public EffectConfigTokenEditorHost()
    {
      this.InitializeComponent();

      // Updates start out deferred, so a burst of token edits becomes one background run started
      // by the timer.
      this.DelayUpdates = true;
      _effectProcessor = new EffectProcessor();

      // Lets a message about an invalid token be painted over the preview. Dispose removes this
      // handler.
      this.imagePreviewControl.PreviewImageBox.Paint += this.PreviewImageBox_Paint;
    }

    #endregion

    #region Events

    [Category("Property Changed")]
    public event EventHandler AutoFitChanged
    {
      // Handlers live in the component's shared Events list instead of in delegate fields. Each
      // event below follows the same pattern with its own key.
      add => this.Events.AddHandler(_eventAutoFitChanged, value);
      remove => this.Events.RemoveHandler(_eventAutoFitChanged, value);
    }

    [Category("Property Changed")]
    public event EventHandler EffectChanged
    {
      add => this.Events.AddHandler(_eventEffectChanged, value);
      remove => this.Events.RemoveHandler(_eventEffectChanged, value);
    }

    [Category("Property Changed")]
    public event EventHandler OrientationChanged
    {
      add => this.Events.AddHandler(_eventOrientationChanged, value);
      remove => this.Events.RemoveHandler(_eventOrientationChanged, value);
    }

    [Category("Property Changed")]
    public event EventHandler PreviewImageChanged
    {
      add => this.Events.AddHandler(_eventPreviewImageChanged, value);
      remove => this.Events.RemoveHandler(_eventPreviewImageChanged, value);
    }

    [Category("Action")]
    public event EventHandler<PreviewUpdatedEventArgs> PreviewUpdated
    {
      add => this.Events.AddHandler(_eventPreviewUpdated, value);
      remove => this.Events.RemoveHandler(_eventPreviewUpdated, value);
    }

    #endregion

    #region Properties

    [Category("Behavior")]
    [DefaultValue(false)]
    public virtual bool AutoFit
    {
      get => _autoFit;
      set
      {
        if (_autoFit != value)
        {
          _autoFit = value;
          this.OnAutoFitChanged(EventArgs.Empty);
        }
      }
    }

    [Category("Behavior")]
    [DefaultValue(true)]
    public bool DelayUpdates
    {
      get => _delayUpdates;
      set => _delayUpdates = value;
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Panel EditorContainer => this.Orientation == Orientation.Horizontal ? this.splitContainer.Panel2 : this.splitContainer.Panel1;

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual Effect Effect
    {
      get => _effect;
      set
      {
        // This is a reference comparison, so assigning the same effect again rebuilds neither the
        // editor nor the token.
        if (_effect != value)
        {
          _effect = value;
          this.OnEffectChanged(EventArgs.Empty);
        }
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ImageData EffectData => _effectData;

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public EffectConfigToken EffectToken => _effectToken;

    [Category("Appearance")]
    [DefaultValue(typeof(Orientation), "Horizontal")]
    public virtual Orientation Orientation
    {
      get => _orientation;
      set
      {
        if (_orientation != value)
        {
          _orientation = value;
          this.OnOrientationChanged(EventArgs.Empty);
        }
      }
    }

    [Category("Appearance")]
    [DefaultValue(typeof(Image), null)]
    public virtual Image PreviewImage
    {
      get => _previewImage;
      set
      {
        if (_previewImage != value)
        {
          // OnPreviewImageChanged pushes the new image to the preview control and queues a preview
          // run.
          _previewImage = value;
          this.OnPreviewImageChanged(EventArgs.Empty);
        }
      }
    }

    #endregion

    #region Methods

    public void Apply()
    {
      // Copies the editor's current values into the live token. With no editor, the token is left
      // unchanged.
      _editor?.Apply(_effectToken);
    }

    public bool ValidateToken()
    {
      // With no editor, the token counts as valid.
      return _editor?.ValidateToken(false) ?? true;
    }

    void IEffectEditorHost.ModalValidationError(object propertyHost, string message)
    {
      // The interface passes any object as the host. Values that are not Controls are ignored, so
      // no message appears for them.
      if (propertyHost is Control control)
      {
        this.ModalValidationError(control, message);
      }
    }

    void IEffectEditorHost.ModalValidationError(bool silent, object propertyHost, string message)
    {
      if (propertyHost is Control control)
      {
        this.ModalValidationError(silent, control, message);
      }
    }

    void IEffectEditorHost.TokenUpdated()
    {
      this.TokenUpdated();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // The paint handler is removed first so it can't run while the editor and preview are
        // being torn down.
        this.imagePreviewControl.PreviewImageBox.Paint -= this.PreviewImageBox_Paint;
        this.components?.Dispose();
        this.DisposeEditor();
        this.DisposePreview();
      }

      base.Dispose(disposing);
    }

    protected virtual void ModalValidationError(Control control, string message)
    {
      this.ModalValidationError(false, control, message);
    }

    protected virtual void ModalValidationError(bool silent, Control control, string message)
    {
      // When silent is true this method does nothing. Otherwise it shows the message and moves
      // focus back to the offending control if it can take focus.
      if (!silent)
      {
        MessageWindow.Show(message, MessageBoxIcon.Exclamation);
        if (control.CanFocus)
        {
          control.Focus();
        }
      }
    }

    protected virtual void OnAutoFitChanged(EventArgs e)
    {
      ((EventHandler)this.Events[_eventAutoFitChanged])?.Invoke(this, e);
    }

    protected virtual void OnEffectChanged(EventArgs e)
    {
      // The editor and token are rebuilt before handlers run, so subscribers already see the new
      // ones.
      this.CreateEditor();

      ((EventHandler)this.Events[_eventEffectChanged])?.Invoke(this, e);
    }

    protected virtual void OnOrientationChanged(EventArgs e)
    {
      // Controls are re-parented into the new layout before listeners are told about it.
      this.SetPanels();

      ((EventHandler)this.Events[_eventOrientationChanged])?.Invoke(this, e);
    }

    protected virtual void OnPreviewImageChanged(EventArgs e)
    {
      this.imagePreviewControl.OriginalImage = _previewImage;

      // Zooming to fit happens before the run is queued, so the zoom follows the new image's size.
      if (_autoFit)
      {
        this.imagePreviewControl.ZoomToFit();
      }

      this.RequestPreviewUpdate();

      ((EventHandler)this.Events[_eventPreviewImageChanged])?.Invoke(this, e);
    }

    protected virtual void OnPreviewUpdated(PreviewUpdatedEventArgs e)
    {
      ((EventHandler<PreviewUpdatedEventArgs>)this.Events[_eventPreviewUpdated])?.Invoke(this, e);
    }

    protected void RequestPreviewUpdate()
    {
      // Example: edits at 0, 50 and 120 ms each move _lastReset. The first timer tick more than
      // 100 ms after the 120 ms edit starts a single run.
      if (this.DelayUpdates)
      {
        _lastReset = DateTime.Now;
        _updatedRequested = true;
      }
      else
      {
        this.UpdatePreview();
      }
    }

    protected virtual void TokenUpdated()
    {
      this.RequestPreviewUpdate();
    }

    protected void UpdatePreview()
    {
      // Three gates: a pending request, an idle worker, and more than 100 ms of quiet. While the
      // worker is busy the flag stays set, so a later tick tries again.
      if (_updatedRequested && !this.backgroundWorker.IsBusy && (DateTime.Now - _lastReset).TotalMilliseconds > 100)
      {
        // The flag is cleared before the image and effect are checked, so a request made with no
        // image or no effect is dropped, not retried.
        _updatedRequested = false;
        Effect effect = this.Effect;

        if (!this.backgroundWorker.IsBusy && this.PreviewImage != null && effect != null)
        {
          // With AutoPreview off, only a request that set _forceUpdate starts a run. Otherwise the
          // request is used up and nothing runs.
          if (_forceUpdate || this.imagePreviewControl.AutoPreview)
          {
            _forceUpdate = false;

            if (!this.IsTokenConfigurationInvalid())
            {
              // The wait cursor is cleared in backgroundWorker_RunWorkerCompleted.
              this.UseWaitCursor = true;
              this.backgroundWorker.RunWorkerAsync(null);
            }
            else
            {
              // No run takes place. The repaint lets PreviewImageBox_Paint draw the invalid-token
              // message instead.
              this.imagePreviewControl.PreviewImageBox.Invalidate();
            }
          }
        }
      }
    }

    /// <summary>
    /// Runs on a worker thread and reads the effect, token, editor and source image from fields the
    /// UI thread also sets.
    /// </summary>
    private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
    {
      using (_cancellationToken = new CancellationTokenSource())
      {
        Effect effect;
        EffectConfigToken token;
        ImageData result;

        effect = _effect;
        // The editor's values are applied to the object returned by Clone, not to _effectToken
        // itself.
        token = _effectToken?.Clone();

        _editor?.Apply(token);

        result = _effectProcessor.ApplyEffect(_previewImage, effect, token, _cancellationToken.Token);
        // The result is null when cancellation was requested, and the completion handler ignores a
        // null result.
        e.Result = !_cancellationToken.IsCancellationRequested ? new RunWorkerResult(result.ToBitmap(), result) : null;
      }
    }

    private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      Exception exception;

      exception = e.Error;

      this.UseWaitCursor = false;

      if (exception != null)
      {
        // An exception thrown in DoWork arrives here through e.Error and is reported through
        // PreviewUpdated instead of being rethrown.
        this.OnPreviewUpdated(new PreviewUpdatedEventArgs(exception));
      }
      else if (e.Result != null && !this.IsDisposed)
      {
        RunWorkerResult result = (RunWorkerResult)e.Result;

        // The preview control is cleared and the old bitmap disposed before the new bitmap takes
        // its place.
        this.DisposePreview();

        _effectPreviewImage = result.Image;
        _effectData = result.Data;

        this.imagePreviewControl.PreviewImage = _effectPreviewImage;

        this.OnPreviewUpdated(PreviewUpdatedEventArgs.Empty);
      }
    }

    private IEffectEditor CreateConfigurationEditor()
    {
      IEffectEditor result;

      result = _effect.CreateConfigurationEditor();

      // The generic editor is used only when the effect supplies none and the token has at least
      // one read/write property marked with DesignHintAttribute.
      if (result == null && this.IsAutoDesigner())
      {
        result = new AutoEffectConfigTokenEditor();
      }

      return result;
    }

    private void CreateEditor()
    {
      // The old editor, token and preview are cleared first. With a null effect, nothing further
      // is built.
      this.DisposeEditor();
      this.DisposePreview();

      if (_effect != null)
      {
        // This must come before CreateConfigurationEditor, because IsAutoDesigner inspects this
        // token's type.
        _effectToken = _effect.CreateToken();

        if ((_effect.Flags & EffectFlags.HasConfiguration) != 0)
        {
          IEffectEditor editor;

          editor = this.CreateConfigurationEditor();

          if (editor != null)
          {
            Control control;

            control = editor as Control;

            // An editor that is not a Control is still wired to the host and kept, but only the
            // error message is shown.
            if (control == null)
            {
              this.SetMessage("Invalid effect editor.");
            }
            else
            {
              // LandscapeMode gives a side-by-side layout with the editor in Panel1. PortraitMode
              // stacks them with the editor in Panel2. Any other hint keeps the current
              // orientation. This runs before the control is added, so EditorContainer already
              // reflects the new layout.
              switch (editor.LayoutHint)
              {
                case EffectLayoutHint.LandscapeMode:
                  this.Orientation = Orientation.Vertical;
                  break;
                case EffectLayoutHint.PortraitMode:
                  this.Orientation = Orientation.Horizontal;
                  break;
              }

              control.Dock = DockStyle.Fill;
              this.EditorContainer.Controls.Add(control);
              this.infoLabel.Hide();
            }

            editor.Host = this;
            editor.Effect = _effect;

            _editor = editor;

            // Replaces the token created above with a fresh one and hands it to the editor.
            this.InitializeToken();
          }
        }
        else
        {
          this.SetMessage("This effect has no configurable options.");
        }

        // Presets are only offered for effects that have configuration.
        this.presetCommandBar.Enabled = (_effect.Flags & EffectFlags.HasConfiguration) != 0;
        this.RequestPreviewUpdate();
      }
    }

    private void DisposeEditor()
    {
      _effectToken = null;
      // Detaches the previous effect's presets. A manager is assigned again through
      // RequestPresetManager.
      this.presetCommandBar.PresetManager = null;

      if (_editor != null)
      {
        if (_editor is Control control)
        {
          // The editor control is only removed from its container here, not disposed.
          this.EditorContainer.Controls.Remove(control);
        }

        _editor = null;
      }
    }

    private void DisposePreview()
    {
      // The preview control lets go of the bitmap before it is disposed.
      this.imagePreviewControl.PreviewImage = null;

      if (_effectPreviewImage != null)
      {
        _effectPreviewImage.Dispose();
        _effectPreviewImage = null;
      }
    }

    private void imagePreviewControl_UpdatePreviewRequest(object sender, EventArgs e)
    {
      _forceUpdate = true;
      this.UpdatePreview();
    }

    private void InitializeToken()
    {
      _effectToken = _effect.CreateToken();
      _editor?.Initialize(_effectToken);
    }

    private bool IsAutoDesigner()
    {
      bool result;

      if (_effectToken != null)
      {
        result = false;

        // Only public properties are checked. One readable, writable property carrying
        // DesignHintAttribute is enough, and the loop stops there.
        foreach (PropertyInfo property in _effectToken.GetType().GetProperties())
        {
          if (property.CanRead && property.CanWrite && property.GetCustomAttribute<DesignHintAttribute>() != null)
          {
            result = true;
            break;
          }
        }
      }
      else
      {
        result = false;
      }

      return result;
    }

    private bool IsTokenConfigurationInvalid()
    {
      // True only when there is an effect and an editor, the effect has configuration, and the
      // editor's silent validation fails. With no editor, the configuration counts as valid.
      return this._effect != null
             && this._editor != null
             && (this._effect.Flags & EffectFlags.HasConfiguration) != 0
             && !this._editor.ValidateToken(true);
    }

    private void presetCommandBar_LoadPreset(object sender, LoadPresetEventArgs e)
    {
      try
      {
        // Cancel stays true unless the file is found and loaded without an exception.
        e.Cancel = true; // default

        PresetManager manager;
        Preset preset;
        string file;

        manager = this.presetCommandBar.PresetManager;
        preset = e.Preset;
        // Example: a preset named Soft in manager folder P is read from P/Soft.json.
        file = Path.Combine(manager.Path, preset.Name + ".json");

        if (!File.Exists(file))
        {
          MessageWindow.Show($"Preset file '{file}' not found.", "Load Preset", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }
        else
        {
          EffectConfigToken token;

          // The file is read as the current token's runtime type. The result replaces _effectToken
          // and re-initialises the editor.
          token = PresetManager.LoadPreset(_effectToken.GetType(), file);
          _effectToken = token;
          _editor.Initialize(token);

          e.Cancel = false;
        }
      }
      catch (Exception ex)
      {
        ExceptionManager.ProcessUserException(ex, "Load preset.", "Failed to load preset.");
      }
    }

    private void presetCommandBar_RequestPresetManager(object sender, EventArgs e)
    {
      string path;

      path = PresetManager.PresetPath;
      // Without a global preset path or an effect, no manager is assigned. Otherwise presets live
      // in a subfolder named after the effect's full type name.
      if (!string.IsNullOrEmpty(path) && this._effect != null)
      {
        var name = this._effect.GetType()
                               .FullName;

        path = Path.Combine(path, name);

        this.presetCommandBar.PresetManager = new PresetManager(path);
      }
    }

    private void presetCommandBar_ResetToDefault(object sender, EventArgs e)
    {
      this.InitializeToken();
    }

    private void presetCommandBar_SavePreset(object sender, SavePresetEventArgs e)
    {
      // Cancel stays true unless the file is written successfully.
      e.Cancel = true; // default

      if (string.IsNullOrEmpty(PresetManager.PresetPath))
      {
        MessageWindow.Show("Unable to save preset, the global presets path is not defined.", MessageBoxIcon.Exclamation);
      }
      else
      {
        string name;

        name = InputDialog.ShowInputDialog(this, $"Enter the &name of the new preset:", "Save Preset", e.PresetName);

        if (!string.IsNullOrEmpty(name))
        {
          if (!Cyotek.IO.Path.IsValidFileName(name))
          {
            MessageWindow.Show($"'{name}' is not a valid filename.", MessageBoxIcon.Exclamation);
          }
          else
          {
            PresetManager configurationPresets;

            configurationPresets = this.presetCommandBar.PresetManager;

            // The save goes ahead when the name is new or the user agrees to overwrite.
            if (!configurationPresets.ContainsKey(name) || MessageWindow.Confirm($"A preset named '{name}' is already defined.\n\nDo you want to overwrite this preset?", "Save Preset"))
            {
              try
              {
                EffectConfigToken token;
                string file;

                // Editor values go into the cloned token that is saved; the live token is left
                // alone.
                token = this._effectToken.Clone();
                this._editor.Apply(token);

                file = Path.Combine(configurationPresets.Path, name + ".json");

                // Creates the effect's preset folder on first save. The call does nothing if the
                // folder already exists.
                Directory.CreateDirectory(configurationPresets.Path);
                PresetManager.SavePreset(file, token);

                e.Cancel = false;
                e.PresetName = name;

                // A new entry is added only for a new name. An overwrite keeps the existing entry.
                if (!configurationPresets.ContainsKey(name))
                {
                  configurationPresets.Add(new Preset()
                  {
                    Name = name
                  });
                }
              }
              catch (Exception ex)
              {
                ExceptionManager.ProcessUserException(ex, "Save preset.", "Failed to save preset.");
              }
            }
          }
        }
      }
    }

    private void PreviewImageBox_Paint(object sender, PaintEventArgs e)
    {
      // This handler runs after the box has painted. When the token is invalid it drops the
      // preview bitmap and draws the message over the box's client area.
      if (this.IsTokenConfigurationInvalid())
      {
        this.DisposePreview();

        TextRenderer.DrawText(e.Graphics, "Unable to display preview, the token configuration is invalid.", this.Font, ((Control)sender).ClientRectangle, SystemColors.WindowText, SystemColors.Window, TextFormatFlags.HorizontalCenter | TextFormatFlags.NoPrefix | TextFormatFlags.VerticalCenter);
      }
    }

    private void SetMessage(string message)
    {
      this.infoLabel.Text = message;
      this.infoLabel.Show();
    }

    private void SetPanels()
    {
      Orientation orientation;

      orientation = this.Orientation;
      this.splitContainer.Orientation = orientation;

      switch (orientation)
      {
        case Orientation.Horizontal:
          this.imagePreviewControl.Parent = this.splitContainer.Panel1;
          this.presetCommandBar.Parent = this.splitContainer.Panel1;
          this.imagePreviewControl.Orientation = Orientation.Vertical;
          // Horizontal: the preview is on top and the editor sits in the bottom panel, 300 px tall
          // and fixed. For example, a client height of 700 puts the splitter at 400, and
          // FixedPanel keeps the editor's size on resize.
          this.splitContainer.SplitterDistance = this.splitContainer.ClientSize.Height - 300;
          this.splitContainer.FixedPanel = FixedPanel.Panel2;
          this.SetPanels(this.splitContainer.Panel2);
          break;

        case Orientation.Vertical:
          this.imagePreviewControl.Parent = this.splitContainer.Panel2;
          this.presetCommandBar.Parent = this.splitContainer.Panel2;
          this.imagePreviewControl.Orientation = Orientation.Horizontal;
          // Vertical: the editor is in the left panel, fixed at 300 px wide, and the preview fills
          // the right.
          this.splitContainer.SplitterDistance = 300;
          this.splitContainer.FixedPanel = FixedPanel.Panel1;
          this.SetPanels(this.splitContainer.Panel1);
          break;
      }
    }

    private void SetPanels(Control parent)
    {
      // Moves the editor control, if there is one, and the info label into the editor panel.
      if (this._editor is Control control)
      {
        control.Parent = parent;
      }

      this.infoLabel.Parent = parent;
    }

    private void updateTimer_Tick(object sender, EventArgs e)
    {
      // The timer drives deferred updates. Each tick retries any pending request.
      this.UpdatePreview();
    }

    #endregion

    #region Component Designer generated code

    /// <summary>
    /// The designer layout matches the default Horizontal orientation, with the preview and preset
    /// bar in Panel1 and the info label in Panel2.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new Container();
      this.splitContainer = new Cyotek.Windows.Forms.SplitContainer();
      this.imagePreviewControl = new ImagePreviewControl();
      this.infoLabel = new Label();
      this.backgroundWorker = new BackgroundWorker();
      this.updateTimer = new System.Windows.Forms.Timer(this.components);
      this.presetCommandBar = new PresetCommandBar();
      ((ISupportInitialize)this.splitContainer).BeginInit();
      this.splitContainer.Panel1.SuspendLayout();
      this.splitContainer.Panel2.SuspendLayout();
      this.splitContainer.SuspendLayout();
      this.SuspendLayout();
      // 
      // splitContainer
      // 
      this.splitContainer.Dock = DockStyle.Fill;
      this.splitContainer.FixedPanel = FixedPanel.Panel2;
      this.splitContainer.Location = new Point(0, 0);
      this.splitContainer.Name = "splitContainer";
      this.splitContainer.Orientation = Orientation.Horizontal;
      // 
      // splitContainer.Panel1
      // 
      this.splitContainer.Panel1.Controls.Add(this.imagePreviewControl);
      this.splitContainer.Panel1.Controls.Add(this.presetCommandBar);
      // 
      // splitContainer.Panel2
      // 
      this.splitContainer.Panel2.Controls.Add(this.infoLabel);
      this.splitContainer.Size = new Size(391, 349);
      this.splitContainer.SplitterDistance = 175;
      this.splitContainer.TabIndex = 3;
      this.splitContainer.TogglePanel = FixedPanel.Panel2;
      // 
      // imagePreviewControl
      // 
      this.imagePreviewControl.Dock = DockStyle.Fill;
      this.imagePreviewControl.Location = new Point(0, 25);
      this.imagePreviewControl.Name = "imagePreviewControl";
      this.imagePreviewControl.ShowCopyButton = true;
      this.imagePreviewControl.ShowPreviewControls = true;
      this.imagePreviewControl.Size = new Size(391, 150);
      this.imagePreviewControl.TabIndex = 0;
      this.imagePreviewControl.UpdatePreviewRequest += this.imagePreviewControl_UpdatePreviewRequest;
      // 
      // infoLabel
      // 
      this.infoLabel.BorderStyle = BorderStyle.Fixed3D;
      this.infoLabel.Dock = DockStyle.Fill;
      this.infoLabel.Location = new Point(0, 0);
      this.infoLabel.Name = "infoLabel";
      this.infoLabel.Size = new Size(391, 166);
      this.infoLabel.TabIndex = 0;
      this.infoLabel.Text = "No effect selected.";
      this.infoLabel.TextAlign = ContentAlignment.MiddleCenter;
      // 
      // backgroundWorker
      // 
      this.backgroundWorker.WorkerSupportsCancellation = true;
      this.backgroundWorker.DoWork += this.backgroundWorker_DoWork;
      this.backgroundWorker.RunWorkerCompleted += this.backgroundWorker_RunWorkerCompleted;
      // 
      // updateTimer
      // 
      this.updateTimer.Enabled = true;
      this.updateTimer.Tick += this.updateTimer_Tick;
      // 
      // presetCommandBar
      // 
      this.presetCommandBar.Dock = DockStyle.Top;
      this.presetCommandBar.Location = new Point(0, 0);
      this.presetCommandBar.Name = "presetCommandBar";
      this.presetCommandBar.Size = new Size(391, 25);
      this.presetCommandBar.TabIndex = 1;
      this.presetCommandBar.LoadPreset += this.presetCommandBar_LoadPreset;
      this.presetCommandBar.RequestPresetManager += this.presetCommandBar_RequestPresetManager;
      this.presetCommandBar.ResetToDefault += this.presetCommandBar_ResetToDefault;
      this.presetCommandBar.SavePreset += this.presetCommandBar_SavePreset;
      // 
      // EffectConfigTokenEditorHost
      // 
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.Controls.Add(this.splitContainer);
      this.Name = "EffectConfigTokenEditorHost";
      this.Size = new Size(391, 349);
      this.splitContainer.Panel1.ResumeLayout(false);
      this.splitContainer.Panel2.ResumeLayout(false);
      ((ISupportInitialize)this.splitContainer).EndInit();
      this.splitContainer.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    #endregion

    #region Types

    /// <summary>
    /// Carries the bitmap and raw data from the worker thread to the completion handler through
    /// e.Result.
    /// </summary>
    private class RunWorkerResult
    {
      #region Fields

      private readonly ImageData _data;

      private readonly Bitmap _image;

      #endregion

      #region Constructors

      public RunWorkerResult(Bitmap image, ImageData data)
      {
        _image = image;
        _data = data;
      }

      #endregion

      #region Properties

      public ImageData Data => _data;

      public Bitmap Image => _image;

      #endregion
    }

    #endregion
  }
}
