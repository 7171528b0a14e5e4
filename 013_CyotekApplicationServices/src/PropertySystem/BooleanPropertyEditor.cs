using System;
using System.ComponentModel;
using System.Windows.Forms;
using Cyotek.ApplicationServices;

namespace Cyotek.ApplicationServices.PropertySystem
{
  /// <summary>
  /// Represents is a <see cref="PropertyEditor"/> subclass which allows editing of <see cref="BooleanProperty"/> objects using a standard CheckBox.
  /// </summary>
  [ToolboxItem(false)]
  public class BooleanPropertyEditor : CheckBox, IPropertyEditor
  {
    #region Instance Fields

    private IProperty _property;
    private IPropertyEditorHost _propertyEditorHost;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="BooleanPropertyEditor"/> class.
    /// </summary>
    public BooleanPropertyEditor()
    {
      // With no margin, the check box lines up with the other editors in the host's layout.
      this.Margin = new Padding(0);
      this.AutoSize = true;
      this.AutoEllipsis = true;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets the host.
    /// </summary>
    /// <value>
    /// The host.
    /// </value>
    protected IPropertyEditorHost Host
    {
      get
      {
        return _propertyEditorHost;
      }

      set
      {
        _propertyEditorHost = value;
      }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Gets a value indicating whether this instance is valid.
    /// </summary>
    protected virtual bool IsValid()
    {
      return true;
    }

    /// <summary>
    /// Raises the <see cref="E:System.Windows.Forms.CheckBox.CheckedChanged" /> event.
    /// </summary>
    /// <param name="e">An <see cref="T:System.EventArgs" /> that contains the event data.</param>
    protected override void OnCheckedChanged(EventArgs e)
    {
      // The base call raises CheckedChanged first; the property is then brought into line with the
      // box.
      base.OnCheckedChanged(e);

      // The value is written only when it differs, so setting Checked from the property does not
      // write the same value back.
      if ((bool)this.Property.Value != this.Checked)
      {
        this.Property.Value = this.Checked;
      }
    }

    /// <summary>
    /// Called when the dependency property's value has been changed.
    /// </summary>
    protected virtual void OnDependencyChanged()
    {
      // With no DependsOn the box stays enabled. When DependsOn is set, the box is enabled only if
      // that property is a BooleanProperty whose Value is true; any other type disables it.
      bool isEnabled;

      isEnabled = true;

      if (this.Property.DependsOn != null)
      {
        isEnabled = this.Property.DependsOn is BooleanProperty && ((BooleanProperty)this.Property.DependsOn).Value;
      }

      this.Enabled = isEnabled;
    }

    #endregion

    #region IPropertyEditor Methods

    /// <summary>
    /// Attaches the specified host.
    /// </summary>
    /// <param name="host">The host.</param>
    void IPropertyEditor.Attach(IPropertyEditorHost host)
    {
      this.Host = host;
    }

    /// <summary>
    /// Called when the dependant property value has changed.
    /// </summary>
    void IPropertyEditor.DependencyChanged()
    {
      this.OnDependencyChanged();
    }

    #endregion

    #region IPropertyEditor Properties

    /// <summary>
    /// Gets or sets the AutoSize strategy to use for this editor.
    /// </summary>
    /// <returns>
    /// One of the <see cref="AutoSizeStrategy"/> values.
    /// </returns>
    AutoSizeStrategy IPropertyEditor.AutoSize
    {
      get
      {
        // Fill lets the host stretch this editor across its cell.
        return AutoSizeStrategy.Fill;
      }
    }

    /// <summary>
    /// Gets the flags.
    /// </summary>
    /// <value>
    /// The flags.
    /// </value>
    PropertyEditorFlags IPropertyEditor.Flags
    {
      get
      {
        // The check box shows the property's Text itself, so the host must not draw a separate
        // label for it.
        return PropertyEditorFlags.IgnoreLabel;
      }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is valid.
    /// </summary>
    /// <value>
    /// <c>true</c> if this instance is valid; otherwise, <c>false</c>.
    /// </value>
    bool IPropertyEditor.IsValid
    {
      get
      {
        return this.IsValid();
      }
    }

    #endregion

    /// <summary>
    /// Gets the property associated with this editor
    /// </summary>
    public virtual IProperty Property
    {
      get
      {
        return _property;
      }

      set
      {
        bool? booleanValue;

        // The field is set first so that OnDependencyChanged below reads the new property.
        _property = value;

        // Read as a nullable bool. When the result has no value, Checked is left as it was.
        booleanValue = value.GetValue<bool?>();

        this.Text = value.Text;
        this.AutoEllipsis = true;
        // FlatStyle.System draws the check box with the operating system's own style.
        this.FlatStyle = FlatStyle.System;

        // Enabled is set before Checked, so the box already shows the right state when the value
        // is applied.
        this.OnDependencyChanged();

        if (booleanValue.HasValue)
        {
          // Setting Checked raises OnCheckedChanged, but the equality check there stops a write
          // back to the property.
          this.Checked = booleanValue.Value;
        }
      }
    }
  }
}
