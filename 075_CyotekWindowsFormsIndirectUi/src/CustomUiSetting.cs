/*
 * Non-generic form of the caller-chosen-editor setting: Value is typed as object, so readers must
 * cast what they get back.
 */
using System;

namespace Cyotek.Windows.Forms.IndirectUi
{
  public class CustomUiSetting : UiSetting
  {
    #region Fields

    private readonly Type editorType;

    #endregion

    #region Constructors

    /// <summary>
    /// Null throws ArgumentNullException and a type not assignable to IUiSettingEditor throws
    /// ArgumentException, both before the field is set, so EditorType never returns either.
    /// </summary>
    public CustomUiSetting(Type editorType)
    {
      if (editorType == null)
      {
        throw new ArgumentNullException(nameof(editorType));
      }

      if (!typeof(IUiSettingEditor).IsAssignableFrom(editorType))
      {
        throw new ArgumentException("Editor type must implement IUiSettingEditor", nameof(editorType));
      }

      this.editorType = editorType;
    }

    #endregion

    #region Properties

    public override Type EditorType
    {
      get { return editorType; }
    }

    public object Value
    {
      get { return this.GetValue<object>(); }
      set { this.SetValue(value); }
    }

    #endregion
  }
}
