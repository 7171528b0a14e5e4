/*
 * Setting for a struct type T whose editor type is decided when EditorType is read, with two
 * predicates and a radio-button switch held as plain fields that this class never calls or checks.
 */
using System;

namespace Cyotek.Windows.Forms.IndirectUi
{
  public class EnumUiSetting<T> : UiSetting where T : struct
  {
    #region Fields

    private Predicate<T> _enabledFilter;

    private Predicate<T> _filter;

    private bool _useRadioButtons;

    #endregion

    #region Properties

    public override Type EditorType
    {
      get
      {
        // Evaluated on every read, so setting UseRadioButtons after EditorType was read changes
        // the type reported next time.
        return this.UseRadioButtons
          ? typeof(Editors.EnumRadioEditor<EnumUiSetting<T>, T>)
          : typeof(Editors.EnumComboEditor<EnumUiSetting<T>, T>);
      }
    }

    /// <summary>
    /// Plain assignment with no UpdateAssignment call, unlike the option setters in the other
    /// setting classes; null is accepted.
    /// </summary>
    public Predicate<T> EnabledFilter
    {
      get { return _enabledFilter; }
      set { _enabledFilter = value; }
    }

    public Predicate<T> Filter
    {
      get { return _filter; }
      set { _filter = value; }
    }

    public bool UseRadioButtons
    {
      get { return _useRadioButtons; }
      set { _useRadioButtons = value; }
    }

    public T Value
    {
      get { return this.GetValue<T>(); }
      set { this.SetValue(value); }
    }

    #endregion
  }
}
