/*
 * Holds one named setting's current and default values as objects, along with display text, hint
 * text, layout hints and a dependency link. Changes to Value, IsDirty and IsReadOnly raise events
 * kept in a lazily created EventHandlerList keyed by shared static objects. A value change marks
 * the property dirty and then raises ValueChanged, unless the PreventAutoDirty flag is set. The
 * Valueless flag overrides the stored state, making IsDirty read false and IsReadOnly read true.
 * Reading and writing the value from settings storage is left to subclasses through Load and Save,
 * which callers reach via IProperty.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;

namespace Cyotek.ApplicationServices.PropertySystem
{
  [SuppressMessage("ReSharper", "StaticMemberInGenericType", Justification = "Design")]
  [SuppressMessage("ReSharper", "LocalVariableHidesMember", Justification = "Design")]
  public abstract class Property : IProperty, IChanged
  {
    #region Constants

    /// <summary>
    /// Static key objects identify each event in the per-instance handler list; keys are compared
    /// by reference, so one object per event is shared by every property.
    /// </summary>
    private static readonly object _isDirtyChangedEvent = new object();

    private static readonly object _isReadOnlyChangedEvent = new object();

    private static readonly object _valueChangedEvent = new object();

    #endregion Constants

    #region Fields

    private AutoSizeStrategy _customAutoSizeStrategy;

    private object _defaultValue;

    private IProperty _dependsOn;

    private string _description;

    /// <summary>
    /// Stays null until a handler is added, so a property with no listeners never allocates a list.
    /// </summary>
    private EventHandlerList _events;

    /// <summary>
    /// The Valueless and PreventAutoDirty bits change how IsDirty, IsReadOnly and value changes
    /// behave.
    /// </summary>
    private PropertyFlags _flags;

    private string _hintText;

    private bool _isDirty;

    private bool _isReadOnly;

    private string _name;

    private IPropertyCategory _parent;

    private object _propertyValue;

    private string _text;

    private PropertyTextLayoutHint _textLayoutMode;

    #endregion Fields

    #region Constructors

    protected Property(string name, object defaultValue, bool isReadOnly)
      : this(name, defaultValue, isReadOnly, null)
    {
    }

    /// <summary>
    /// Value starts equal to the default and dirty starts false; the fields are set directly, so no
    /// change events fire during construction.
    /// </summary>
    protected Property(string name, object defaultValue, bool isReadOnly, string labelText)
    {
      _name = name;
      _defaultValue = defaultValue;
      _propertyValue = defaultValue;
      _isReadOnly = isReadOnly;
      _isDirty = false;
      _text = labelText;
    }

    #endregion Constructors

    #region Events

    [Category("Property Changed")]
    [SuppressMessage("Microsoft.Design", "CA1070:DoNotExposeEventsThroughBaseClasses", Justification = "This is how Control works, so I do it too.")]
    [SuppressMessage("Microsoft.Naming", "CA1715:IdentifiersShouldHaveCorrectPrefix", Justification = "This note follows .NET conventions.")]
    public event EventHandler IsDirtyChanged
    {
      add { Events.AddHandler(_isDirtyChangedEvent, value); }
      // Removal reads the field rather than Events, so removing a handler never creates an empty
      // list.
      remove { if (_events != null) _events.RemoveHandler(_isDirtyChangedEvent, value); }
    }

    [Category("Property Changed")]
    [SuppressMessage("Microsoft.Design", "CA1070:DoNotExposeEventsThroughBaseClasses", Justification = "This is how Control works, so I do it too.")]
    [SuppressMessage("Microsoft.Naming", "CA1715:IdentifiersShouldHaveCorrectPrefix", Justification = "This note follows .NET conventions.")]
    public event EventHandler IsReadOnlyChanged
    {
      add { Events.AddHandler(_isReadOnlyChangedEvent, value); }
      remove { if (_events != null) _events.RemoveHandler(_isReadOnlyChangedEvent, value); }
    }

    [Category("Property Changed")]
    [SuppressMessage("Microsoft.Design", "CA1070:DoNotExposeEventsThroughBaseClasses", Justification = "This is how Control works, so I do it too.")]
    [SuppressMessage("Microsoft.Naming", "CA1715:IdentifiersShouldHaveCorrectPrefix", Justification = "This note follows .NET conventions.")]
    public event EventHandler ValueChanged
    {
      add { Events.AddHandler(_valueChangedEvent, value); }
      remove { if (_events != null) _events.RemoveHandler(_valueChangedEvent, value); }
    }

    #endregion Events

    #region Properties

    public AutoSizeStrategy CustomAutoSizeStrategy
    {
      get { return _customAutoSizeStrategy; }
      set { _customAutoSizeStrategy = value; }
    }

    public IProperty DependsOn
    {
      get { return _dependsOn; }
      set { _dependsOn = value; }
    }

    public string Description
    {
      get { return _description; }
      set { _description = value; }
    }

    public string HintText
    {
      get { return _hintText; }
      set { _hintText = value; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual bool IsDirty
    {
      get
      {
        // Reads false whenever Valueless is set, whatever the stored flag holds.
        return (_flags & PropertyFlags.Valueless) == 0 && _isDirty;
      }
      set
      {
        // Compares against the effective value, so with Valueless set, assigning true still stores
        // it and raises IsDirtyChanged while the getter keeps returning false.
        if (IsDirty != value)
        {
          _isDirty = value;

          OnIsDirtyChanged(EventArgs.Empty);
        }
      }
    }

    [Category("Behavior")]
    [DefaultValue(false)]
    public virtual bool IsReadOnly
    {
      get
      {
        // Reads true whenever Valueless is set, regardless of the stored flag; the setter compares
        // against this effective value.
        return (this._flags & PropertyFlags.Valueless) != 0 || this._isReadOnly;
      }
      set
      {
        if (this.IsReadOnly != value)
        {
          this._isReadOnly = value;

          this.OnIsReadOnlyChanged(EventArgs.Empty);
        }
      }
    }
    public string Name
    {
      get { return _name; }
      set { _name = value; }
    }

    public IPropertyCategory Parent
    {
      get { return _parent; }
      set { _parent = value; }
    }

    public string Text
    {
      get { return _text; }
      set { _text = value; }
    }

    public PropertyTextLayoutHint TextLayout
    {
      get { return _textLayoutMode; }
      set { _textLayoutMode = value; }
    }

    #endregion Properties

    #region Interfaces

    object IProperty.DefaultValue
    {
      get { return DefaultPropertyValue; }
      set { DefaultPropertyValue = value; }
    }

    Type IProperty.EditorType
    {
      get { return GetEditorType(); }
    }

    /// <summary>
    /// Shares the same field as the protected Flags property; setting flags through either raises
    /// no event.
    /// </summary>
    PropertyFlags IProperty.Flags
    {
      get { return _flags; }
      set { _flags = value; }
    }

    object IProperty.Value
    {
      get { return PropertyValue; }
      set { PropertyValue = value; }
    }

    #endregion Interfaces

    #region Protected Properties

    /// <summary>
    /// Changing the default raises no event and leaves IsDirty untouched; the static object.Equals
    /// treats two nulls as equal and compares boxed values with their own Equals.
    /// </summary>
    protected virtual object DefaultPropertyValue
    {
      get { return _defaultValue; }
      set
      {
        if (!Equals(_defaultValue, value))
          _defaultValue = value;
      }
    }

    /// <summary>
    /// Created on first access; the add accessors come through here, while the raisers and removers
    /// read the field and skip their work when it is null.
    /// </summary>
    protected EventHandlerList Events
    {
      get
      {
        if (_events == null)
          _events = new EventHandlerList();

        return _events;
      }
    }

    protected PropertyFlags Flags
    {
      get { return _flags; }
      set { _flags = value; }
    }

    protected virtual object PropertyValue
    {
      get { return _propertyValue; }
      set
      {
        // Assigning an equal value again, such as a boxed 5 over a boxed 5, raises nothing and
        // leaves IsDirty as it was.
        if (!Equals(_propertyValue, value))
        {
          _propertyValue = value;

          OnValueChanged(EventArgs.Empty);
        }
      }
    }

    #endregion Protected Properties

    #region Methods

    /// <summary>
    /// Subclasses read or write their value using the given settings key; outside callers reach
    /// these through the explicit IProperty members.
    /// </summary>
    protected abstract void Load(ISettingsKey storage);

    protected abstract void Save(ISettingsKey storage);

    #endregion Methods

    #region Interface

    void IProperty.Load(ISettingsKey storage)
    {
      Load(storage);
    }

    void IProperty.Save(ISettingsKey storage)
    {
      Save(storage);
    }

    #endregion Interface

    #region Protected Methods

    /// <summary>
    /// Returns null unless a subclass overrides it; IProperty.EditorType exposes the result.
    /// </summary>
    protected virtual Type GetEditorType()
    {
      return null;
    }

    protected virtual void OnIsDirtyChanged(EventArgs e)
    {
      EventHandler eventHandler;

      if (_events != null)
      {
        eventHandler = (EventHandler)_events[_isDirtyChangedEvent];

        if (eventHandler != null)
          eventHandler(this, e);
      }
    }

    protected virtual void OnIsReadOnlyChanged(EventArgs e)
    {
      EventHandler eventHandler;

      if (_events != null)
      {
        eventHandler = (EventHandler)_events[_isReadOnlyChangedEvent];

        if (eventHandler != null)
          eventHandler(this, e);
      }
    }

    protected virtual void OnValueChanged(EventArgs e)
    {
      EventHandler eventHandler;

      // With PreventAutoDirty set, a value change neither marks the property dirty nor raises
      // ValueChanged; otherwise IsDirtyChanged fires first, if the flag flips, and ValueChanged
      // handlers run after it.
      if ((_flags & PropertyFlags.PreventAutoDirty) == 0)
      {
        IsDirty = true;

        if (_events != null)
        {
          eventHandler = (EventHandler)_events[_valueChangedEvent];

          if (eventHandler != null)
            eventHandler(this, e);
        }
      }
    }

    #endregion Protected Methods
  }
}
