/*
 * Base for the setting types. It keeps one untyped value plus display and behaviour options,
 * passing field changes through UpdateAssignment, and it raises ValueChanged only when SetValue
 * changes the value. Subclasses supply EditorType and typed Value properties that go through
 * GetValue and SetValue. Editor builds an instance of EditorType on first read and caches it, so
 * the type must be settled before then.
 */
using System;
using System.ComponentModel;
using System.Drawing;

namespace Cyotek.Windows.Forms.IndirectUi
{
  public abstract class UiSetting : PropertyNotificationObject, ICloneable
  {
    #region Static Fields

    /// <summary>
    /// Static key under which ValueChanged handlers are kept in the Events handler list.
    /// </summary>
    private static readonly object ValueChangedEventKey = new object();

    #endregion

    #region Fields

    private bool breakBefore;

    private IUiSettingEditor editor;

    private bool enabled;

    private System.Drawing.FontStyle fontStyle;

    private string helpTopic;

    private string hintText;

    private string name;

    private Action<UiSetting> saveSettingAction;

    private string text;

    private object value;

    /// <summary>
    /// Readonly and not set by any constructor shown, so the base EditorType yields null;
    /// subclasses override EditorType instead.
    /// </summary>
    private readonly System.Type editorType;

    #endregion

    #region Constructors

    protected UiSetting(string text)
      : this(text, null)
    {
    }

    protected UiSetting(string text, object value)
      : this()
    {
      this.text = text;
      this.value = value;
    }

    protected UiSetting()
    {
      // Settings start enabled, matching the DefaultValue(true) on Enabled; every other field
      // keeps its default value.
      this.enabled = true;
    }

    #endregion

    #region Public Events

    [Category("Property Changed")]
    public event EventHandler ValueChanged
    {
      add { this.Events.AddHandler(ValueChangedEventKey, value); }
      remove { this.Events.RemoveHandler(ValueChangedEventKey, value); }
    }

    #endregion

    #region Public Properties

    [DefaultValue(false)]
    [Category("Behavior")]
    public bool BreakBefore
    {
      get { return this.breakBefore; }
      set { this.UpdateAssignment(ref this.breakBefore, value, nameof(BreakBefore)); }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IUiSettingEditor Editor
    {
      get
      {
        // Checked on every read, even when an editor is already cached. A setting with a null
        // EditorType, such as the label setting, therefore throws here even after an editor has
        // been assigned.
        if (this.EditorType == null)
        {
          throw new InvalidOperationException(
            $"The EditorType property value must not be null when returning a non-null Editor.");
        }

        // Creates the editor once through the parameterless constructor of EditorType and caches
        // it. Assigning null clears the cache, so the next read builds a new instance.
        return this.editor ?? (this.editor =
          (IUiSettingEditor)Activator.CreateInstance(this.EditorType));
      }
      set { this.editor = value; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual System.Type EditorType
    {
      get { return this.editorType; }
    }

    [DefaultValue(true)]
    [Category("Behavior")]
    public bool Enabled
    {
      get { return this.enabled; }
      set { this.UpdateAssignment(ref this.enabled, value, nameof(Enabled)); }
    }

    [Category("Appearance")]
    [DefaultValue(typeof (System.Drawing.FontStyle), "Regular")]
    public FontStyle FontStyle
    {
      get { return this.fontStyle; }
      set { this.UpdateAssignment(ref this.fontStyle, value, nameof(FontStyle)); }
    }

    [DefaultValue(null)]
    [Category("Behavior")]
    public string HelpTopic
    {
      get { return this.helpTopic; }
      set { this.UpdateAssignment(ref this.helpTopic, value, nameof(HelpTopic)); }
    }

    [DefaultValue(null)]
    [Category("Behavior")]
    public string HintText
    {
      get { return this.hintText; }
      set { this.UpdateAssignment(ref this.hintText, value, nameof(HintText)); }
    }

    [DefaultValue(null)]
    [Category("Behavior")]
    public string Name
    {
      get { return this.name; }
      set { this.UpdateAssignment(ref this.name, value, nameof(Name)); }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Action<UiSetting> SaveSettingAction
    {
      get { return this.saveSettingAction; }
      set { this.saveSettingAction = value; }
    }

    [DefaultValue(null)]
    [Category("Behavior")]
    public string Text
    {
      get { return this.text; }
      set { this.UpdateAssignment(ref this.text, value, nameof(Text)); }
    }

    #endregion

    #region Public Methods

    public virtual UiSetting Clone()
    {
      // MemberwiseClone copies fields as they are, so the copy shares reference-typed state such
      // as the cached editor, the value object, the save delegate and any collections held by
      // subclasses.
      return (UiSetting)this.MemberwiseClone();
    }

    public T GetValue<T>()
    {
      // A null slot yields default(T), for example 0 for int. A non-null value is cast directly,
      // so a boxed int read as long throws InvalidCastException.
      return this.value == null
               ? default(T)
               : (T)this.value;
    }

    public void SetValue(object value)
    {
      // ValueChanged is raised only when UpdateAssignment returns true. The name passed is the
      // literal Value, which is the name of the typed Value properties on the subclasses.
      if (this.UpdateAssignment(ref this.value, value, "Value"))
      {
        this.OnValueChanged(EventArgs.Empty);
      }
    }

    #endregion

    #region Explicit Interface Methods

    object ICloneable.Clone()
    {
      return this.Clone();
    }

    #endregion

    #region Protected Methods

    protected virtual void OnValueChanged(EventArgs e)
    {
      EventHandler handler;

      handler = (EventHandler)this.Events[ValueChangedEventKey];

      if (handler != null)
      {
        handler(this, e);
      }
    }

    #endregion
  }
}
