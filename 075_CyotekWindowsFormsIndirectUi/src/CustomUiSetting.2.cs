/*
 * Generic setting whose editor type is chosen by the caller instead of being fixed by the class,
 * with a strongly typed Value kept through the base GetValue and SetValue helpers.
 */
using System;

namespace Cyotek.Windows.Forms.IndirectUi
{
  public class CustomUiSetting<T> : UiSetting
  {
    #region Fields

    private readonly Type editorType2;

    #endregion

    #region Constructors

    /// <summary>
    /// Both checks run before the readonly field is assigned, so a constructed instance can only
    /// report a non-null type assignable to IUiSettingEditor.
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

      editorType2 = editorType;
    }

    #endregion

    #region Properties

    public override Type EditorType
    {
      get { return editorType2; }
    }

    public T Value
    {
      get { return this.GetValue<T>(); }
      set { base.SetValue(value); }
    }

    #endregion
  }
}
