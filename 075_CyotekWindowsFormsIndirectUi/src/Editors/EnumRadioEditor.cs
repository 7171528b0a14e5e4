/*
 * Shows an enum setting as a vertical list of radio buttons, one for each enum member that passes
 * the setting's Filter. Each button stores its enum value in Tag and starts checked when that
 * value equals the setting's current Value. Any check change while a setting is attached marks the
 * editor dirty and raises SettingChanged. Save copies the checked button's value back into the
 * setting.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Cyotek.Windows.Forms.IndirectUi.Editors
{
  internal sealed class EnumRadioEditor<T1, T2> : FlowLayoutPanel, IUiSettingEditor, IDirty where T1: EnumUiSetting<T2> where T2: struct
  {
    #region Static Fields

    /// <summary>
    /// This static object is the key for SettingChanged in the control's Events list.
    /// </summary>
    private static readonly object _eventSettingChanged = new object();

    #endregion

    #region Instance Fields

    private bool _isDirty;

    private UiSettingOptions _options;

    private T1 _setting;

    #endregion

    #region Constructors

    public EnumRadioEditor()
    {
      _options = UiSettingOptions.IntegratedLabel | UiSettingOptions.FullWidth;

      this.AutoSize = true;
    }

    #endregion

    #region Events

    [Category(@"Property Changed")]
    public event EventHandler SettingChanged
    {
      add { this.Events.AddHandler(_eventSettingChanged, value); }
      remove { this.Events.RemoveHandler(_eventSettingChanged, value); }
    }

    #endregion

    #region Properties

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool IsDirty
    {
      get { return _isDirty; }
      set { _isDirty = value; }
    }

    public LabelPosition LabelPosition => LabelPosition.Left;

    public UiSettingOptions Options
    {
      get { return _options; }
      set { _options = value; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public T1 TypedSetting => _setting;

    UiSetting IUiSettingEditor.Setting => _setting;

    #endregion

    #region Methods

    public void Attach(UiSetting setting)
    {
      const FlowBreak breakAfter = FlowBreak.After;

      string[] names;
      Array values;
      int index;

      _setting = (T1) setting;

      names = Enum.GetNames(typeof(T2));
      values = Enum.GetValues(typeof(T2));

      // names is used only for its length; it has the same count as values.
      for (index = 0; index < names.Length; index++)
      {
        T2 value;

        value = (T2) values.GetValue(index);

        // A null Filter shows every member of the enum.
        if (_setting.Filter == null || _setting.Filter(value))
        {
          RadioButton radioButton;

          radioButton= this.CreateRadioButton(value);

          this.Controls.Add(radioButton);
          // The break after each button puts every radio button on its own line.
          this.SetFlowBreak(radioButton, breakAfter);
        }
      }

      this.PerformLayout();

      // Checked is set before the handler is attached in CreateRadioButton, so building the list
      // raises no change, and Attach ends with IsDirty false.
      _isDirty = false;
    }

    private RadioButton CreateRadioButton(T2 value)
    {
      RadioButton result;

      result = new RadioButton();

      result.Text = value.GetEnumDescription();
      result.Tag = value;
      result.Checked = Equals(value, _setting.Value);
      result.AutoSize = true;

      if (_setting.EnabledFilter != null)
      {
        // With no EnabledFilter, every button stays enabled.
        result.Enabled = _setting.EnabledFilter(value);
      }

      result.CheckedChanged += this.RadioButton_CheckedChanged;

      return result;
    }

    public void Detach()
    {
      foreach (Control control in this.Controls)
      {
        if (control is RadioButton radioButton)
        {
          radioButton.CheckedChanged -= this.RadioButton_CheckedChanged;
        }
      }

      _isDirty = false;
      // The radio buttons stay in Controls; only their handlers are removed.
      _setting = null;
    }

    public override Size GetPreferredSize(Size proposedSize)
    {
      Size result;

      if (this.Controls.Count > 0)
      {
        int height;

        height = 0;

        foreach (Control control in this.Controls)
        {
          // The height is the sum of each child's height plus its top and bottom margins, and the
          // proposed width is kept. For example, three buttons 17 high with margins of 3 give 3 ×
          // (17 + 6) = 69.
          height += control.Height + control.Margin.Vertical;
        }

        result = new Size(proposedSize.Width, height);
      }
      else
      {
        result = base.GetPreferredSize(proposedSize);
      }

      return result;
    }

    public void Save()
    {
      _isDirty = false;

      if (_setting != null)
      {
        foreach (Control control in this.Controls)
        {
          if (control is RadioButton radioButton && radioButton.Checked)
          {
            T2 value;

            value = (T2) radioButton.Tag;

            // The setting is written only when the checked value differs from its current Value.
            if (!Equals(_setting.Value, value))
            {
              _setting.Value = value;
            }
          }
        }
      }
    }

    private void CallSettingChanged(EventArgs e)
    {
      EventHandler eventHandler;

      // Switching selection fires CheckedChanged on both the old and the new button, so this runs
      // twice for one user choice.
      _isDirty = true;
      eventHandler = (EventHandler) this.Events[_eventSettingChanged];

      if (eventHandler != null)
      {
        eventHandler(this, e);
      }
    }

    private void RadioButton_CheckedChanged(object sender, EventArgs e)
    {
      if (_setting != null)
      {
        this.CallSettingChanged(e);
      }
    }

    #endregion
  }
}
