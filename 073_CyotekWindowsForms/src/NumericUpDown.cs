/*
 * Up-down control that exposes its base's decimal Value, Minimum and Maximum as type T, converting
 * both ways with Convert.ChangeType in the current culture, and adds an empty state tracked by
 * HasValue. Clearing HasValue blanks the text; assigning Value, any value change, or Enter with
 * parseable text sets it again. While focused, the control listens to its inner text box's
 * PreviewKeyDown so Enter validates the text and recomputes HasValue, and the handler is detached
 * on focus loss. ReadOnly reaches the child controls and blocks DownButton, and blocks UpButton
 * once a value exists.
 */
namespace Cyotek.Windows.Forms
{
  #region Using Directives

  using System;
  using System.ComponentModel;
  using System.Diagnostics.CodeAnalysis;
  using System.Globalization;
  using System.Windows.Forms;

  #endregion

  [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Will refactor when time allows")]
  public class NumericUpDown<T> : NumericUpDown
    where T : struct
  {
    #region Fields

    private bool _hasValue;

    #endregion Fields

    #region Constructors

    [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "Required to set default values")]
    protected NumericUpDown()
    {
      // Starts with a value, so the text is not blanked at construction.
      this.HasValue = true;
    }

    #endregion Constructors

    #region Properties

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool HasValue
    {
      get { return _hasValue; }
      // Setting false blanks the text; setting true does not restore it.
      set { _hasValue = value; if (!value) this.Text = string.Empty; }
    }

    [Category("Behavior")]
    [DefaultValue(100)]
    public virtual T Maximum
    {
      // With T as int, a base value of 2.5m converts to 2 and one outside int's range throws
      // OverflowException; the setter converts back to decimal.
      get { return (T)Convert.ChangeType(base.Maximum, typeof(T), CultureInfo.CurrentCulture); }
      set { base.Maximum = (decimal)Convert.ChangeType(value, typeof(decimal), CultureInfo.CurrentCulture); }
    }

    [Category("Behavior")]
    [DefaultValue(0)]
    public virtual T Minimum
    {
      get { return (T)Convert.ChangeType(base.Minimum, typeof(T), CultureInfo.CurrentCulture); }
      set { base.Minimum = (decimal)Convert.ChangeType(value, typeof(decimal), CultureInfo.CurrentCulture); }
    }

    public new bool ReadOnly
    {
      get { return base.ReadOnly; }
      set
      {
        base.ReadOnly = value;

        // The text box only becomes read-only, so its text can still be selected, while every
        // other child control, such as the buttons, is disabled.
        foreach (Control control in this.Controls)
        {
          if (control is TextBox)
            ((TextBox)control).ReadOnly = value;
          else
            control.Enabled = !value;
        }
      }
    }

    [Category("Behavior")]
    [DefaultValue(0)]
    public virtual T Value
    {
      get { return (T)Convert.ChangeType(base.Value, typeof(T), CultureInfo.CurrentCulture); }
      // If the text is still empty after the assignment, as it can be when HasValue was cleared
      // earlier, it is filled from value.ToString() with no extra formatting.
      set { base.Value = (decimal)Convert.ChangeType(value, typeof(decimal), CultureInfo.CurrentCulture); this.HasValue = true; if (string.IsNullOrEmpty(this.Text)) this.Text = value.ToString(); }
    }

    protected TextBox TextBox
    {
      get
      {
        TextBox result;

        result = null;

        // Returns the first TextBox child, or null when there is none.
        foreach (Control control in this.Controls)
        {
          result = control as TextBox;

          if (result != null)
            break;
        }

        return result;
      }
    }

    #endregion Properties

    #region Methods

    public override void DownButton()
    {
      if (!this.ReadOnly)
        base.DownButton();
    }

    public override void UpButton()
    {
      // From the empty state, the first up press shows Minimum instead of stepping, raises
      // ValueChanged directly, and does so even when ReadOnly.
      if (!this.HasValue)
      {
        this.Text = this.Minimum.ToString();
        this.Value = this.Minimum;
        this.OnValueChanged(EventArgs.Empty);
      }
      else
      {
        if (!this.ReadOnly)
          base.UpButton();
      }
    }

    protected override void OnEnter(EventArgs e)
    {
      base.OnEnter(e);

      // Selects the whole text on entry, so typing replaces it.
      this.Select(0, this.Text.Length);
    }

    protected override void OnGotFocus(EventArgs e)
    {
      TextBox textBox;

      textBox = this.TextBox;

      // Attached on each focus gain and detached on focus loss, so the text box never holds more
      // than one copy of the handler.
      if (textBox != null)
        textBox.PreviewKeyDown += this.HandlePreviewKeyDown;

      base.OnGotFocus(e);
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
      // Enter is suppressed here; its handling happens in HandlePreviewKeyDown.
      if (e.KeyCode == Keys.Enter)
        e.SuppressKeyPress = true;

      base.OnKeyDown(e);
    }

    protected override void OnLostFocus(EventArgs e)
    {
      TextBox textBox;

      textBox = this.TextBox;

      if (textBox != null)
        textBox.PreviewKeyDown -= this.HandlePreviewKeyDown;

      base.OnLostFocus(e);
    }

    protected override void OnValueChanged(EventArgs e)
    {
      // Any value change, including stepping with the buttons, ends the empty state.
      this.HasValue = true;
      base.OnValueChanged(e);
    }

    private bool GetHasDecimalValue()
    {
      string text;

      text = this.Text;

      // NumberStyles.Number with the current culture accepts "1,234.5" under an English culture;
      // empty text or "abc" gives false.
      return !string.IsNullOrEmpty(text) && decimal.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out decimal _);
    }

    private void HandlePreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
    {
      switch (e.KeyCode)
      {
        // update the value
        case Keys.Enter:
          // Commits the typed text first, which can raise ValueChanged and set HasValue, then the
          // parse check decides; unparseable text sets HasValue false and blanks the text.
          this.ValidateEditText();
          this.HasValue = this.GetHasDecimalValue();
          break;
      }
    }

    #endregion Methods
  }
}
