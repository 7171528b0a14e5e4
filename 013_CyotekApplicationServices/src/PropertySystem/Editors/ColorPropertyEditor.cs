/*
 * Binds a color button to a property in both directions. Assigning Property sets the enabled state
 * from the property's dependency, then copies a non-null stored Color into the button. When the
 * button's color changes, OnColorChanged writes it back to the property only if it differs from
 * the stored value. The editor is enabled when there is no dependency, or when the dependency is a
 * BooleanProperty holding true. Any other kind of dependency also leaves it enabled. Attach only
 * stores the host, and the editor reports no auto-size, no flags and, unless a subclass overrides
 * IsValid, always valid.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.ApplicationServices.PropertySystem;
using Cyotek.Windows.Forms;

namespace Cyotek.ApplicationServices.PropertySystem.Editors
{
  [ToolboxItem(false)]
  public class ColorPropertyEditor : ColorButton, IPropertyEditor
  {
    #region Fields

    private IProperty _property;

    private IPropertyEditorHost _host;

    #endregion Fields

    #region Constructors

    public ColorPropertyEditor()
    {
      // Starting size before any host layout; alpha is set to be ignored on the button.
      this.Size = new Size(100, 23);

      this.IgnoreAlphaChannel = true;
    }
    #endregion Constructors

    #region Protected Instance Properties

    protected IPropertyEditorHost Host
    {
      get { return _host; }
      set { _host = value; }
    }
    #endregion Protected Instance Properties

    #region Protected Instance Methods

    protected virtual bool IsValid()
    {
      return true;
    }

    protected override void OnColorChanged(EventArgs e)
    {
      if (this.Property != null)
      {
        // The stored value is cast straight to Color, so the property is expected to hold a Color
        // here.
        Color color = (Color)this.Property.Value;

        // The comparison keeps a color that already matches the property, such as one the Property
        // setter just copied in, from being written back again.
        if (color != this.Color)
        {
          this.Property.Value = this.Color;
        }
      }

      base.OnColorChanged(e);
    }

    protected virtual void OnDependencyChanged()
    {
      if (this.Property.DependsOn != null)
      {
        bool enabled = true;

        // A dependency of any type other than BooleanProperty keeps enabled at true.
        if (this.Property.DependsOn is BooleanProperty)
        {
          enabled = ((BooleanProperty)this.Property.DependsOn).Value;
        }

        this.Enabled = enabled;
      }
      else
      {
        this.Enabled = true;
      }
    }

    #endregion Protected Instance Methods

    #region Interface IPropertyEditor

    void IPropertyEditor.Attach(IPropertyEditorHost host)
    {
      _host = host;
    }

    void IPropertyEditor.DependencyChanged()
    {
      this.OnDependencyChanged();
    }

    public virtual IProperty Property
    {
      get { return _property; }
      set
      {
        _property = value;

        this.OnDependencyChanged();

        // A null stored value leaves the button's current color as it is.
        if (value.Value != null)
        {
          this.Color = (Color)value.Value;
        }
      }
    }

    AutoSizeStrategy IPropertyEditor.AutoSize
    {
      get { return AutoSizeStrategy.None; }
    }

    PropertyEditorFlags IPropertyEditor.Flags
    {
      get { return PropertyEditorFlags.None; }
    }

    bool IPropertyEditor.IsValid
    {
      get { return this.IsValid(); }
    }

    #endregion Interface IPropertyEditor
  }
}
