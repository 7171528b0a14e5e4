/*
 * A base UserControl for custom setting editors. It holds the attached setting, an options value
 * defaulting to FullWidth, and a dirty flag. Attach and Detach swap the setting and clear the
 * flag, and Save only clears it. Derived classes call OnSettingChanged to mark the editor dirty
 * and notify SettingChanged subscribers. Unlike the sealed editors, its members are virtual and
 * its label defaults to the top.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;


namespace Cyotek.Windows.Forms.IndirectUi.Editors
{
  /// <summary>
  /// Provides a base class for <see cref="UiSetting"/> editors.
  /// </summary>
  [ToolboxItem(false)]
  public class UiSettingEditor : UserControl, IUiSettingEditor, IDirty
  {
    #region Instance Fields

    private bool dirtyFlag;

    private UiSetting currentSetting;

    private UiSettingOptions optionsValue;

    #endregion

    #region Fields

    /// <summary>
    /// Key under which SettingChanged handlers are stored in the component's Events list; one
    /// static key is shared by all instances.
    /// </summary>
    private static readonly object settingChangedKey = new object();

    #endregion

    #region Constructors

    public UiSettingEditor()
    {
      optionsValue = UiSettingOptions.FullWidth;
    }

    #endregion Constructors

    #region Events

    /// <summary>
    /// Occurs when the editor has changed the underlying UI setting.
    /// </summary>
    [Category("Property Changed")]
    public event EventHandler SettingChanged
    {
      add { Events.AddHandler(settingChangedKey, value); }
      remove { Events.RemoveHandler(settingChangedKey, value); }
    }

    #endregion

    #region Interface

    #region IDirty

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool IsDirty
    {
      get { return dirtyFlag; }
      set { dirtyFlag = value; }
    }

    #endregion

    #region IUiSettingEditor

    /// <summary>
    /// Derived editors can override this to place the label elsewhere; the sealed editors in this
    /// namespace report Left instead.
    /// </summary>
    public virtual LabelPosition LabelPosition => LabelPosition.Top;

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual UiSettingOptions Options
    {
      get { return optionsValue; }
      set { optionsValue = value; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public UiSetting Setting
    {
      get { return currentSetting; }
    }

    UiSetting IUiSettingEditor.Setting
    {
      get { return currentSetting; }
    }

    #endregion

    #endregion

    #region Methods

    /// <summary>
    /// Overrides need to call this base method, because currentSetting is only assigned here and
    /// Setting returns it.
    /// </summary>
    public virtual void Attach(UiSetting setting)
    {
      currentSetting = setting;
      dirtyFlag = false;
    }

    public virtual void Detach()
    {
      dirtyFlag = false;
      currentSetting = null;
    }

    /// <summary>
    /// Save any changes that have been made to the underlying <see cref="UiSetting"/>.
    /// </summary>
    public virtual void Save()
    {
      // Only the flag is reset here; copying the edited value into the setting is left to
      // overrides.
      dirtyFlag = false;
    }

    /// <summary>
    /// The flag is set before handlers are invoked, so they read IsDirty as true. Unlike the sealed
    /// editors, this does not check that a setting is attached.
    /// </summary>
    protected virtual void OnSettingChanged(EventArgs e)
    {
      EventHandler handler;

      dirtyFlag = true;
      handler = (EventHandler)Events[settingChangedKey];
      handler?.Invoke(this, e);
    }

    #endregion
  }
}
