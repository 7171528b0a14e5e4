namespace Cyotek.Windows.Forms
{
  using System;
  using System.ComponentModel;
  using System.Drawing;
  using System.Windows.Forms;

  /// <summary>
  ///   Combined control for editing sizes with <see cref="T:Cyotek.Windows.Forms.IntegerUpDown"/> controls.
  /// </summary>
  [DefaultEvent(nameof(ValueChanged))]
  public class SizeEditor : UserControl
  {
    #region Constants/Fields

    /// <summary>
    /// These objects serve only as identity keys into the Events list, so that each event costs
    /// storage only when it has subscribers. They must stay unique and must never be reassigned.
    /// </summary>
    private static readonly object _labelWidthChanged;

    private static readonly object _maximumValueSizeChanged;

    private static readonly object _minimumValueSizeChanged;

    private static readonly object _orientationChanged;

    private static readonly object _readOnlyChanged;

    private static readonly object _showLabelsChanged;

    private static readonly object _valueChanged;

    private int _labelWidthValue;

    private Size _maxiumumValueSize;

    private Size _minimumValueSize;

    private Orientation _orientation;

    private bool _readOnly;

    private bool _showLabels;

    private Size _value;

    #endregion

    #region Instance Fields

    /// <summary>
    /// This field is set only around programmatic box updates in OnValueChanged. Derived classes
    /// can set it to suppress box-to-Value syncing.
    /// </summary>
    private bool _preventUpdating;

    private IContainer components;

    private IntegerUpDown _integerUpDownWidth;

    private IntegerUpDown _integerUpDownHeight;

    private Label _labelWidth;

    private Label _labelHeight;

    #endregion

    #region Constructors

    static SizeEditor()
    {
      _labelWidthChanged = new object();
      _maximumValueSizeChanged = new object();
      _minimumValueSizeChanged = new object();
      _orientationChanged = new object();
      _readOnlyChanged = new object();
      _showLabelsChanged = new object();
      _valueChanged = new object();
    }

    /// <summary>
    ///   Initializes a new instance of the <see cref="T:Cyotek.Windows.Forms.SizeEditor"/> class.
    /// </summary>
    public SizeEditor()
    {
      this.InitializeComponent();
    }

    #endregion

    #region Events

    /// <summary>
    ///   Occurs when the value of the LabelWidth property changes.
    /// </summary>
    [Category("Property Changed")]
    public event EventHandler LabelWidthChanged
    {
      add
      {
        this.Events.AddHandler(_labelWidthChanged, value);
      }

      remove
      {
        this.Events.RemoveHandler(_labelWidthChanged, value);
      }
    }

    /// <summary>
    ///   Occurs when the value of the MaximumValueSize property changes.
    /// </summary>
    [Category("Property Changed")]
    public event EventHandler MaximumValueSizeChanged
    {
      add
      {
        this.Events.AddHandler(_maximumValueSizeChanged, value);
      }

      remove
      {
        this.Events.RemoveHandler(_maximumValueSizeChanged, value);
      }
    }

    /// <summary>
    ///   Occurs when the value of the MinimumValueSize property changes.
    /// </summary>
    [Category("Property Changed")]
    public event EventHandler MinimumValueSizeChanged
    {
      add
      {
        this.Events.AddHandler(_minimumValueSizeChanged, value);
      }

      remove
      {
        this.Events.RemoveHandler(_minimumValueSizeChanged, value);
      }
    }

    /// <summary>
    ///   Occurs when the value of the Orientation property changes.
    /// </summary>
    [Category("Property Changed")]
    public event EventHandler OrientationChanged
    {
      add
      {
        this.Events.AddHandler(_orientationChanged, value);
      }

      remove
      {
        this.Events.RemoveHandler(_orientationChanged, value);
      }
    }

    /// <summary>
    ///   Occurs when the value of the ReadOnly property changes.
    /// </summary>
    [Category("Property Changed")]
    public event EventHandler ReadOnlyChanged
    {
      add
      {
        this.Events.AddHandler(_readOnlyChanged, value);
      }

      remove
      {
        this.Events.RemoveHandler(_readOnlyChanged, value);
      }
    }

    /// <summary>
    ///   Occurs when the value of the ShowLabels property changes.
    /// </summary>
    [Category("Property Changed")]
    public event EventHandler ShowLabelsChanged
    {
      add
      {
        this.Events.AddHandler(_showLabelsChanged, value);
      }

      remove
      {
        this.Events.RemoveHandler(_showLabelsChanged, value);
      }
    }

    /// <summary>
    ///   Occurs when the value of the Value property changes.
    /// </summary>
    [Category("Property Changed")]
    public event EventHandler ValueChanged
    {
      add
      {
        this.Events.AddHandler(_valueChanged, value);
      }

      remove
      {
        this.Events.RemoveHandler(_valueChanged, value);
      }
    }

    #endregion

    #region Properties

    /// <summary>
    ///   Gets the height numeric control.
    /// </summary>
    /// <value>The height numeric control.</value>
    [Browsable(false)]
    public NumericUpDown<int> HeightControl
    {
      get
      {
        return this._integerUpDownHeight;
      }
    }

    /// <summary>
    ///   Gets or sets the height label text.
    /// </summary>
    /// <value>The height label text.</value>
    [Category("Appearance")]
    [DefaultValue("Height:")]
    public string HeightText
    {
      get
      {
        // The caption text lives only in the label, so there is no separate field to keep in sync.
        return this._labelHeight.Text;
      }
      set
      {
        this._labelHeight.Text = value;
      }
    }

    /// <summary>
    ///   Gets or sets the width of the label.
    /// </summary>
    /// <value>The width of the label.</value>
    [Category("Appearance")]
    [DefaultValue(0)]
    public virtual int LabelWidth
    {
      get
      {
        return this._labelWidthValue;
      }
      set
      {
        if (this.LabelWidth != value)
        {
          this._labelWidthValue = value;
          this.OnLabelWidthChanged(EventArgs.Empty);
        }
      }
    }

    /// <summary>
    ///   Gets or sets the maximum size that can be selected using this control.
    /// </summary>
    /// <value>The maximium value size.</value>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual Size MaxiumumValueSize
    {
      get
      {
        return this._maxiumumValueSize;
      }
      set
      {
        if (this.MaxiumumValueSize != value)
        {
          this._maxiumumValueSize = value;
          this.OnMaximumValueSizeChanged(EventArgs.Empty);
        }
      }
    }

    /// <summary>
    ///   Gets or sets the minimum size that can be selected using this control.
    /// </summary>
    /// <value>The minimum size.</value>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual Size MinimumValueSize
    {
      get
      {
        return this._minimumValueSize;
      }
      set
      {
        if (this.MinimumValueSize != value)
        {
          this._minimumValueSize = value;
          this.OnMinimumValueSizeChanged(EventArgs.Empty);
        }
      }
    }

    /// <summary>
    ///   Gets or sets the orientation of the control.
    /// </summary>
    /// <value>The orientation of the control.</value>
    [Category("Appearance")]
    [DefaultValue(Orientation.Horizontal)]
    public virtual Orientation Orientation
    {
      get
      {
        return this._orientation;
      }
      set
      {
        if (this.Orientation != value)
        {
          this._orientation = value;
          this.OnOrientationChanged(EventArgs.Empty);
        }
      }
    }

    /// <summary>
    ///   Gets or sets a value indicating whether the values are read only
    /// </summary>
    /// <value><c>true</c> if the values are read only otherwise, <c>false</c>.</value>
    [Category("Behavior")]
    [DefaultValue(false)]
    public virtual bool ReadOnly
    {
      get
      {
        return this._readOnly;
      }
      set
      {
        if (this.ReadOnly != value)
        {
          this._readOnly = value;
          this.OnReadOnlyChanged(EventArgs.Empty);
        }
      }
    }

    /// <summary>
    ///   Gets or sets a value indicating whether labels are displayed.
    /// </summary>
    /// <value><c>true</c> if labels are visible; otherwise, <c>false</c>.</value>
    [Category("Appearance")]
    [DefaultValue(false)]
    public virtual bool ShowLabels
    {
      get
      {
        return this._showLabels;
      }
      set
      {
        if (this.ShowLabels != value)
        {
          this._showLabels = value;
          this.OnShowLabelsChanged(EventArgs.Empty);
        }
      }
    }

    /// <summary>
    ///   Gets or sets the value.
    /// </summary>
    /// <value>The value.</value>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual Size Value
    {
      get
      {
        return this._value;
      }
      set
      {
        if (this.Value != value)
        {
          this._value = value;
          this.OnValueChanged(EventArgs.Empty);
        }
      }
    }

    /// <summary>
    ///   Gets the width numeric control.
    /// </summary>
    /// <value>The width numeric control.</value>
    [Browsable(false)]
    public NumericUpDown<int> WidthControl
    {
      get
      {
        return this._integerUpDownWidth;
      }
    }

    /// <summary>
    ///   Gets or sets the width label text.
    /// </summary>
    /// <value>The width label text.</value>
    [Category("Appearance")]
    [DefaultValue("Width:")]
    public string WidthText
    {
      get
      {
        return this._labelWidth.Text;
      }
      set
      {
        this._labelWidth.Text = value;
      }
    }

    #endregion

    #region Protected Properties

    /// <summary>
    ///   Gets or sets a value indicating whether changes raised by changing the value of either control should be ignored.
    /// </summary>
    /// <value><c>true</c> if prevent updating; otherwise, <c>false</c>.</value>
    [Browsable(false)]
    protected bool PreventUpdating
    {
      get
      {
        return this._preventUpdating;
      }
      set
      {
        this._preventUpdating = value;
      }
    }

    #endregion

    #region Protected Methods

    /// <summary>
    ///   Raises the <see cref="E:LabelWidthChanged"/> event.
    /// </summary>
    /// <param name="e">The event data.</param>
    protected virtual void OnLabelWidthChanged(EventArgs e)
    {
      // Relayout happens before subscribers are notified, so handlers see the children already
      // placed with the new setting.
      this.UpdateLayout();

      EventHandler handler = (EventHandler) this.Events[_labelWidthChanged];
      handler?.Invoke(this, e);
    }

    /// <summary>
    ///   Raises the <see cref="E:MaximumValueSizeChanged"/> event.
    /// </summary>
    /// <param name="e">The event data.</param>
    protected virtual void OnMaximumValueSizeChanged(EventArgs e)
    {
      // The limits are copied to both boxes when the property changes. Changing them does not
      // modify Value directly.
      this._integerUpDownWidth.Maximum = this.MaxiumumValueSize.Width;
      this._integerUpDownHeight.Maximum = this.MaxiumumValueSize.Height;

      EventHandler handler = (EventHandler) this.Events[_maximumValueSizeChanged];
      handler?.Invoke(this, e);
    }

    /// <summary>
    ///   Raises the <see cref="E:MinimumValueSizeChanged"/> event.
    /// </summary>
    /// <param name="e">The event data.</param>
    protected virtual void OnMinimumValueSizeChanged(EventArgs e)
    {
      // The minimums are applied to each box separately, width to the width box and height to the
      // height box.
      this._integerUpDownWidth.Minimum = this.MinimumValueSize.Width;
      this._integerUpDownHeight.Minimum = this.MinimumValueSize.Height;

      EventHandler handler = (EventHandler) this.Events[_minimumValueSizeChanged];
      handler?.Invoke(this, e);
    }

    /// <summary>
    ///   Raises the <see cref="E:OrientationChanged"/> event.
    /// </summary>
    /// <param name="e">The event data.</param>
    protected virtual void OnOrientationChanged(EventArgs e)
    {
      this.UpdateLayout();

      EventHandler handler = (EventHandler) this.Events[_orientationChanged];
      handler?.Invoke(this, e);
    }

    /// <summary>
    ///   Raises the <see cref="E:ReadOnlyChanged"/> event.
    /// </summary>
    /// <param name="e">The event data.</param>
    protected virtual void OnReadOnlyChanged(EventArgs e)
    {
      // ReadOnly is pushed to both boxes inside UpdateLayout. Skipping the layout call here would
      // leave the boxes editable.
      this.UpdateLayout();

      EventHandler handler = (EventHandler) this.Events[_readOnlyChanged];
      handler?.Invoke(this, e);
    }

    /// <summary>
    ///   Raises the <see cref="E:System.Windows.Forms.Control.Resize"/> event.
    /// </summary>
    /// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
    protected override void OnResize(EventArgs e)
    {
      // The base call comes first so that Resize subscribers run before the children are
      // repositioned. The new ClientSize is already in effect at this point.
      base.OnResize(e);

      this.UpdateLayout();
    }

    /// <summary>
    ///   Raises the <see cref="E:ShowLabelsChanged"/> event.
    /// </summary>
    /// <param name="e">The event data.</param>
    protected virtual void OnShowLabelsChanged(EventArgs e)
    {
      this.UpdateLayout();

      EventHandler handler = (EventHandler) this.Events[_showLabelsChanged];
      handler?.Invoke(this, e);
    }

    /// <summary>
    ///   Raises the <see cref="E:ValueChanged"/> event.
    /// </summary>
    /// <param name="e">The event data.</param>
    protected virtual void OnValueChanged(EventArgs e)
    {
      // The flag is raised while both boxes are refreshed from Value, so that ValueChangedHandler
      // ignores the ValueChanged events those boxes raise and does not write a half-updated size
      // back into Value. It must be lowered before the handlers below run, or later edits in the
      // boxes would be ignored.
      this.PreventUpdating = true;
      this._integerUpDownWidth.SetUnsafeValue(this.Value.Width);
      this._integerUpDownHeight.SetUnsafeValue(this.Value.Height);
      this.PreventUpdating = false;

      EventHandler handler = (EventHandler) this.Events[_valueChanged];
      handler?.Invoke(this, e);
    }

    /// <summary>
    ///   Updates the size and postion of the controls.
    /// </summary>
    protected virtual void UpdateLayout()
    {
      // Label visibility is set before the try block, so it follows ShowLabels even if the
      // positioning below fails.
      this._labelWidth.Visible = this.ShowLabels;
      this._labelHeight.Visible = this.ShowLabels;

      try
      {
        const int margin = 9;
        int labelWidth;
        int controlHeight;
        int top;
        int width;
        int widthLabelX;
        int widthLabelY;
        int widthLeft;
        int heightLabelX;
        int heightLabelY;
        int heightLeft;
        int heightTop;
        Size clientSize;

        // A LabelWidth of zero or less means automatic sizing, which uses the wider of the two
        // captions so that both boxes start at the same x position.
        labelWidth = this.LabelWidth < 1 ? Math.Max(this._labelWidth.Width, this._labelHeight.Width) : this.LabelWidth;
        controlHeight = this._integerUpDownWidth.Height;
        top = 0;

        if (this.Orientation == Orientation.Horizontal)
        {
          clientSize = this.ClientSize;

          if (this.ShowLabels)
          {
            // The two labels and the two boxes share one row with five margins. For example, a
            // client width of 211 with a label width of 41 gives (211 - (82 + 45)) / 2 = 42 pixels
            // for each box, and integer division drops any odd pixel.
            width = (clientSize.Width - ((labelWidth * 2) + (margin * 5))) / 2;
            widthLeft = labelWidth + margin;
            widthLabelX = 0;
            // This centres the caption on the box. For example, a box 20 high and a label 13 high
            // give an offset of (20 - 13) / 2 = 3.
            widthLabelY = top + ((controlHeight - this._labelWidth.Height) / 2);
            heightLabelX = widthLeft + width + margin;
            heightLabelY = widthLabelY;
            heightLeft = heightLabelX + labelWidth + margin;
            heightTop = 0;
          }
          else
          {
            // Without labels, the two boxes split the row around one margin. For example, a client
            // width of 211 gives (211 - 9) / 2 = 101 pixels for each box, and the height box
            // starts at 110.
            width = (clientSize.Width - margin) / 2;
            widthLeft = 0;
            widthLabelX = 0;
            widthLabelY = 0;
            heightLeft = width + margin;
            heightTop = 0;
            heightLabelX = 0;
            heightLabelY = 0;
          }
        }
        else
        {
          widthLabelX = 0;
          // In the stacked layout both boxes share one left edge and one width, indented by the
          // caption column only when labels are shown.
          widthLeft = this.ShowLabels ? labelWidth + margin : 0;
          clientSize = this.ClientSize;
          width = clientSize.Width - widthLeft;
          widthLabelY = top + ((controlHeight - this._labelWidth.Height) / 2);
          // In the stacked layout the height box sits one box height plus a margin below the first
          // row. For example, 20 + 9 gives 29.
          heightTop = top + controlHeight + margin;
          heightLabelX = widthLabelX;
          heightLeft = widthLeft;
          heightLabelY = heightTop + ((controlHeight - this._labelHeight.Height) / 2);
        }

        this._labelWidth.Location = new Point(widthLabelX, widthLabelY);

        // The height argument of 0 is ignored because Height is not in BoundsSpecified, so each
        // box keeps its own height. Both boxes always receive the same width.
        this._integerUpDownWidth.SetBounds(widthLeft, top, width, 0, BoundsSpecified.X | BoundsSpecified.Y | BoundsSpecified.Width);
        this._integerUpDownWidth.ReadOnly = this.ReadOnly;

        this._labelHeight.Location = new Point(heightLabelX, heightLabelY);

        this._integerUpDownHeight.SetBounds(heightLeft, heightTop, width, 0, BoundsSpecified.X | BoundsSpecified.Y | BoundsSpecified.Width);
        this._integerUpDownHeight.ReadOnly = this.ReadOnly;
      }
      catch
      {
      }
    }

    #endregion

    #region Event Handlers

    private void ValueChangedHandler(object sender, EventArgs e)
    {
      // Value is rebuilt only when both boxes hold a number. While either box is empty, Value
      // keeps its last size and no ValueChanged event is raised.
      if (!this.PreventUpdating && this._integerUpDownWidth.HasValue && this._integerUpDownHeight.HasValue)
      {
        int width = Convert.ToInt32(this._integerUpDownWidth.Value);
        int height = Convert.ToInt32(this._integerUpDownHeight.Value);

        // Size.IsEmpty is true only when both width and height are zero, so a maximum of 0 x 0
        // means no upper clamp is applied here. Any other maximum clamps each side on its own, for
        // example 150 x 80 against a maximum of 100 x 100 gives 100 x 80.
        if (this.MaxiumumValueSize.IsEmpty == false)
        {
          width = Math.Min(width, this.MaxiumumValueSize.Width);
          height = Math.Min(height, this.MaxiumumValueSize.Height);
        }

        // The Value setter raises ValueChanged only when the new size differs from the current
        // one, so re-entering with an equal size raises no event.
        this.Value = new Size(width, height);
      }
    }

    #endregion

    #region Public Methods

    /// <summary>
    ///   Translates label text using <see cref="T:Cyotek.Windows.Forms.TranslationProvider"/>.
    /// </summary>
    public void Translate()
    {
      // Resource keys are passed to TranslationProvider, and the results replace any captions set
      // earlier through WidthText or HeightText.
      this.WidthText = TranslationProvider.Translate("SizeEditor_WidthText");
      this.HeightText = TranslationProvider.Translate("SizeEditor_HeightText");
    }

    #endregion

    #region Overrides

    /// <summary>
    ///   Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.UserControl"/> and its child controls and optionally releases the managed resources.
    /// </summary>
    /// <param name="disposing"><see langword="true"/> to release both managed and unmanaged resources; <see langword="false"/> to release only unmanaged resources.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // The components field is never assigned in InitializeComponent, so the null-conditional
        // call is needed here.
        this.components?.Dispose();
      }

      base.Dispose(disposing);
    }

    #endregion

    #region Component Designer generated code

    private void InitializeComponent()
    {
      this._integerUpDownWidth = new IntegerUpDown();
      this._integerUpDownHeight = new IntegerUpDown();
      this._labelWidth = new Label();
      this._labelHeight = new Label();
      ((ISupportInitialize) this._integerUpDownWidth).BeginInit();
      ((ISupportInitialize) this._integerUpDownHeight).BeginInit();
      this.SuspendLayout();
      //
      // _integerUpDownWidth
      //
      this._integerUpDownWidth.Location = new Point(108, 3);
      this._integerUpDownWidth.Maximum = 100;
      this._integerUpDownWidth.Minimum = 0;
      this._integerUpDownWidth.Name = "_integerUpDownWidth";
      this._integerUpDownWidth.Size = new Size(68, 20);
      this._integerUpDownWidth.TabIndex = 1;
      this._integerUpDownWidth.Value = 0;
      this._integerUpDownWidth.ValueChanged += new EventHandler(this.ValueChangedHandler);
      //
      // _integerUpDownHeight
      //
      this._integerUpDownHeight.Location = new Point(108, 29);
      this._integerUpDownHeight.Maximum = 100;
      this._integerUpDownHeight.Minimum = 0;
      this._integerUpDownHeight.Name = "_integerUpDownHeight";
      this._integerUpDownHeight.Size = new Size(68, 20);
      this._integerUpDownHeight.TabIndex = 3;
      this._integerUpDownHeight.Value = 0;
      this._integerUpDownHeight.ValueChanged += new EventHandler(this.ValueChangedHandler);
      //
      // _labelWidth
      //
      this._labelWidth.AutoSize = true;
      this._labelWidth.Location = new Point(3, 5);
      this._labelWidth.Name = "_labelWidth";
      this._labelWidth.Size = new Size(38, 13);
      this._labelWidth.TabIndex = 0;
      this._labelWidth.Text = "Width:";
      this._labelWidth.Visible = false;
      //
      // _labelHeight
      //
      this._labelHeight.AutoSize = true;
      this._labelHeight.Location = new Point(3, 31);
      this._labelHeight.Name = "_labelHeight";
      this._labelHeight.Size = new Size(41, 13);
      this._labelHeight.TabIndex = 2;
      this._labelHeight.Text = "Height:";
      this._labelHeight.Visible = false;
      //
      // SizeEditor
      //
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.Controls.Add(this._labelHeight);
      this.Controls.Add(this._labelWidth);
      this.Controls.Add(this._integerUpDownWidth);
      this.Controls.Add(this._integerUpDownHeight);
      this.Name = "SizeEditor";
      this.Size = new Size(211, 67);
      ((ISupportInitialize) this._integerUpDownWidth).EndInit();
      ((ISupportInitialize) this._integerUpDownHeight).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion
  }
}
