/*
 * A group box with a Checked state that edits a SlidingDate as either an absolute date in a date
 * picker or a sliding age in days in an up-down, with two radio buttons choosing between them.
 * When the group is unchecked, the value is SlidingDate.Empty. User edits flow through ApplyState
 * into Value, and setting Value flows through ApplyValue back into the child controls. The shared
 * updating flag stops each direction from re-entering the other. PositionControls lays the
 * children out in two rows whenever the caption text, the font or the layout changes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Layout;
using Cyotek.Windows.Forms;
using RadioButton = System.Windows.Forms.RadioButton;

namespace Cyotek.CopyTools.Editors
{
  [DefaultEvent(nameof(ValueChanged))]
  [DefaultProperty(nameof(Value))]
  public class SlidingDateEditor : Cyotek.Windows.Forms.GroupBox
  {
    #region Static Fields

    /// <summary>
    /// These are keys for handlers kept in the inherited Events list, and each event's add, remove
    /// and raise use the same key.
    /// </summary>
    private static readonly object AbsoluteTextChangedEvent = new object();

    private static readonly object SlidingTextChangedEvent = new object();

    private static readonly object ValueChangedEvent = new object();

    #endregion

    #region Fields

    private readonly DateTimePicker datePicker;

    private readonly RadioButton absoluteRadioButton;

    private readonly IntegerUpDown slidingUpDown;

    private const string DefaultAbsoluteText = "Date:";

    private const string DefaultSlidingText = "Days:";

    private readonly RadioButton slidingRadioButton;

    private string absoluteText;

    /// <summary>
    /// Set while ApplyState or ApplyValue runs, so that control changes they make, which fire the
    /// child handlers, do not loop back into the other method.
    /// </summary>
    private bool updating;

    private string slidingText;

    /// <summary>
    /// Backing store for Value, already updated before OnValueChanged runs, so ApplyValue reads the
    /// new value.
    /// </summary>
    private SlidingDate currentValue;

    #endregion

    #region Constructors

    public SlidingDateEditor()
    {
      this.absoluteRadioButton = new RadioButton
      {
        AutoSize = true
      };

      this.slidingRadioButton = new RadioButton
      {
        AutoSize = true
      };

      this.datePicker = new DateTimePicker();

      // Sliding ages above 3650 days cannot be entered.
      this.slidingUpDown = new IntegerUpDown
      {
        Maximum = 3650
      };

      // Both radio buttons share one handler, and editing either input also selects its radio
      // button.
      this.absoluteRadioButton.CheckedChanged += this.OnRadioButtonCheckedChanged;
      this.slidingRadioButton.CheckedChanged += this.OnRadioButtonCheckedChanged;
      this.datePicker.ValueChanged += this.OnDatePickerValueChanged;
      this.slidingUpDown.ValueChanged += this.OnIntegerUpDownValueChanged;

      this.Controls.Add(this.absoluteRadioButton);
      this.Controls.Add(this.datePicker);
      this.Controls.Add(this.slidingRadioButton);
      this.Controls.Add(this.slidingUpDown);

      // Going through the properties pushes the text onto the radio buttons and lays out the
      // controls; the fields start null, so the inequality check passes.
      this.AbsoluteText = "Date:";
      this.SlidingText = "Days:";
    }

    #endregion

    #region Public Events

    [Category("Property Changed")]
    public event EventHandler AbsoluteTextChanged
    {
      add => this.Events.AddHandler(AbsoluteTextChangedEvent, value);
      remove => this.Events.RemoveHandler(AbsoluteTextChangedEvent, value);
    }

    [Category("Property Changed")]
    public event EventHandler SlidingTextChanged
    {
      add => this.Events.AddHandler(SlidingTextChangedEvent, value);
      remove => this.Events.RemoveHandler(SlidingTextChangedEvent, value);
    }

    [Category("Property Changed")]
    public event EventHandler ValueChanged
    {
      add => this.Events.AddHandler(ValueChangedEvent, value);
      remove => this.Events.RemoveHandler(ValueChangedEvent, value);
    }

    #endregion

    #region Protected Methods

    protected override void Dispose(bool disposing)
    {
      // Handlers are unhooked before base disposal tears down the child controls.
      if (disposing)
      {
        if (this.absoluteRadioButton != null)
        {
          this.absoluteRadioButton.CheckedChanged -= this.OnRadioButtonCheckedChanged;
        }

        if (this.slidingRadioButton != null)
        {
          this.slidingRadioButton.CheckedChanged -= this.OnRadioButtonCheckedChanged;
        }

        if (this.datePicker != null)
        {
          this.datePicker.ValueChanged -= this.OnDatePickerValueChanged;
        }

        if (this.slidingUpDown != null)
        {
          this.slidingUpDown.ValueChanged -= this.OnIntegerUpDownValueChanged;
        }
      }

      base.Dispose(disposing);
    }

    protected virtual void OnAbsoluteTextChanged(EventArgs e)
    {
      EventHandler handler;

      // The caption sets the radio button's width and therefore the picker's left edge, so the
      // layout is redone.
      this.absoluteRadioButton.Text = this.absoluteText;
      this.PositionControls();

      handler = (EventHandler)this.Events[AbsoluteTextChangedEvent];
      handler?.Invoke(this, e);
    }

    protected override void OnCheckedChanged(EventArgs e)
    {
      base.OnCheckedChanged(e);
      // Checking or unchecking the group switches Value between the current inputs and
      // SlidingDate.Empty.
      this.ApplyState();
    }

    protected override void OnFontChanged(EventArgs e)
    {
      base.OnFontChanged(e);
      this.PositionControls();
    }

    protected override void OnLayout(LayoutEventArgs levent)
    {
      base.OnLayout(levent);
      this.PositionControls();
    }

    protected virtual void OnSlidingTextChanged(EventArgs e)
    {
      EventHandler handler;

      this.slidingRadioButton.Text = this.slidingText;
      this.PositionControls();

      handler = (EventHandler)this.Events[SlidingTextChangedEvent];
      handler?.Invoke(this, e);
    }

    protected virtual void OnValueChanged(EventArgs e)
    {
      EventHandler handler;

      this.ApplyValue();

      handler = (EventHandler)this.Events[ValueChangedEvent];
      handler?.Invoke(this, e);
    }

    #endregion

    #region Private Methods

    private void OnDatePickerValueChanged(object sender, EventArgs e)
    {
      // Editing the date implies absolute mode. If that button was already checked, CheckedChanged
      // does not fire, so ApplyState is called directly.
      this.absoluteRadioButton.Checked = true;
      this.ApplyState();
    }

    private void OnIntegerUpDownValueChanged(object sender, EventArgs e)
    {
      // Same as the date picker: editing the day count selects sliding mode, then Value is
      // recomputed.
      this.slidingRadioButton.Checked = true;
      this.ApplyState();
    }

    private void OnRadioButtonCheckedChanged(object sender, EventArgs e)
    {
      this.ApplyState();
    }

    private void PositionControls()
    {
      Rectangle clientRectangle;
      int left;
      int height;
      int top;
      Size size;

      // First row: the absolute radio button sits at the top left of DisplayRectangle, and the
      // picker is shifted down by the gap between the two controls' text baselines so their text
      // lines up.
      this.absoluteRadioButton.Location = this.DisplayRectangle.Location;

      top = this.absoluteRadioButton.Top + Math.Abs((DesignerHelpers.GetBaselinePosition(this.absoluteRadioButton) - DesignerHelpers.GetBaselinePosition(this.datePicker)));

      left = this.absoluteRadioButton.Right + this.absoluteRadioButton.Margin.Right + this.datePicker.Margin.Left;
      size = TextRenderer.MeasureText(this.absoluteText, this.Font);
      // The width is the caption's text width plus one scroll bar width, so it follows the label
      // text. Height is left out of BoundsSpecified, so the 0 is ignored.
      this.datePicker.SetBounds(left, top, size.Width + SystemInformation.VerticalScrollBarWidth, 0, BoundsSpecified.X | BoundsSpecified.Y | BoundsSpecified.Width);

      clientRectangle = this.DisplayRectangle;
      left = clientRectangle.Left;
      // The second row starts below whichever first-row control reaches lower, counting its bottom
      // margin. For example, a radio bottom of 20+3 and a picker bottom of 26+3 give 29, and the
      // sliding button's top margin is added to that.
      height = Math.Max(this.absoluteRadioButton.Bottom + this.absoluteRadioButton.Margin.Bottom, this.datePicker.Bottom + this.datePicker.Margin.Bottom);

      this.slidingRadioButton.Location = new Point(left, height + this.slidingRadioButton.Margin.Top);

      // The up-down is aligned to the sliding radio button's baseline in the same way as the first
      // row.
      top = this.slidingRadioButton.Top + Math.Abs((DesignerHelpers.GetBaselinePosition(this.slidingRadioButton) - DesignerHelpers.GetBaselinePosition(this.slidingUpDown)));

      left = this.slidingRadioButton.Right + this.slidingRadioButton.Margin.Right + this.slidingUpDown.Margin.Left;
      size = TextRenderer.MeasureText(this.slidingText, this.Font);
      this.slidingUpDown.SetBounds(left, top, size.Width + SystemInformation.VerticalScrollBarWidth, 0, BoundsSpecified.X | BoundsSpecified.Y | BoundsSpecified.Width);
    }

    /// <summary>
    /// Rebuilds Value from the controls: the picker date if the absolute button is checked,
    /// otherwise the up-down's day count, and Empty when the group is unchecked. Setting Value
    /// reaches ApplyValue, which returns at once because updating is set.
    /// </summary>
    private void ApplyState()
    {
      if (!this.updating)
      {
        this.updating = true;
        if (this.Checked)
        {
          this.Value = this.absoluteRadioButton.Checked ? new SlidingDate(this.datePicker.Value) : new SlidingDate(this.slidingUpDown.Value);
        }
        else
        {
          this.Value = SlidingDate.Empty;
        }

        this.updating = false;
      }
    }

    /// <summary>
    /// Pushes currentValue into the controls. An AbsoluteDate later than DateTime.MinValue selects
    /// absolute mode, and any other value selects sliding mode with SlidingAge. The Checked and
    /// child value changes fire handlers that reach ApplyState, which does nothing while updating
    /// is set.
    /// </summary>
    private void ApplyValue()
    {
      if (!this.updating)
      {
        this.updating = true;
        this.Checked = !this.currentValue.IsEmpty;

        if (this.currentValue.AbsoluteDate > DateTime.MinValue)
        {
          this.absoluteRadioButton.Checked = true;
          this.datePicker.Value = this.currentValue.AbsoluteDate;
        }
        else
        {
          this.slidingRadioButton.Checked = true;
          this.slidingUpDown.Value = this.currentValue.SlidingAge;
        }

        this.updating = false;
      }
    }

    #endregion

    #region Public Properties

    [DefaultValue(DefaultAbsoluteText)]
    [Category("Appearance")]
    public string AbsoluteText
    {
      get => this.absoluteText;
      set
      {
        // Only a different string updates the button, redoes the layout and raises
        // AbsoluteTextChanged.
        if (this.absoluteText != value)
        {
          this.absoluteText = value;
          this.OnAbsoluteTextChanged(EventArgs.Empty);
        }
      }
    }

    [DefaultValue(DefaultSlidingText)]
    [Category("Appearance")]
    public string SlidingText
    {
      get => this.slidingText;
      set
      {
        if (this.slidingText != value)
        {
          this.slidingText = value;
          this.OnSlidingTextChanged(EventArgs.Empty);
        }
      }
    }

    [DefaultValue("")]
    [Category("Data")]
    public SlidingDate Value
    {
      get => this.currentValue;
      set
      {
        // An equal SlidingDate raises no ValueChanged and leaves the controls untouched.
        if (this.currentValue != value)
        {
          this.currentValue = value;
          this.OnValueChanged(EventArgs.Empty);
        }
      }
    }

    #endregion
  }
}
