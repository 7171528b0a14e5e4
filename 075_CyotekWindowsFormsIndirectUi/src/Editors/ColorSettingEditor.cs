/*
 * A ColorButton that edits a ColorUiSetting through the same Attach, Save and Detach cycle as the
 * other editors. Attach fixes the button size and loads the setting's colour. Colour changes while
 * attached mark the editor dirty and raise SettingChanged, and Save copies Color back only when it
 * differs. _options is never assigned, so it starts at the enum's zero value.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace Cyotek.Windows.Forms.IndirectUi.Editors
{
  internal sealed class ColorSettingEditor<T> : ColorButton, IUiSettingEditor, IDirty where T : ColorUiSetting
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

    public ColorSettingEditor()
    {
      UseVisualStyleBackColor = true;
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
      // Each Attach resets the size to 140 by 25, replacing any size set earlier.
      Size = new Size(140, 25);
      Color = _setting.Value;
      // Loading the colour can run OnColorChanged with _setting already set, so the dirty flag is
      // cleared afterwards.
      _isDirty = false;
    }

    public void Detach()
    {
      _setting = null;
      _isDirty = false;
    }

    public void Save()
    {
      // Cleared unconditionally, even with no setting attached.
      _isDirty = false;

      if (_setting != null)
      {
        if (!Equals(Color, _setting.Value))
        {
          _setting.Value = Color;
        }
      }
    }

    protected override void OnColorChanged(EventArgs e)
    {
      base.OnColorChanged(e);

      // Changes made while no setting is attached are not reported.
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
      // Handlers are invoked after _isDirty is set, so they can read IsDirty as true.
      handler?.Invoke(this, e);
    }

    #endregion
  }
}
