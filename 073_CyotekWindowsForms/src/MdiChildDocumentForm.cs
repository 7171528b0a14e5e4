/*
 * Form base that tracks one document's file name and unsaved-changes flag and keeps the window
 * caption in step with both. The FileName and IsDirty setters raise their change events only when
 * the value differs, and each change handler first rebuilds the caption through SetDocumentText.
 * NewFile and OpenFile set the name, raise FileChange, then clear the dirty flag, so a dirty flag
 * set by FileChange handlers while loading content is cleared afterwards. The IDocumentForm and
 * IDirty members forward to the virtual members, so overrides also apply through the interfaces.
 */
namespace Cyotek.Windows.Forms
{
  #region Using Directives

  using System;
  using System.ComponentModel;
  using System.Diagnostics.CodeAnalysis;
  using System.IO;
  using System.Security.Permissions;

  #endregion

  public class MdiChildDocumentForm : CyotekForm, IDocumentForm, IDirty
  {
    #region Events

    /// <summary>
    /// Handlers live in the component's shared Events list under a static key object, so the form
    /// needs no delegate field per event.
    /// </summary>
    [Category("Action")]
    public event EventHandler FileChange
    {
      add { this.Events.AddHandler(_eventFileChange, value); }
      remove { this.Events.RemoveHandler(_eventFileChange, value); }
    }

    [Category("Property Changed")]
    public event EventHandler FileNameChanged
    {
      add { this.Events.AddHandler(_eventFileNameChanged, value); }
      remove { this.Events.RemoveHandler(_eventFileNameChanged, value); }
    }

    [Category("Property Changed")]
    public event EventHandler IsDirtyChanged
    {
      add { this.Events.AddHandler(_eventIsDirtyChanged, value); }
      remove { this.Events.RemoveHandler(_eventIsDirtyChanged, value); }
    }

    #endregion Events

    #region Fields

    /// <summary>
    /// Only the identity of these key objects matters; every instance uses the same three keys.
    /// </summary>
    private static readonly object _eventFileChange = new object();

    private static readonly object _eventFileNameChanged = new object();

    private static readonly object _eventIsDirtyChanged = new object();

    private string _fileName;

    private bool _isDirty;

    #endregion Fields

    #region Properties

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual string FileName
    {
      get { return _fileName; }
      set
      {
        // Ordinary string equality, so assigning the same name does nothing, while switching
        // between null and empty still raises the event even though the caption stays the same.
        if (this.FileName != value)
        {
          _fileName = value;
          this.OnFileNameChanged(EventArgs.Empty);
        }
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual bool IsDirty
    {
      get { return _isDirty; }
      set
      {
        if (this.IsDirty != value)
        {
          _isDirty = value;
          this.OnIsDirtyChanged(EventArgs.Empty);
        }
      }
    }

    #endregion Properties

    #region Methods

    protected virtual void NewFile()
    {
      // An empty name makes SetDocumentText show Strings.UntitledText.
      this.FileName = string.Empty;

      this.OnFileChange(EventArgs.Empty);

      this.IsDirty = false;
    }

    [SuppressMessage("Microsoft.Usage", "CA2223:MembersShouldDifferByMoreThanReturnType", Justification = "Naming convention used by framework")]
    protected virtual void OnFileChange(EventArgs e)
    {
      EventHandler handler;

      handler = (EventHandler)this.Events[_eventFileChange];

      if (handler != null)
        handler(this, e);
    }

    [SuppressMessage("Microsoft.Usage", "CA2223:MembersShouldDifferByMoreThanReturnType", Justification = "Naming convention used by framework")]
    protected virtual void OnFileNameChanged(EventArgs e)
    {
      // The caption is updated before handlers run, so handlers reading Text already see the new
      // caption.
      this.SetDocumentText();

      EventHandler handler;

      handler = (EventHandler)this.Events[_eventFileNameChanged];

      if (handler != null)
        handler(this, e);
    }

    [SuppressMessage("Microsoft.Usage", "CA2223:MembersShouldDifferByMoreThanReturnType", Justification = "Naming convention used by framework")]
    protected virtual void OnIsDirtyChanged(EventArgs e)
    {
      this.SetDocumentText();

      EventHandler handler;

      handler = (EventHandler)this.Events[_eventIsDirtyChanged];

      if (handler != null)
        handler(this, e);
    }

    protected virtual void OpenFile(string fileName)
    {
      this.FileName = fileName;

      this.OnFileChange(EventArgs.Empty);

      this.IsDirty = false;
    }

    /// <summary>
    /// Unlike NewFile and OpenFile, raises no FileChange; it only records the name and clears the
    /// dirty flag.
    /// </summary>
    protected virtual void SaveFile(string fileName)
    {
      this.FileName = fileName;
      this.IsDirty = false;
    }

    protected virtual void SetDocumentText()
    {
      // Path.GetFileName keeps only the last path segment, so "C:\docs\report.txt" shows as
      // "report.txt"; this base caption does not reflect IsDirty, although OnIsDirtyChanged also
      // calls it.
      this.Text = string.IsNullOrEmpty(this.FileName) ? Strings.UntitledText : Path.GetFileName(this.FileName);
    }

    #endregion Methods

    #region Interfaces

    #region IDocumentForm Interface

    /// <summary>
    /// Explicit interface members forward to the protected virtual ones, so callers holding only
    /// the interface still reach overrides.
    /// </summary>
    void IDocumentForm.NewFile()
    {
      this.NewFile();
    }

    void IDocumentForm.OpenFile(string fileName)
    {
      this.OpenFile(fileName);
    }

    void IDocumentForm.SaveFile(string fileName)
    {
      this.SaveFile(fileName);
    }

    string IDocumentForm.FileName
    {
      get { return this.FileName; }
      set { this.FileName = value; }
    }

    #endregion IDocumentForm Interface

    #region IDirty Interface

    bool IDirty.IsDirty
    {
      get { return this.IsDirty; }
      set { this.IsDirty = value; }
    }

    #endregion IDirty Interface

    #endregion Interfaces
  }
}
