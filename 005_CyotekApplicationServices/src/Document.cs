/*
 * Base class for documents shown as windows, holding a file path, an owner, a serialization
 * context and a lazily created set of child windows. Every public save overload ends in the
 * protected Save(context, option). That method can back up the existing file first, then writes
 * through SaveContext and the context's file type. On success it clears IsDirty, adopts the new
 * context and path unless exporting or copying, raises Saved and notifies the application.
 * Changing FullPath recomputes the caption before FullPathChanged is raised, and closing a
 * document first closes its child windows without saving.
 */
using System;
using System.ComponentModel;
using Cyotek.IO;

namespace Cyotek.ApplicationServices
{
  [Localizable(true)]
  public abstract class Document : WindowComponent, IDocument
  {
    #region Constants

    /// <summary>
    /// Keys into the shared Events handler list; only the object's identity matters.
    /// </summary>
    private static readonly object EventFullPathChanged = new object();

    private static readonly object EventSaved = new object();

    #endregion

    #region Fields

    private string _fileName;

    private IDocument _owner;

    private SerializationContext _serializationContext;

    private DocumentCollection _windows;

    #endregion

    #region Constructors

    protected Document(IApplication application)
      : base(application)
    {
      // Documents default to not hiding on close, and the name defaults to the concrete type's
      // name, so a subclass TextDocument is named "TextDocument".
      this.HideOnClose = false;
      this.Name = this.GetType()
                      .Name;
    }

    #endregion

    #region Events

    [Category("Property Changed")]
    public event EventHandler FullPathChanged
    {
      add => this.Events.AddHandler(EventFullPathChanged, value);
      remove => this.Events.RemoveHandler(EventFullPathChanged, value);
    }

    [Category("Property Changed")]
    public event EventHandler Saved
    {
      add => this.Events.AddHandler(EventSaved, value);
      remove => this.Events.RemoveHandler(EventSaved, value);
    }

    #endregion

    #region Properties

