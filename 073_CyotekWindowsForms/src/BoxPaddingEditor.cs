/*
 * Edits a BoxPadding through four integer spin boxes laid out as top, left, right and bottom.
 * Assigning Value writes all four spinners while PreventUpdating is set, then raises ValueChanged.
 * A spinner edit instead rebuilds a whole BoxPadding from all four spinners, clamps it to
 * MaxiumumValueSize and assigns it to Value. Setting MaxiumumValueSize caps top and bottom by its
 * Height and left and right by its Width.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Cyotek.Windows.Forms
{
  [DefaultEvent(nameof(ValueChanged))]
  public partial class BoxPaddingEditor : UserControl
  {
    #region Constants

    /// <summary>
    /// Only the identity of these objects matters: they are the keys for the handlers stored in the
    /// Events list.
    /// </summary>
    private static readonly object EventMaximumValueSizeChanged = new object();

    private static readonly object EventValueChanged = new object();

    #endregion

    #region Instance Fields

    private Size _maximumValueSize;

    private BoxPadding _value;

    /// <summary>
    /// True while OnValueChanged writes the spinners, so that their ValueChanged handler does not
    /// feed half-updated values back into Value.
    /// </summary>
    private bool _preventUpdating;

    #endregion

    #region Constructors

    public BoxPaddingEditor()
    {
      this.InitializeComponent();
    }

    #endregion

    #region Events

    [Category("Property Changed")]
    public event EventHandler MaximumValueSizeChanged
    {
      add => this.Events.AddHandler(EventMaximumValueSizeChanged, value);
      remove => this.Events.RemoveHandler(EventMaximumValueSizeChanged, value);
    }

    [Category("Property Changed")]
    public event EventHandler ValueChanged
    {
      add => this.Events.AddHandler(EventValueChanged, value);
      remove => this.Events.RemoveHandler(EventValueChanged, value);
    }

    #endregion

    #region Properties

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual Size MaxiumumValueSize
    {
      get => _maximumValueSize;
      set
      {
        // Assigning the size it already holds raises no event.
        if (this.MaxiumumValueSize != value)
        {
          _maximumValueSize = value;

          this.OnMaximumValueSizeChanged(EventArgs.Empty);
        }
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual BoxPadding Value
    {
      get => _value;
      set
      {
        // Assigning an equal padding fires nothing, so a spinner edit that yields the same padding
        // stops here.
        if (this.Value != value)
        {
          _value = value;

          this.OnValueChanged(EventArgs.Empty);
        }
      }
    }

    [Browsable(false)]
    protected bool PreventUpdating
    {
      get => _preventUpdating;
      set => _preventUpdating = value;
    }

    #endregion

    #region Methods

    protected virtual void OnMaximumValueSizeChanged(EventArgs e)
    {
      // With a maximum of 40x30, for example, left and right can go up to 40, while top and bottom
      // can go up to 30.
      this.topIntegerUpDown.Maximum = this.MaxiumumValueSize.Height;
      this.leftIntegerUpDown.Maximum = this.MaxiumumValueSize.Width;
      this.bottomIntegerUpDown.Maximum = this.MaxiumumValueSize.Height;
      this.rightIntegerUpDown.Maximum = this.MaxiumumValueSize.Width;

      if (this.Events[BoxPaddingEditor.EventMaximumValueSizeChanged] is EventHandler handler)
      {
        handler(this, e);
      }
    }

    protected virtual void OnValueChanged(EventArgs e)
    {
      // Without this flag, writing the top spinner would run the handler, which would read the old
      // bottom, left and right values and overwrite Value partway through the update.
      this.PreventUpdating = true;

      this.topIntegerUpDown.Value = this.Value.Top;
      this.bottomIntegerUpDown.Value = this.Value.Bottom;
      this.leftIntegerUpDown.Value = this.Value.Left;
      this.rightIntegerUpDown.Value = this.Value.Right;
      this.PreventUpdating = false;

      if (this.Events[BoxPaddingEditor.EventValueChanged] is EventHandler handler)
      {
        handler(this, e);
      }
    }

    private void IntegerUpDownEnterHandler(object sender, EventArgs e)
    {
    }

    private void IntegerUpDownValueChangedHandler(object sender, EventArgs e)
    {
      if (!this.PreventUpdating)
      {
        int top = Convert.ToInt32(this.topIntegerUpDown.Value);
        int right = Convert.ToInt32(this.rightIntegerUpDown.Value);
        int bottom = Convert.ToInt32(this.bottomIntegerUpDown.Value);
        int left = Convert.ToInt32(this.leftIntegerUpDown.Value);

        // An empty size means no clamping is done. With 40x30, a top of 50 becomes 30.
        if (!this.MaxiumumValueSize.IsEmpty)
        {
          top = Math.Min(top, this.MaxiumumValueSize.Height);
          right = Math.Min(right, this.MaxiumumValueSize.Width);
          bottom = Math.Min(bottom, this.MaxiumumValueSize.Height);
          left = Math.Min(left, this.MaxiumumValueSize.Width);
        }

        // The constructor takes left, top, right, bottom in that order; this assignment raises
        // ValueChanged and resyncs the spinners.
        this.Value = new BoxPadding(left, top, right, bottom);
      }
    }

    #endregion
  }
}
