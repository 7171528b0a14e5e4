/*
 * Runs the GIF animator's application shell. It wires settings, options, presets, plugins and
 * external tools into the Windows Forms application base. It applies image effects to frames and
 * remembers the last one. It also hands frame images and palettes to outside editors: each edit
 * writes the content to a temporary file, starts an editor process and records it in one of three
 * dictionaries keyed by frame or animation. On every activation, CleanUpTempFiles runs each
 * recorded command and drops those that report true, together with their temp file. The
 * dictionaries and the temp file collection exist only once OnStartupComplete has run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.Collections;
using Cyotek.Drawing;
using Cyotek.Drawing.Imaging.Effects;
using Cyotek.Drawing.PaletteFormat;
using Cyotek.IO;
using Cyotek.Windows.Forms;
using Directory = System.IO.Directory;
using File = System.IO.File;

namespace Cyotek.GifAnimator.ApplicationServices
{
  using Cyotek.ApplicationServices.Windows.Forms;

  public class AnimatorApplication : WindowsFormsApplication, IAnimatorApplication
  {
    #region Constants

    public const string Namespace = "Cyotek.GifAnimator";

    #endregion

    #region Private Fields

    /// <summary>
    /// Key for the LastEffectChanged handler in the inherited Events list; being static, it is one
    /// key shared by every instance.
    /// </summary>
    private static readonly object _lastEffectChangedKey = new object();

    /// <summary>
    /// Outside edits of an animation's global palette, one entry per animation, added by
    /// EditPaletteImpl and removed by CleanUpTempFiles.
    /// </summary>
    private IDictionary<IAnimation, ExternalPaletteChangeChecker> _animationData;

    /// <summary>
    /// Outside edits of individual frame palettes, one entry per frame.
    /// </summary>
    private IDictionary<IAnimationFrame, ExternalPaletteChangeChecker> _frameData;

    private ImageEffectsManager _imageEffectsManager;

    /// <summary>
    /// Outside image edits, one entry per frame, added through EditFrameImpl(IAnimationFrame).
    /// </summary>
    private IDictionary<IAnimationFrame, ExternalImageChangeChecker> _openAnimatorWindows;

    private Effect _lastEffect;

    /// <summary>
    /// Temporary files handed to outside editors; an entry is removed when its edit is cleaned up,
    /// and the collection is disposed with the application.
    /// </summary>
    private TempFileCollection _tempFiles;

    private EffectConfigToken _lastEffectConfiguration;
    #endregion

    #region Constructors

    public AnimatorApplication(StartupMode startupMode, TypeInjector container)
      : base(startupMode, container)
    {
      // User presets live under the user data folder, and application presets live under the same
      // folder name beside the startup path.
      PresetManager.PresetPath = System.IO.Path.Combine(this.Configuration.UserDataPath, Constant.Folders.UserPresets);
      PresetManager.ApplicationPresetPath = System.IO.Path.Combine(this.StartupPath, Constant.Folders.UserPresets);
      // Tools > External Tools lists these; the framework leaves creating them to the application
      this.ExternalTools = new ExternalToolCollection(this) { FileName = this.Configuration.GetUserDataFileName("tools.xml"), ExpandStringCallback = this.ExpandString };
      // Tools are read from tools.xml in the user data folder, with ExpandString passed as the
      // string-expansion callback.
      this.ExternalTools.Load();
    }

    #endregion

    #region Public Properties

    public ImageEffectsManager ImageEffectsManager
    {
      get
      {
        // Created on first access, so Dispose only has something to dispose if the manager was
        // used.
        if (_imageEffectsManager == null)
        {
          _imageEffectsManager = new CachedImageEffectsManager(this);
        }

        return _imageEffectsManager;
      }
    }

    public AnimatorApplicationSettings Settings
    {
      get { return (AnimatorApplicationSettings)this.ApplicationSettings; }
    }

    protected override byte[] PublicKey
    {
      get
      {
        return EmbeddedData.Payload;
      }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Untyped entry point that targets only the active frame; arguments of the wrong type throw
    /// InvalidCastException, and nothing happens when no frame is active.
    /// </summary>
    public void ApplyEffect(object effect, object token)
    {
      this.ApplyEffect((Effect)effect, (EffectConfigToken)token, this.ActiveFrame);
    }

    public void ApplyEffect(Effect effect, IAnimationFrame[] frames)
    {
      this.ApplyEffect(effect, null, frames);
    }

    public virtual void ApplyEffect(Effect effect, EffectConfigToken token, IAnimationFrame[] frames)
    {
      bool applied;

      // The runner can replace the token through ref, so the token stored below is the one it
      // leaves behind. Only a true result records effect and token; otherwise the previous
      // last-effect state stays.
      applied = EffectRunner.Apply(effect, frames, ref token);

      if (applied)
      {
        this.LastEffect = effect;
        this.LastEffectConfiguration = token;
      }
    }

    #endregion

    #region Protected Methods

    protected override Form CreateApplicationWindow()
    {
      return new AnimatorApplicationWindow();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (_imageEffectsManager != null)
        {
          _imageEffectsManager.Dispose();
        }

        if (_tempFiles != null)
        {
          _tempFiles.Dispose();
        }
      }

      base.Dispose(disposing);
    }

    protected override OptionsManager GetOptionsManager()
    {
      return new AnimatorOptionsManager(this);
    }

    protected override IApplicationSettings GetSettings()
    {
      return new AnimatorApplicationSettings(this.GetSettingsStore());
    }

    protected override void OnActivated(EventArgs e)
    {
      // Each activation polls all three edit tables; a null table is skipped, which covers
      // activation before OnStartupComplete has created them.
      this.CleanUpTempFiles<IAnimationFrame, ExternalImageChangeChecker>(_openAnimatorWindows);
      this.CleanUpTempFiles<IAnimationFrame, ExternalPaletteChangeChecker>(_frameData);
      this.CleanUpTempFiles<IAnimation, ExternalPaletteChangeChecker>(_animationData);

      base.OnActivated(e);
    }

    protected virtual void OnLastEffectChanged(EventArgs e)
    {
      EventHandler handler;

      // Null when nobody has subscribed to LastEffectChanged.
      handler = (EventHandler)this.Events[_lastEffectChangedKey];
      if (handler != null)
      {
        handler(this, e);
      }
    }

    protected override void OnStartupComplete()
    {
      // These must exist before any edit or activation cleanup touches them.
      _tempFiles = new TempFileCollection();

      _openAnimatorWindows = new Dictionary<IAnimationFrame, ExternalImageChangeChecker>();
      _frameData = new Dictionary<IAnimationFrame, ExternalPaletteChangeChecker>();
      _animationData = new Dictionary<IAnimation, ExternalPaletteChangeChecker>();

      // Plugin assemblies load before base.OnStartupComplete runs, and the File and Edit menus are
      // checked only after it returns.
      PluginManager.LoadAssemblies(System.IO.Path.Combine(this.StartupPath, Constant.Folders.Plugins));

      base.OnStartupComplete();

      this.OpenContainer(this.MenuItems[Constant.Names.MenuItems.File]);
      this.OpenContainer(this.MenuItems[Constant.Names.MenuItems.Edit]);
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// T1 supplies Execute and FileName; the method works the same way for image and palette
    /// tables.
    /// </summary>
    private void CleanUpTempFiles<T0, T1>(IDictionary<T0, T1> list)
          where T1 : ExternalEditCommand
    {
      if (list != null)
      {
        T0[] keys;

        // Keys are copied first because entries are removed inside the loop, and removing from a
        // Dictionary while enumerating its Keys throws InvalidOperationException.
        keys = list.Keys.ToArray();
        for (int i = 0; i < keys.Length; i++)
        {
          T1 data;
          T0 frame = keys[i];

          data = list[frame];
          // A true result ends the edit for this class: the entry and its temp file registration
          // are dropped. A false result keeps both for the next activation.
          if (data.Execute(this))
          {
            list.Remove(frame);
            _tempFiles.Remove(data.FileName);
          }
        }
      }
    }

    /// <summary>
    /// Shared edit path for frame images and palettes. T0 is the key (a frame or an animation),
    /// saveCallback writes that key's content to the temp file, and extension picks the file type.
    /// Any exception is shown to the user with formatDescription instead of propagating.
    /// </summary>
    private void EditFrameImpl<T0, T1>(T0 frame, IDictionary<T0, T1> dictionary, Action<T0, string> saveCallback, DocumentShellMode editMode, string commandLine, string extension, string formatDescription)
      where T1 : ExternalEditCommand, new()
    {
      string fileName = null;
      Process process = null;

      try
      {
        T1 data;

        // A still-running editor for the same key is brought to the front instead of opening a
        // second copy.
        if (dictionary.TryGetValue(frame, out data) && data.EditorProcess != null && !data.EditorProcess.IsClosed())
        {
          Cyotek.Win32.NativeMethods.SetForegroundWindow(data.EditorProcess.MainWindowHandle);
        }
        else
        {
          string temporaryPath;

          temporaryPath = Cyotek.IO.Path.TemporaryPath;

          fileName = Cyotek.IO.Path.GetRandomFileName(temporaryPath, extension);

          process = ProcessHelpers.CreateProcess(editMode, this.ExpandString(commandLine), fileName);

          // The temporary folder is created on demand before anything is written into it.
          if (!Directory.Exists(temporaryPath))
          {
            Directory.CreateDirectory(temporaryPath);
          }

          _tempFiles.Add(new TempFile(fileName));

          // The content is written before the timestamp below is read, so LastWriteTime matches
          // the file as it is handed to the editor.
          saveCallback(frame, fileName);

          // Only one of Frame and Animation ends up set, because "as" yields null for the other
          // key type.
          data = new T1
          {
            Frame = frame as IAnimationFrame,
            Animation = frame as IAnimation,
            LastWriteTime = File.GetLastWriteTimeUtc(fileName),
            FileName = fileName,
            EditorProcess = process
          };

          // Drops a stale entry whose editor has closed, so the Add below cannot throw for a
          // duplicate key. Add runs only after Start succeeds, so a failed start leaves no entry.
          dictionary.Remove(frame);

          process.Start();

          dictionary.Add(frame, data);
        }
      }
      catch (Exception ex)
      {
        Cyotek.ExceptionHandler.ExceptionManager.ProcessUserException(ex, formatDescription, Constant.Windows.PropertyGridMessageBox);
      }
    }

    private void EditFrameImpl(IAnimationFrame frame)
    {
      AnimatorApplicationSettings settings;
      DocumentShellMode editMode;
      string customCommandLine;
      string commandLine;
      string formatDescription;
      string extension;

      settings = ((AnimatorApplicationSettings)this.ApplicationSettings);
      editMode = settings.EditFrameMode;
      customCommandLine = settings.EditFrameCommandLine;
      commandLine = customCommandLine;
      formatDescription = Constant.FormatDescriptions.EditFrame;
      extension = Constant.Extensions.Gif;

      // The bitmap from GetImage is disposed as soon as it has been saved to the temp file.
      this.EditFrameImpl(frame, _openAnimatorWindows, (f, s) => { using (Bitmap image = f.GetImage()) { image.SaveAs(s); } }, editMode, commandLine, extension, formatDescription);
    }

    private void EditFramePaletteImpl(IAnimationFrame frame)
    {
      this.EditPaletteImpl(null, frame);
    }

    private void EditGlobalPaletteImpl(IAnimation animation)
    {
      this.EditPaletteImpl(animation, null);
    }

    private void EditPaletteImpl(IAnimation animation, IAnimationFrame frame)
    {
      AnimatorApplicationSettings settings;
      string defaultExtension;
      string commandLine;
      PaletteEditorShellMode editMode;
      ColorPaletteFormat paletteFormat;
      string formatDescription;

      settings = (AnimatorApplicationSettings)this.ApplicationSettings;
      editMode = settings.EditPaletteMode;
      paletteFormat = settings.EditPaletteFormat;
      commandLine = settings.EditPaletteCommandLine;
      formatDescription = Constant.FormatDescriptions.EditPalette;

      // In-memory editing is redirected to the standard palette editor command, which is then run
      // as an External program.
      if (editMode == PaletteEditorShellMode.InMemory)
      {
        commandLine = Constant.EditorShells.StandardPaletteEditor;
        editMode = PaletteEditorShellMode.External;
      }

      ColorContainerSerializer serializer = null;
      // The format picks both the extension and the serializer; any value other than Gimp or Jasc
      // falls back to the Photoshop swatch.
      switch (paletteFormat)
      {
        case ColorPaletteFormat.Gimp:
          defaultExtension = Constant.Extensions.GimpPalette;
          serializer = new GimpPaletteSerializer();
          break;
        case ColorPaletteFormat.Jasc:
          defaultExtension = Constant.Extensions.SierraProPalette;
          serializer = new JascPaletteSerializer();
          break;
        default:
          defaultExtension = Constant.Extensions.PhotoshopSwatch;
          serializer = new PhotoshopColorSwatchSerializer();
          break;
      }

      // A non-null animation means its global palette, tracked in _animationData; otherwise the
      // frame palette is tracked in _frameData. Both callbacks use the serializer chosen above.
      if (animation != null)
      {
        this.EditFrameImpl(animation, _animationData, (a, s) => { using (Stream stream = File.Create(s)) { serializer.Serialize(stream, a.Palette.ToColorCollection()); } }, AnimatorApplication.GetDocumentShellMode(editMode), commandLine, defaultExtension, formatDescription);
      }
      else
      {
        this.EditFrameImpl(frame, _frameData, (f, s) => { using (Stream stream = File.Create(s)) { serializer.Serialize(stream, f.Palette.ToColorCollection()); } }, AnimatorApplication.GetDocumentShellMode(editMode), commandLine, defaultExtension, formatDescription);
      }
    }

    /// <summary>
    /// The palette editor modes do not line up with the document shell modes: an outside program is
    /// the custom command line, the internal editor the program's own, anything else the file's
    /// registered program.
    /// </summary>
    private static DocumentShellMode GetDocumentShellMode(PaletteEditorShellMode mode)
    {
      // Example: InMemory never arrives here unchanged, because EditPaletteImpl turns it into
      // External, which returns Custom.
      switch (mode)
      {
        case PaletteEditorShellMode.External:
        case PaletteEditorShellMode.Custom:
        case PaletteEditorShellMode.RunOnly:
          return DocumentShellMode.Custom;

        case PaletteEditorShellMode.Internal:
          return DocumentShellMode.Internal;

        default:
          return DocumentShellMode.RegisteredApplication;
      }
    }

    private void OpenContainer(ICommandBarItem menu)
    {
      // This only sets visibility, true when the menu holds at least one item; it opens nothing.
      menu.Visible = menu.Items.Count != 0;
    }

    #endregion

    public void ApplyEffect(Effect effect, EffectConfigToken token)
    {
      this.ApplyEffect(effect, token, this.ActiveFrame);
    }

    /// <summary>
    /// A null frame, such as ActiveFrame with no animation document active, makes this a no-op.
    /// </summary>
    public void ApplyEffect(Effect effect, EffectConfigToken token, IAnimationFrame frame)
    {
      if (frame != null)
      {
        this.ApplyEffect(effect, token, new[] { frame });
      }
    }

    public void ApplyEffect(Effect effect)
    {
      this.ApplyEffect(effect, this.ActiveFrame);
    }

    public void ApplyEffect(Effect effect, IAnimationFrame frame)
    {
      if (frame != null)
      {
        this.ApplyEffect(effect, new[] { frame });
      }
    }

    public Effect GetEffect(string name)
    {
      // Returns the first effect whose DisplayName Matches the name, or null when none does.
      return this.ImageEffectsManager.FirstOrDefault(e => e.DisplayName.Matches(name));
    }

    /// <summary>
    /// The explicit interface members forward to the public overloads and private edit methods.
    /// </summary>
    void IAnimatorApplication.ApplyEffect(Effect effect, IAnimationFrame[] frames)
    {
      this.ApplyEffect(effect, frames);
    }

    void IAnimatorApplication.ApplyEffect(Effect effect, EffectConfigToken token, IAnimationFrame[] frames)
    {
      this.ApplyEffect(effect, token, frames);
    }

    void IAnimatorApplication.EditFrame(IAnimationFrame frame)
    {
      this.EditFrameImpl(frame);
    }

    void IAnimatorApplication.EditFramePalette(IAnimationFrame frame)
    {
      this.EditFramePaletteImpl(frame);
    }

    void IAnimatorApplication.EditGlobalPalette(IAnimation animation)
    {
      this.EditGlobalPaletteImpl(animation);
    }

    [Category("Property Changed")]
    public event EventHandler LastEffectChanged
    {
      add { this.Events.AddHandler(_lastEffectChangedKey, value); }
      remove { this.Events.RemoveHandler(_lastEffectChangedKey, value); }
    }

    #region Public Properties

    public IAnimation ActiveAnimation
    {
      get
      {
        IAnimationDocument document;

        document = this.ActiveDocument as IAnimationDocument;

        // Null when the active document is missing or is not an animation document.
        return document == null ? null : document.Animation;
      }
    }

    public IAnimationFrame ActiveFrame
    {
      get
      {
        IAnimationDocument document;

        document = this.ActiveDocument as IAnimationDocument;

        return document == null ? null : document.SelectedFrame;
      }
      set
      {
        IAnimationDocument document;

        // Requires an active animation document: the cast throws InvalidCastException for another
        // document type, and NullReferenceException follows when there is none. The whole
        // selection is replaced by the single given frame.
        document = (IAnimationDocument)this.ActiveDocument;
        document.SelectedFrames.Clear();
        document.SelectedFrames.Add(value);
      }
    }

    public virtual Effect LastEffect
    {
      get { return _lastEffect; }
      set
      {
        Effect oldValue;
        Effect newValue;

        oldValue = this.LastEffect;
        newValue = value;

        // The event fires only when the stored effect changes; assigning the same effect again is
        // silent.
        if (oldValue != newValue)
        {
          _lastEffect = value;

          this.OnLastEffectChanged(EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Replaced without any change notification.
    /// </summary>
    public EffectConfigToken LastEffectConfiguration
    {
      get { return _lastEffectConfiguration; }
      set
      {
        _lastEffectConfiguration = value;
      }
    }

    ImageEffectsManager IAnimatorApplication.ImageEffectsManager
    {
      get { return this.ImageEffectsManager; }
    }

    #endregion
  }
}
