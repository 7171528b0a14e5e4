/*
 * A user control that edits a LimitInfo with a check box for Enabled, a text box for the numeric
 * limit and a label that shows Suffix. Assigning Value calls UpdateUi, which loads the controls
 * while _suppressEvent is set, so that loading does not raise PropertyChanged. After that, user
 * edits to the check box or text box raise PropertyChanged. WriteSettings copies the control state
 * back into the current Value. Along the way, the typed number is multiplied by Multiplier, and
 * UpdateUi divides it back for display. UpdateLayout lays the three controls out left to right
 * whenever Text, Suffix or EditorSize changes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Cyotek.Web.Crawler.Ui
{
  public class LimitInfoEditor : UserControl
  {
    #region Static Fields

    private static readonly object _propertyChangedEvent = new object();

    private static readonly object _suffixChangedEvent = new object();

    #endregion

    #region Fields

    private int _editorSize;

    private IContainer _components;

    private CheckBox _limitCheckBox;

    private Windows.Forms.TextBox _limitTextBox;

    private Label _suffixLabel;

    private bool _suppressEvent;

    private int _multiplier;

    private string _suffix;

    private LimitInfo _value;

    #endregion

    #region Constructors

    public LimitInfoEditor()
    {
      this.InitializeComponent();
    }

    #endregion

    #region Events

    /// <summary>
    /// Handlers live in the component's Events list under the static keys, so each instance needs
    /// no delegate field of its own.
    /// </summary>
    [Category("Property Changed")]
    public event EventHandler PropertyChanged
    {
      add => this.Events.AddHandler(_propertyChangedEvent, value);

      remove => this.Events.RemoveHandler(_propertyChangedEvent, value);
    }

    [Category("Property Changed")]
    public event EventHandler SuffixChanged
    {
      add => this.Events.AddHandler(_suffixChangedEvent, value);

      remove => this.Events.RemoveHandler(_suffixChangedEvent, value);
    }

    #endregion

    #region Properties

    /// <summary>
    /// A value of 0 keeps the text box at its current width rather than forcing one.
    /// </summary>
    [Category("Appearance")]
    [DefaultValue(0)]
    public int EditorSize
    {
      get => _editorSize;

      set
      {
        if (_editorSize != value)
        {
          _editorSize = value;
          this.UpdateLayout();
        }
      }
    }

    /// <summary>
    /// Changing this does not refresh the display; it only affects the next UpdateUi or
    /// WriteSettings call.
    /// </summary>
    [DefaultValue(0)]
    [Category("Behavior")]
    public int Multiplier
    {
      get => _multiplier;

      set => _multiplier = value;
    }

    [Category("Appearance")]
    [DefaultValue(null)]
    public string Suffix
    {
      get => _suffix;

      set
      {
        if (_suffix != value)
        {
          _suffix = value;

          this.OnSuffixChanged(EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Text becomes the check box caption through OnTextChanged and UpdateLayout.
    /// </summary>
    [Browsable(true)]
    [EditorBrowsable(EditorBrowsableState.Always)]
    [Bindable(true)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public override string Text
    {
      get => base.Text;
      set => base.Text = value;
    }

    /// <summary>
    /// The setter does not compare values, so every assignment reloads the controls, even the same
    /// instance again.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public LimitInfo Value
    {
      get => _value;

      set
      {
        _value = value;

        this.UpdateUi();
      }
    }

    #endregion

    #region Methods

    public void WriteSettings()
    {
      int value;
      LimitInfo info;

      info = _value;
      info.Enabled = _limitCheckBox.Checked;

      // A failed parse leaves value at 0, and 0 is stored as is. A Multiplier of 0 stores the
      // typed number unscaled. For example, "5" with Multiplier 1024 stores 5120.
      if (int.TryParse(_limitTextBox.Text, out value) && value != 0 && _multiplier != 0)
      {
        value *= _multiplier;
      }

      _value.Value = value;
    }

    protected virtual void OnPropertyChanged(EventArgs e)
    {
      EventHandler eventHandler = (EventHandler)this.Events[_propertyChangedEvent];

      eventHandler?.Invoke(this, e);
    }

    protected override void OnResize(EventArgs e)
    {
      base.OnResize(e);

      // Pins the control's height to the text box height. The null check covers resizes that occur
      // before InitializeComponent has created the text box.
      if (_limitTextBox != null && this.Height != _limitTextBox.Height)
      {
        this.Height = _limitTextBox.Height;
      }
    }

    protected virtual void OnSuffixChanged(EventArgs e)
    {
      // The layout is updated first, so handlers already see the label showing the new suffix.
      this.UpdateLayout();

      EventHandler eventHandler = (EventHandler)this.Events[_suffixChangedEvent];

      eventHandler?.Invoke(this, e);
    }

    protected override void OnTextChanged(EventArgs e)
    {
      base.OnTextChanged(e);
      this.UpdateLayout();
    }

    private void UpdateLayout()
    {
      Padding padding;
      Size clientSize;

      clientSize = this.ClientSize;
      _limitCheckBox.Text = this.Text;
      // Centres the check box vertically; for example, a client height of 20 and a box height of
      // 14 give a Top of 3.
      _limitCheckBox.Top = (clientSize.Height - _limitCheckBox.Height) / 2;
      _suffixLabel.Text = _suffix;

      if (_editorSize != 0)
      {
        _limitTextBox.Width = _editorSize;
      }

      // This line relies on the check box's width after its Text was set above, so it has to come
      // after that assignment.
      _limitTextBox.Left = _limitCheckBox.Right + _limitTextBox.Margin.Left;
      _suffixLabel.Top = (clientSize.Height - _suffixLabel.Height) / 2;

      padding = _suffixLabel.Margin;

      _suffixLabel.Left = _limitTextBox.Right + padding.Left;
    }

    private void UpdateUi()
    {
      int value;

      void UpdateCheckedState()
      {
        _limitCheckBox.Checked = _value.Enabled;
      }

      void UpdateDivisor()
      {
        // This is integer division, so the displayed value is truncated; a stored 1500 with
        // Multiplier 1024 shows as 1.
        if (_multiplier != 0)
        {
          value /= _multiplier;
        }
      }

      void UpdateTextBox()
      {
        _limitTextBox.Text = value.ToString();
      }

      // A null Value leaves the controls showing whatever they held before.
      if (_value != null)
      {
        // This flag makes ChangeEvent and ValueChanged ignore the CheckedChanged and TextChanged
        // events raised by the loads below.
        _suppressEvent = true;

        UpdateCheckedState();

        value = _value.Value;

        UpdateDivisor();
        UpdateTextBox();

        _suppressEvent = false;
      }
    }

    /// <summary>
    /// Both handlers forward to PropertyChanged, but only for changes that do not come from
    /// UpdateUi.
    /// </summary>
    private void ChangeEvent(object sender, EventArgs e)
    {
      if (!_suppressEvent)
      {
        this.OnPropertyChanged(EventArgs.Empty);
      }
    }

    private void ValueChanged(object sender, EventArgs e)
    {
      if (!_suppressEvent)
      {
        this.OnPropertyChanged(EventArgs.Empty);
      }
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (_components != null))
      {
        _components.Dispose();
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the child controls and hooks CheckedChanged to ChangeEvent and TextChanged to
    /// ValueChanged.
    /// </summary>
    private void InitializeComponent()
    {
      _limitCheckBox = new CheckBox();
      _limitTextBox = new Windows.Forms.TextBox();
      _suffixLabel = new Label();
      this.SuspendLayout();
      // 
      // _limitCheckBox
      // 
      _limitCheckBox.AutoSize = true;
      _limitCheckBox.Location = new Point(0, 0);
      _limitCheckBox.Name = "_limitCheckBox";
      _limitCheckBox.Size = new Size(15, 14);
      _limitCheckBox.TabIndex = 0;
      _limitCheckBox.UseVisualStyleBackColor = true;
      _limitCheckBox.CheckedChanged += ChangeEvent;
      // 
      // _limitTextBox
      // 
      _limitTextBox.CueText = null;
      _limitTextBox.Location = new Point(138, 0);
      _limitTextBox.Name = "_limitTextBox";
      _limitTextBox.Size = new Size(120, 20);
      _limitTextBox.TabIndex = 2;
      _limitTextBox.TextChanged += ValueChanged;
      // 
      // _suffixLabel
      // 
      _suffixLabel.AutoSize = true;
      _suffixLabel.Location = new Point(331, 23);
      _suffixLabel.Name = "_suffixLabel";
      _suffixLabel.Size = new Size(0, 13);
      _suffixLabel.TabIndex = 3;
      // 
      // LimitInfoEditor
      // 
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.Controls.Add(_suffixLabel);
      this.Controls.Add(_limitTextBox);
      this.Controls.Add(_limitCheckBox);
      this.Name = "LimitInfoEditor";
      this.Size = new Size(481, 62);
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    #endregion
  }
}