    [Category("Data")]
    [DefaultValue("")]
    public string FullPath
    {
      get => _fileName;
      set
      {
        // Only a real change recaptions and raises FullPathChanged, so Save assigning an unchanged
        // path stays quiet.
        if (this.FullPath != value)
        {
          _fileName = value;
          this.OnFullPathChanged(EventArgs.Empty);
        }
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool HideOnClose
    {
      get => base.HideOnClose;
      set => base.HideOnClose = value;
    }

    public IDocument Owner
    {
      get => _owner;
      set => _owner = value;
    }

    /// <summary>
    /// Created on first access; OnClosing reads the field, so a document that never used child
    /// windows does not create a collection while closing.
    /// </summary>
    public IDocuments Windows => _windows ?? (_windows = new DocumentCollection(this.Application));

    public override WindowType WindowType => WindowType.Document;

    /// <summary>
    /// The interface and protected properties share one field, so the application and subclasses
    /// see the same context.
    /// </summary>
    SerializationContext IDocument.SerializationContext
    {
      get => _serializationContext;
      set => _serializationContext = value;
    }

    protected SerializationContext SerializationContext
    {
      get => _serializationContext;
      set => _serializationContext = value;
    }

    #endregion

    #region Methods

    public abstract bool Load(SerializationContext serializationContext, object context);

    /// <summary>
    /// Closing is handed to the application's document collection, which applies saveChanges.
    /// </summary>
    public override bool Close(SaveChanges saveChanges)
    {
      return this.Application.Documents.Close(this, saveChanges);
    }

    SaveOption IDocument.GetSaveOption()
    {
      return this.GetSaveOption();
    }

    string IDocument.GetWindowCaption()
    {
      return this.GetWindowCaption();
    }

    public override T GetComponent<T>()
    {
      return this.Host.GetComponent<T>();
    }

    public override T GetComponent<T>(string name)
    {
      return this.Host.GetComponent<T>(name);
    }

    public virtual string GetFullPath()
    {
      return _fileName;
    }

    /// <summary>
    /// Wraps the current context with the new name, so values such as the file type carry over to a
    /// save under another name.
    /// </summary>
    public bool Save(string fileName, SaveOption option)
    {
      return this.Save(new SerializationContext(_serializationContext, fileName), option);
    }

    public bool Save()
    {
      return this.Save(this.FullPath);
    }

    public bool Save(string fileName)
    {
      return this.Save(fileName, SaveOption.Save);
    }

    bool IDocument.Save(SerializationContext serializationContext)
    {
      return this.Save(serializationContext, SaveOption.Save);
    }

    bool IDocument.Save(SerializationContext serializationContext, SaveOption option)
    {
      return this.Save(serializationContext, option);
    }

    /// <summary>
    /// Subclass hook; returning false makes SaveContext write nothing and report failure.
    /// </summary>
    protected virtual bool BeforeSaveContext(SerializationContext serializationContext, SaveOption option)
    {
      return true;
    }

    protected string GetDefaultWindowCaption()
    {
      // A path gives its file name part; null or empty gives the translated "Untitled".
      return !string.IsNullOrEmpty(_fileName) ? Path.GetFileName(_fileName) : TranslationProvider.Translate("Untitled");
    }

    protected virtual SaveOption GetSaveOption()
    {
      // The default offers no save ability, so CanSaveDocument is false unless a subclass returns
      // the Save flag.
      return SaveOption.None;
    }

    protected virtual string GetWindowCaption()
    {
      return this.GetDefaultWindowCaption();
    }

    protected override void OnClosing(CancelEventArgs e)
    {
      if (_windows != null)
      {
        _windows.CloseAll(SaveChanges.DoNotSaveChanges);
      }

      base.OnClosing(e);
    }

    protected virtual void OnFullPathChanged(EventArgs e)
    {
      this.Caption = this.GetWindowCaption();

      // The caption is updated before handlers run, so they already see the new caption.
      if (this.Events[EventFullPathChanged] is EventHandler handler)
      {
        handler(this, e);
      }
    }

    protected override void OnIsDirtyChanged(EventArgs e)
    {
      IApplication application;

      application = this.Application;

      // Only documents already in the application's collection raise application-wide change
      // notices.
      if (application != null && application.Documents.Contains(this))
      {
        application.NotifyDocumentChanged(new DocumentEventArgs(this));
      }

      base.OnIsDirtyChanged(e);
    }

    protected virtual void OnSaved(EventArgs e)
    {
      if (this.Events[EventSaved] is EventHandler handler)
      {
        handler(this, e);
      }
    }

    protected virtual bool Save(SerializationContext serializationContext, SaveOption option)
    {
      IApplication application;
      IApplicationSettings appSettings;
      bool result;
      string fileName;

      result = false;
      fileName = serializationContext.FileName;

      application = this.Application;

      appSettings = application.Settings;

      // An existing target is backed up before being overwritten, keeping at most MaximumBackups
      // copies.
      if (System.IO.File.Exists(fileName) && appSettings.SaveBackups)
      {
        File.BackupFile(fileName, appSettings.MaximumBackups);
      }

      if (this.SaveContext(serializationContext, option))
      {
        result = true;
        // Any successful save clears IsDirty, exports and copies included.
        this.IsDirty = false;

        // Only a save with neither Export nor Copy rebinds the document; with Save|Copy the Copy
        // bit is set, so FullPath and the context stay as they were.
        if ((option & SaveOption.Export) == 0)
        {
          if ((option & SaveOption.Copy) == 0)
          {
            _serializationContext = serializationContext;
            this.FullPath = fileName;
          }
        }

        this.OnSaved(EventArgs.Empty);

        application.NotifyDocumentSave(new DocumentEventArgs(this));
      }

      return result;
    }

    protected virtual bool SaveContext(SerializationContext serializationContext, SaveOption option)
    {
      bool result;
      IFileType fileType;
      string fileName;

      result = false;
      fileName = serializationContext.FileName;
      fileType = serializationContext.Type;

      // Without a file type that has the Save feature, nothing is written and false is returned.
      if (fileType != null && (fileType.Features & FileTypeFeatures.Save) != 0)
      {
        if (this.BeforeSaveContext(serializationContext, option))
        {
          // The file type writes to the path f that TempFile.SaveFile gives the delegate.
          TempFile.SaveFile(fileName,
                            delegate(string f)
                            {
                              fileType.Save(this,
                                            serializationContext,
                                            f,
                                            null);
                            });

          result = true;
        }
      }

      return result;
    }

    /// <summary>
    /// Lets subclasses refresh the caption when something other than the path changes it.
    /// </summary>
    protected void UpdateCaption()
    {
      this.Caption = this.GetWindowCaption();
    }

    #endregion
  }
}
