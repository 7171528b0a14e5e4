/*
 * Edits a numeric scalar property as free text, parsing and range-checking the text on every
 * change. Assigning Property copies the ScalarProperty range into Minimum and Maximum and then
 * writes the value into Text, which runs the same parse path. Valid input that differs from the
 * property's value is written back and clears any error. Out-of-range or unparsable input records
 * an error through SetError, which also reports it to the attached host when there is one.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Cyotek.ApplicationServices.PropertySystem.Editors
{
  [ToolboxItem(false)]
  public class NumericPropertyEditor<T> : TextBox, IPropertyEditor where T : struct, IEquatable<T>, IComparable<T>
  {
    #region State Variables

    /// <summary>
    /// Starts false and becomes true only through ClearError, so IsValid reports false until a
    /// parsed value has been written back.
    /// </summary>
    private bool _isValid;

    private IPropertyEditorHost _host;

    private IProperty _property;

    private T _maximum;

    private T _minimum;

    #endregion

    #region  Constructors & Destructor

    public NumericPropertyEditor()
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

    protected T Maximum
    {
      get { return _maximum; }
      set { _maximum = value; }
    }

    protected T Minimum
    {
      get { return _minimum; }
      set { _minimum = value; }
    }

    #endregion

    #region Instance Methods

    protected void ClearError()
    {
      _isValid = true;

      if(this.Host != null)
      {
        this.Host.ClearValidationError(this.Property);
      }
    }

    protected virtual bool IsValid()
    {
      return _isValid;
    }

    protected virtual void OnDependencyChanged()
    {
      // Enabled only with no dependency or a BooleanProperty dependency whose value is true.
      this.Enabled = this.Property.DependsOn == null || (this.Property.DependsOn is BooleanProperty && (bool)this.Property.DependsOn.Value);
    }

    protected override void OnFontChanged(EventArgs e)
    {
      base.OnFontChanged(e);

      Size size;

      // Sizes the box to fit a twelve-character negative number in the current font, plus a
      // vertical scroll bar's width.
      size = TextRenderer.MeasureText("-99999999999", this.Font, Size.Empty, TextFormatFlags.NoPadding);

      this.Width = size.Width + SystemInformation.VerticalScrollBarWidth;
    }

    protected override void OnTextChanged(EventArgs e)
    {
      base.OnTextChanged(e);

      try
      {
        T value;

        // Unparsable or empty text makes Convert.ChangeType throw, and the catch below reports the
        // innermost exception's message.
        value = (T)Convert.ChangeType(base.Text, typeof(T));

        // Example: with Minimum 0 and Maximum 10, the text 12 fails the second comparison and
        // reports "This property must be between 0 and 10".
        if(value.CompareTo(this.Minimum) < 0 || value.CompareTo(this.Maximum) > 0)
        {
          this.SetError(string.Format("This property must be between {0} and {1}", this.Minimum, this.Maximum));
        }
        else if(object.Equals(value, this.Property.Value) == false)
        {
          this.Property.Value = value;
          this.ClearError();
        }
      }
      catch(Exception ex)
      {
        this.SetError(ex.GetBaseException().Message);
      }
    }

    protected void SetError(string message)
    {
      _isValid = false;

      if(this.Host != null)
      {
        this.Host.SetValidationError(this.Property, message);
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
        // Null also throws here, because null fails the type test.
        if(value is ScalarProperty<T> == false)
        {
          throw new ArgumentException(string.Format("Property must be of type {0}.", typeof(ScalarProperty<T>).Name), nameof(value));
        }

        ScalarProperty<T> property;

        property = (ScalarProperty<T>)value;
        // The range is copied before Text is set, so the validation that setting Text triggers
        // uses the new limits.
        this.Minimum = property.Minimum;
        this.Maximum = property.Maximum;

        _property = value;

        this.OnDependencyChanged();

        if(value.Value != null)
        {
          this.Text = value.Value.ToString();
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
