/*
 * An IntegerUpDown that edits a RangedUiSetting<int>. Attach copies the setting's Minimum, Maximum
 * and Value into the control and clears the dirty flag. While a setting is attached, both text
 * edits and value changes mark the editor dirty and raise SettingChanged. Save writes Value back
 * only when it differs. GetPreferredSize widens the control so that Maximum's digits fit beside
 * the spin buttons.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using Cyotek.Windows.Forms.IndirectUi.Properties;

namespace Cyotek.Windows.Forms.IndirectUi.Editors
{
  internal sealed class IntegerSettingEditor<T> : IntegerUpDown, IUiSettingEditor, IDirty
    where T : RangedUiSetting<int>
  {
    #region Instance Fields

    private bool _isDirty;

    private UiSettingOptions _options;

    private T _setting;

    #endregion

    #region Fields

    private static readonly object _dirtyStateChangedEventKey = new object();

    #endregion
    #region Constructors

    /// <summary>
    /// _options is left at the enum's zero value.
    /// </summary>
    public IntegerSettingEditor()
    { }

    #endregion

    #region Events

    [Category("Property Changed")]
    public event EventHandler SettingChanged
    {
      add { Events.AddHandler(_dirtyStateChangedEventKey, value); }
      remove { Events.RemoveHandler(_dirtyStateChangedEventKey, value); }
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
    public T TypedSetting
    {
      get { return _setting; }
    }

    UiSetting IUiSettingEditor.Setting
    {
      get { return _setting; }
    }

    #endregion

    #region Methods

    public override Size GetPreferredSize(Size proposedSize)
    {
      int maxIndent;
      Size size;
      Size test;

      // Width is estimated from one '9' times Maximum.DigitLength(). For example, an 8 px '9' and
      // a DigitLength of 4 give 32, plus a 17 px scrollbar width gives 49. This replaces the base
      // width only if it is larger. Minimum is not considered.
      test = TextRenderer.MeasureText("9", Font);
      maxIndent = test.Width * Maximum.DigitLength();
      size = base.GetPreferredSize(proposedSize);
      size.Width = Math.Max(size.Width, maxIndent + SystemInformation.VerticalScrollBarWidth);

      return size;
    }

    public void Attach(UiSetting setting)
    {
      _setting = (T)setting;

      // The range is applied before the value, so the value is set against the setting's own
      // bounds.
      Minimum = _setting.Minimum;
      Maximum = _setting.Maximum;
      SetUnsafeValue(_setting.Value);
      // Any text or value change raised while loading happens with _setting assigned and marks the
      // editor dirty, so the flag is cleared last.
      _isDirty = false;
    }

    public void Detach()
    {
      _isDirty = false;
      _setting = null;
    }

    public void Save()
    {
      _isDirty = false;

      if (_setting != null)
      {
        int value = Value;

        if (!Equals(value, _setting.Value))
        {
          _setting.Value = value;
        }
      }
    }

    /// <summary>
    /// Typing raises this before the value is committed, so a single edit can raise SettingChanged
    /// both here and in OnValueChanged.
    /// </summary>
    protected override void OnTextChanged(EventArgs e)
    {
      base.OnTextChanged(e);

      if (_setting != null)
      {
        InternalOnDirtyStateChanged(e);
      }
    }

    protected override void OnValueChanged(EventArgs e)
    {
      base.OnValueChanged(e);

      if (_setting != null)
      {
        InternalOnDirtyStateChanged(e);
      }
    }

    private void InternalOnDirtyStateChanged(EventArgs e)
    {
      EventHandler handler;

      _isDirty = true;
      handler = (EventHandler)Events[_dirtyStateChangedEventKey];
      handler?.Invoke(this, e);
    }

    #endregion
  }
}
