/*
 * A CheckBox that edits a BooleanUiSetting. Attach copies the setting's Value into Checked and,
 * when IntegratedLabel is set, its Text into the caption. Each toggle while attached marks the
 * editor dirty and raises SettingChanged. Save writes Checked back only when it differs, and
 * Detach drops the setting so later toggles are ignored. With IntegratedLabel set, the height is
 * re-measured whenever the caption or font changes.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace Cyotek.Windows.Forms.IndirectUi.Editors
{
  internal sealed class BooleanSettingEditor<T> : CheckBox, IUiSettingEditor, IDirty where T : BooleanUiSetting
  {
    #region Instance Fields

    private bool _isDirty;

    private UiSettingOptions _options;

    private T _setting;

    #endregion

    #region Fields

    /// <summary>
    /// Handlers added to SettingChanged are stored in the component's Events list under this key;
    /// being static, one key object serves every instance.
    /// </summary>
    private static readonly object _dirtyStateChangedEventKey = new object();

    #endregion

    #region Constructors

    public BooleanSettingEditor()
    {
      AutoEllipsis = true;
      // By default the checkbox caption acts as the setting's label and the editor spans the full
      // width.
      _options = UiSettingOptions.IntegratedLabel | UiSettingOptions.FullWidth;
    }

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

    public void Attach(UiSetting setting)
    {
      if ((_options & UiSettingOptions.IntegratedLabel) != 0)
      {
        Text = setting.Text;
      }

      // The cast throws if the setting is not a T.
      _setting = (T)setting;

      Checked = _setting.Value;
      // If assigning Checked changed its state, OnCheckedChanged has already run with _setting
      // set, marking the editor dirty and raising SettingChanged, so the flag is cleared after
      // loading.
      _isDirty = false;
    }

    public void Detach()
    {
      _isDirty = false;
      _setting = null;
    }

    public void Save()
    {
      // The flag is cleared even when no setting is attached.
      _isDirty = false;

      if (_setting != null && !Equals(Checked, _setting.Value))
      {
        _setting.Value = Checked;
      }
    }

    protected override void OnCheckedChanged(EventArgs e)
    {
      base.OnCheckedChanged(e);

      // Toggles made before Attach or after Detach neither mark the editor dirty nor raise
      // SettingChanged.
      if (_setting != null)
      {
        InternalOnDirtyStateChanged(e);
      }
    }

    protected override void OnFontChanged(EventArgs e)
    {
      base.OnFontChanged(e);

      if ((_options & UiSettingOptions.IntegratedLabel) != 0)
      {
        AutoSetSize();
      }
    }

    protected override void OnTextChanged(EventArgs e)
    {
      base.OnTextChanged(e);

      if ((_options & UiSettingOptions.IntegratedLabel) != 0)
      {
        AutoSetSize();
      }
    }

    private void InternalOnDirtyStateChanged(EventArgs e)
    {
      EventHandler handler;

      // The flag is set before handlers run, so they see IsDirty as true.
      _isDirty = true;
      handler = (EventHandler)Events[_dirtyStateChangedEventKey];
      handler?.Invoke(this, e);
    }

    private void AutoSetSize()
    {
      Size size;

      size = TextRenderer.MeasureText(Text, Font, Size.Empty, TextFormatFlags.NoPadding);
      // Only the height follows the text: for example, a caption measuring 15 px tall gives a
      // height of 24, and the width is left as it is.
      size.Height += 9;

      Height = size.Height;
    }

    #endregion
  }
}
