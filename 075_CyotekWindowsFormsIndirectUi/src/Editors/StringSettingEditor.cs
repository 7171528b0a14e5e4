/*
 * A TextBox that edits a StringUiSetting. Attach loads the setting's Value into Text. Every text
 * change while a setting is attached marks the editor dirty and raises SettingChanged. Save writes
 * Text back only when it differs ordinally. Detach drops the setting so that further typing is
 * ignored. Options default to FullWidth, so the box spans the editor area with its label placed to
 * the left.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace Cyotek.Windows.Forms.IndirectUi.Editors
{
  internal sealed class StringSettingEditor<T> : TextBox, IUiSettingEditor, IDirty where T : StringUiSetting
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

    public StringSettingEditor()
    {
      _options = UiSettingOptions.FullWidth;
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
      _setting = (T)setting;
      // Assigning Text raises TextChanged with _setting set, so the dirty flag is cleared
      // afterwards. A null Value shows as empty text, because the Text setter turns null into an
      // empty string.
      Text = _setting.Value;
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
        // If the loaded Value was null, Text is now empty and unequal to it, so Save writes an
        // empty string back.
        if (!string.Equals(Text, _setting.Value))
        {
          _setting.Value = Text;
        }
      }
    }

    /// <summary>
    /// Runs on every keystroke as well as on programmatic assignment.
    /// </summary>
    protected override void OnTextChanged(EventArgs e)
    {
      base.OnTextChanged(e);

      if (_setting != null)
      {
        InternalOnDirtyStateChanged(e);
      }
    }

    private void InternalOnDirtyStateChanged(EventArgs e)
    {
      EventHandler handler;

      // Set before handlers run so they observe IsDirty as true.
      _isDirty = true;
      handler = (EventHandler)Events[_dirtyStateChangedEventKey];
      handler?.Invoke(this, e);
    }

    #endregion
  }
}
