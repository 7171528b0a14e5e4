/*
 * Abstract base for property editors built on the generic NumericUpDown<T> control, keeping the
 * control's value and a numeric property in step in both directions. Assigning Property applies a
 * ScalarProperty<T> range, refreshes the enabled state, then pushes the property's value into the
 * control. User changes flow back to the property through OnValueChanged. Changing the font
 * resizes the control to fit the widest minimum value for T's size.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.Drawing;
using Cyotek.Windows.Forms;

namespace Cyotek.ApplicationServices.PropertySystem.Editors
{
  [ToolboxItem(false)]
  public abstract class NumericPropertyUpDownEditor<T> : NumericUpDown<T>, IPropertyEditor where T : struct, IEquatable<T>, IComparable<T>
  {
    #region State Variables

    private IProperty _property;

    private IPropertyEditorHost _host;

    #endregion

    #region  Constructors & Destructor

    protected NumericPropertyUpDownEditor()
    {
    }

    #endregion

    #region Protected Properties

    /// <summary>
    /// Gets or sets the <see cref="IPropertyEditorHost"/> storing this property editor.
    /// </summary>
    /// <value>
    /// The <see cref="IPropertyEditorHost"/> storing this property editor.
    /// </value>
    protected IPropertyEditorHost Host
    {
      get { return _host; }
      set { _host = value; }
    }

    #endregion

    #region Instance Methods

    protected virtual bool IsValid()
    {
      return true;
    }

    protected virtual void OnDependencyChanged()
    {
      // Enabled only with no dependency or a BooleanProperty dependency whose value is true.
      this.Enabled = this.Property.DependsOn == null || (this.Property.DependsOn is BooleanProperty && (bool)this.Property.DependsOn.Value);
    }

    protected override void OnFontChanged(EventArgs e)
    {
      T t = default(T);
      string text;

      base.OnFontChanged(e);

      // Picks the signed minimum of T's size as the text to measure; for example, int and uint
      // both measure -2147483648. Types not listed, such as long, ulong or floating-point types,
      // measure the Int64 minimum.
      switch(Type.GetTypeCode(t.GetType()))
      {
        case TypeCode.SByte:
        case TypeCode.Byte:
          text = sbyte.MinValue.ToString();
          break;

        case TypeCode.Int16:
        case TypeCode.UInt16:
          text = Int16.MinValue.ToString();
          break;

        case TypeCode.Int32:
        case TypeCode.UInt32:
          text = Int32.MinValue.ToString();
          break;

        default:
          text = Int64.MinValue.ToString();
          break;
      }

      Size size = TextRenderer.MeasureText(text, this.Font, Size.Empty, TextFormatFlags.NoPadding);

      this.Width = size.Width + SystemInformation.VerticalScrollBarWidth;
    }

    protected override void OnValueChanged(EventArgs e)
    {
      base.OnValueChanged(e);

      // Skips the write when the values are already equal, so the value pushed in by the Property
      // setter is not written straight back.
      if(this.Property != null && object.Equals(this.Property.Value, this.Value) == false)
      {
        this.Property.Value = this.Value;
      }
    }
    #endregion

    #region IPropertyEditor Interface

    void IPropertyEditor.Attach(IPropertyEditorHost host)
    {
      this.Host = host;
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
        ScalarProperty<T> property;

        // A property that is not a ScalarProperty<T> is still accepted but leaves the existing
        // range unchanged.
        property = value as ScalarProperty<T>;

        if(property != null)
        {
          this.Minimum = property.Minimum;
          this.Maximum = property.Maximum;
        }

        _property = value;

        this.OnDependencyChanged();

        if(value.Value != null)
        {
          // Unboxes to T, so the stored value must be exactly of type T.
          this.Value = (T)value.Value;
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
    #endregion
  }
}
